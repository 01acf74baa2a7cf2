using System.Linq;
using System.Windows.Forms;

namespace VisioImport
{
    public class ImportDlg : System.Windows.Forms.Form
    {
        public static System.Collections.Generic.List<string> WhiteboardShapes = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public double proCurVal = 0;
        public class EAStereotype
        {
            public string m_name;
            public string m_alias;
            public string m_metatype;
            public string m_notes;
            public int m_cx;
            public int m_cy;
            public string m_sType;
            public string m_nType;
            public System.Collections.Generic.Dictionary<string, string> m_Apply_Properties;
            public string m_apply_type;

            // Tags
            public System.Collections.Generic.Dictionary<string, TaggedValueStruct> m_defaultTaggedValues;

            // DiagramProperties
            public System.Collections.Generic.Dictionary<string, DiagramProperty>
                m_DiagramProperties;

            public EAStereotype()
            {
                m_Apply_Properties = new System.Collections.Generic.Dictionary<string, string>();
                m_defaultTaggedValues = new System.Collections.Generic.Dictionary<string, TaggedValueStruct>();
                m_DiagramProperties = new System.Collections.Generic.Dictionary<string, DiagramProperty>();
                m_nType = "0";
                m_sType = "";
                m_alias = "";
                m_cx = 0;
                m_cy = 0;
            }
        }

        // Definition of stereotype instance (inside a stencil)
        public class EAStereotypeInst
        {
            // name of stereotype in associated EAStereotype
            public string m_EAStereotypeName;

            /// <summary>
            /// Tagged Values:
            ///  the pair: key (EAStereotype::TaggedValueStruct::m_name), value (value, but if empty the TaggedValueStruct::m_default should be used)
            /// </summary>
            public System.Collections.Generic.Dictionary<string, string> m_customizedTaggedValues;

            public EAStereotypeInst()
            {
                m_customizedTaggedValues = new System.Collections.Generic.Dictionary<string, string>();
            }
        }

        public EA.Repository m_Repository;
        public EA.Package m_RootPackage;

        public Microsoft.Office.Interop.Visio.Application m_VisioApp;
        public int m_VisioAppVersion;
        public bool m_bNeedResolveUMLElements;

        public Microsoft.Office.Interop.Visio.Document Doc;

        System.Collections.Generic.Dictionary<int, WarningStruc> m_Warnings;

        public struct WarningStruc
        {
            public string sDocFileName;
            public string sPageName;
            public int iShapeID;
        }

        // definition of standard EA elements by Visio template
        public struct EADefaultType
        {
            // default stereotype for elements in the specific diagram
            public string sDefaultElement;

            // default stereotype for connectors in the specific diagram
            public string sDefaultConnector;

            // default diagram type by Visio template
            public string sDefaultDiagram;
        }

        /// <summary>
        /// default stereotype for elements in Diagram of specific type / name
        ///  the pair: key (Visio Template), value (struct)
        ///  Visio Tempalte ~ "Stencil"
        /// </summary>
        public System.Collections.Generic.Dictionary<string, EADefaultType> m_defaultTypeMap;

        /// <summary>
        /// Container for a tagged value - struct members should be self-explanatory
        /// </summary>
        public struct TaggedValueStruct
        {
            public string m_name;
            public string m_type;
            public string m_description;
            public string m_unit;
            public string m_values;
            public string m_default;
        }

        /// <summary>
        /// Container for a Diagram Attribute - struct members should be self-explanatory
        /// </summary>
        public struct DiagramProperty
        {
            public string m_name;
            public string m_option;
            public string m_default;
        }

        // EAStereotypes contain collections of Extended Types. This dictionary holds all different extended types.
        /// <summary>
        /// Map where the key is the extended UML type full name: (namespace::stereotype, stereotype) and the value holds all default properties for this type
        /// </summary>
        public System.Collections.Generic.Dictionary<string, EAStereotype> m_EATypes;

        /// <summary>
        /// Map for Shapes: key = Visio master name, value = EAStereotypeInst
        /// Look up how to render a shape from a Visio Master
        /// </summary>
        public System.Collections.Generic.Dictionary<string, EAStereotypeInst> m_MasterToEATypeMap;

        /// <summary>
        /// Map for Shape Properties: key =  VisioName (= Shape Data column Label), value = EATaggedValue
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> m_VisioPropToEATaggedValueMap;

        /// <summary>
        /// All Visio Stencil windows opened while the importer is running so to convert Visio masters to EA stereotype instances.
        /// The list is used to avoid processing the same stencil always again!
        /// </summary>
        public string[] m_StencilWindows;
        
        /// <summary>
        /// GUID branch -> internal EA ID
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> m_GuidMap;

        /// <summary>
        /// key = template name, value = template text
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> m_SpecifiedValueMap;

        DocReport[] m_Reports;
        public string currnFile;
        private ProgressBar progressBar1;
        private ListBox List1;
        public Button cmdHelp;
        public Button cmdReport;
        public Button cmdShow;
        public Button cmdClose;
        private ToolTip ToolTip1;

        public ImportDlg()
        {
            InitializeComponent();

            m_RootPackage = null;
        }
        private void ImportDlg_Load(object sender, System.EventArgs e)
        {
            Text = Properties.Resources.IDS_APP_NAME;
            progressBar1.Text = Properties.Resources.IDS_IMPORTDLG_PROGRESS;
            cmdReport.Text = Properties.Resources.IDS_IMPORTDLG_SHOWREPORT;
            cmdShow.Text = Properties.Resources.IDS_IMPORTDLG_SHOWERROR;
            cmdClose.Text = Properties.Resources.IDS_CLOSE;
            cmdHelp.Text = Properties.Resources.IDS_HELP;

            m_Warnings = new System.Collections.Generic.Dictionary<int, WarningStruc>();
            m_Reports = new DocReport[0];
            m_SpecifiedValueMap = new System.Collections.Generic.Dictionary<string, string>();

            m_VisioApp = null;
            m_VisioAppVersion = 0;
            m_bNeedResolveUMLElements = false;
        }

        private void cmdReport_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (List1.Items.Count > 1)
                {
                    int i = List1.SelectedIndex;
                    while (i > -1)
                    {
                        string s = List1.GetItemText(List1.Items[i]);
                        if (s.Substring(0, 10) == "Importing ")
                        {
                            string s1 = s.Substring(10);
                            DocReport report = m_Reports.First(r => r.m_FileName == s1);
                            string s2 = System.IO.Path.GetTempPath() + "\\Import.htm";
                            report.WriteHTMLReport(s2);
                            System.Diagnostics.Process.Start(s2);
                            break;
                        }
                        ;
                        i--;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
                System.Windows.Forms.MessageBox.Show(Properties.Resources.IDS_IMPORTDLG_REPORTFAILED,
                    Properties.Resources.IDS_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void ImportDlg_Shown(object sender, System.EventArgs e)
        {
            if (!Visible)
                ShowDialog();

            DoImport();
        }

        private void GetVisioAppWithDocument(Microsoft.Office.Interop.Visio.Application visio, WarningStruc theWarning,
            out Microsoft.Office.Interop.Visio.Document Doc)
        {
            Doc = null;
            if (visio == null)
                return;

            try
            {
                Doc = visio.Documents.OpenEx(theWarning.sDocFileName, (short)Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenRO);
                if (Doc == null)
                {
                    visio.Quit();
                    visio = null;
                }

                foreach (Microsoft.Office.Interop.Visio.Page page in Doc.Pages)
                {
                    if (page.NameU == theWarning.sPageName)
                    {
                        foreach (Microsoft.Office.Interop.Visio.Shape shape in page.Shapes)
                        {
                            if (shape.ID == theWarning.iShapeID)
                            {
                                shape.BringForward();
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
                visio.Quit();
                visio = null;
            }
        }

        private void cmdShow_Click(object sender, System.EventArgs e)
        {
            int i = List1.SelectedIndex;
            if (i < 0)
                return;
            if (!m_Warnings.ContainsKey(i))
                return;

            Microsoft.Office.Interop.Visio.Application visio = new Microsoft.Office.Interop.Visio.Application();
            Microsoft.Office.Interop.Visio.Document Doc;
            GetVisioAppWithDocument(visio, m_Warnings[i], out Doc);
            if (visio != null)
            {
                System.Windows.Forms.MessageBox.Show("Shape with ID: = " + m_Warnings[i].iShapeID + " can't be correctly imported",
                    Properties.Resources.IDS_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cmdClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void cmdHelp_Click(object sender, System.EventArgs e)
        {
            string url = "";

            Addin.m_HTMLHelp.ShowHelp(this, HelpNavigator.TableOfContents, url);
        }

        private void list1_DoubleClick(object sender, System.EventArgs e)
        {
            cmdShow_Click(cmdShow, new System.EventArgs());
        }

        private void list1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (List1.Items.Count == 0)
            {
                cmdShow.Enabled = false;
                cmdReport.Enabled = false;
            }
            else
            {
                cmdShow.Enabled = m_Warnings.ContainsKey(List1.SelectedIndex);
                cmdReport.Enabled = List1.SelectedItem.ToString().Substring(0, 10) == "Importing ";
            }
        }

        private bool LoadStencils()
        {
            if (System.IO.File.Exists(Globals.VisioXMLPath + "VisioStencils.xml"))
            {
                string name = "";
                try
                {

                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(Globals.VisioXMLPath + "VisioStencils.xml");
                    System.Xml.XmlNode root = doc.DocumentElement;

                    if ((root == null) || (root.Name != "VisioStencils"))
                        return false;

                    System.Xml.XmlNode aNode;
                    aNode = root.SelectSingleNode("Documentation");
                    if (aNode == null)
                        return false;
                    string id = aNode.Attributes["id"].Value;
                    if (id == "STENCEL")
                    {
                        System.Xml.XmlNodeList stencilNodes = root.SelectNodes("Stencil");
                        foreach (System.Xml.XmlNode anaNode in stencilNodes)
                        {
                            EADefaultType defaultType;
                            defaultType.sDefaultElement = anaNode.Attributes["defaultElement"].Value;
                            defaultType.sDefaultConnector = anaNode.Attributes["defaultConnector"].Value;
                            defaultType.sDefaultDiagram = anaNode.Attributes["defaultDiagram"].Value;
                            name = anaNode.Attributes["name"].Value;
                            m_defaultTypeMap[name] = defaultType;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (System.Exception)
                {
                    string msg = Properties.Resources.IDS_LOAD_STENCIL_FAILED;
                    msg = msg.Replace("#s", name);
                    System.Windows.Forms.MessageBox.Show(msg, Properties.Resources.IDS_VISIO_STENCILS, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.IDS_NO_VISIO_STENCILS_FILE,
                    Properties.Resources.IDS_VISIO_STENCILS, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private bool LoadEAStereotypes()
        {
            if (System.IO.File.Exists(Globals.VisioXMLPath + "EAStereotypes.xml"))
            {
                string name = "";
                try
                {

                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(Globals.VisioXMLPath + "EAStereotypes.xml");
                    System.Xml.XmlNode root = doc.DocumentElement;

                    if ((root == null) || (root.Name != "EAStereotypes"))
                        return false;

                    System.Xml.XmlNode aNode;
                    aNode = root.SelectSingleNode("Documentation");
                    if (aNode == null)
                        return false;

                    System.Xml.XmlNodeList profileNodes = root.SelectNodes("UMLProfiles/UMLProfile");
                    foreach (System.Xml.XmlNode anaNode in profileNodes)
                    {
                        System.Xml.XmlNode DocNode = anaNode.SelectSingleNode("Documentation");
                        System.Diagnostics.Debug.Assert(aNode != null);
                        string profName = DocNode.Attributes["namespace"].Value;

                        if (DocNode.Attributes["name"].Value == "UML")
                        {
                            System.Xml.XmlNodeList typeNodes = anaNode.SelectNodes("Content/*/type");
                            foreach (System.Xml.XmlNode typeNode in typeNodes)
                            {
                                name = typeNode.Attributes["name"].Value;
                                if (!m_EATypes.ContainsKey(name))
                                {
                                    EAStereotype sType = new EAStereotype();
                                    sType.m_name = typeNode.Attributes["Stereotype"].Value;
                                    sType.m_apply_type = typeNode.Attributes["EAType"].Value;
                                    if (typeNode.Attributes.GetNamedItem("alias") != null)
                                        sType.m_alias = typeNode.Attributes["alias"].Value;
                                    if (typeNode.Attributes.GetNamedItem("cx") != null)
                                        sType.m_cx =
                                            System.Convert.ToInt32(typeNode.Attributes["cx"].Value);
                                    if (typeNode.Attributes.GetNamedItem("cy") != null)
                                        sType.m_cy =
                                            System.Convert.ToInt32(typeNode.Attributes["cy"].Value);
                                    sType.m_metatype = sType.m_apply_type;
                                    sType.m_notes = typeNode.Attributes["description"].Value;
                                    sType.m_sType = typeNode.Attributes["stype"].Value;
                                    sType.m_nType = typeNode.Attributes["ntype"].Value;

                                    // Check for Tagged Values
                                    System.Xml.XmlNodeList tvNodes =
                                        typeNode.SelectNodes("TaggedValues/Tag");
                                    System.Xml.XmlNodeList dpNodes;

                                    foreach (System.Xml.XmlNode tvNode in tvNodes)
                                    {
                                        TaggedValueStruct taggedValue;
                                        taggedValue.m_name = tvNode.Attributes["name"].Value;
                                        if (taggedValue.m_name == "")
                                            continue;
                                        if (tvNode.Attributes.Count == 6)
                                        {
                                            taggedValue.m_type = tvNode.Attributes["type"].Value;
                                            taggedValue.m_description = tvNode.Attributes["description"].Value;
                                            taggedValue.m_unit = tvNode.Attributes["unit"].Value;
                                            taggedValue.m_values = tvNode.Attributes["values"].Value;
                                            taggedValue.m_default = tvNode.Attributes["default"].Value;
                                        }
                                        else
                                        {
                                            taggedValue.m_type = "";
                                            taggedValue.m_description = "";
                                            taggedValue.m_unit = "";
                                            taggedValue.m_values = "";
                                            taggedValue.m_default = "";
                                        }

                                        sType.m_defaultTaggedValues.Add(taggedValue.m_name, taggedValue);
                                    }

                                    // Check for Diagram Properties - its Properties get interpreted as Attributes
                                    dpNodes = typeNode.SelectNodes("DiagramProperties/DiagramProperty");
                                    foreach (System.Xml.XmlNode dpNode in dpNodes)
                                    {
                                        DiagramProperty diagramProperty;
                                        diagramProperty.m_name = dpNode.Attributes["name"].Value;
                                        if (diagramProperty.m_name == "")
                                            continue;
                                        diagramProperty.m_option = dpNode.Attributes["option"].Value;
                                        diagramProperty.m_default = dpNode.Attributes["default"].Value;

                                        sType.m_DiagramProperties.Add(diagramProperty.m_name, diagramProperty);
                                    }
                                    m_EATypes.Add(name, sType);
                                }
                            }
                        }
                        else
                        {
                            System.Xml.XmlNodeList typeNodes =
                                anaNode.SelectNodes("Content/Stereotypes/Stereotype");
                            foreach (System.Xml.XmlNode typeNode in typeNodes)
                            {
                                name = typeNode.Attributes["name"].Value;

                                if (DocNode.Attributes["name"].Value == "Whiteboard" && !WhiteboardShapes.Contains(name))
                                    WhiteboardShapes.Add(name);

                                string type_name = name;
                                if (profName != "")
                                    type_name = profName + "::" + name;
                                if (!m_EATypes.ContainsKey(type_name))
                                {
                                    EAStereotype sType = new EAStereotype();
                                    sType.m_sType = name;
                                    sType.m_name = type_name;
                                    if (typeNode.Attributes.GetNamedItem("metatype") != null)
                                        sType.m_metatype = typeNode.Attributes["metatype"].Value;
                                    else
                                        sType.m_metatype = name;
                                    sType.m_notes = typeNode.Attributes["notes"].Value;

                                    if (typeNode.Attributes.GetNamedItem("alias") != null)
                                        sType.m_alias = typeNode.Attributes["alias"].Value;

                                    if (typeNode.Attributes["cx"] != null)
                                        sType.m_cx = System.Convert.ToInt32(typeNode.Attributes["cx"].Value);
                                    if (typeNode.Attributes["cy"] != null)
                                        sType.m_cy = System.Convert.ToInt32(typeNode.Attributes["cy"].Value);


                                    // Check for AppliesTo Element
                                    System.Xml.XmlNode atNode = typeNode.SelectSingleNode("AppliesTo/Apply");
                                    if (atNode != null)
                                    {
                                        sType.m_apply_type = atNode.Attributes["type"].Value;

                                        // Check for AppliesTo Element properties
                                        System.Xml.XmlNodeList atpNodes = atNode.SelectNodes("Property");
                                        foreach (System.Xml.XmlNode atpNode in atpNodes)
                                        {
                                            sType.m_Apply_Properties.Add(atpNode.Attributes["name"].Value, atpNode.Attributes["value"].Value);
                                        }

                                    }
                                    else if (typeNode.Attributes["generalizes"] != null)
                                    {
                                        System.Xml.XmlNode basicStrNode = anaNode.SelectSingleNode("Content/Stereotypes/Stereotype[@name='" + typeNode.Attributes["generalizes"].Value + "']");
                                        if (basicStrNode != null)
                                        {
                                            atNode = basicStrNode.SelectSingleNode("AppliesTo/Apply");
                                            if (atNode != null)
                                            {
                                                sType.m_apply_type = atNode.Attributes["type"].Value;

                                                // Check for AppliesTo Element properties
                                                System.Xml.XmlNodeList atpNodes = atNode.SelectNodes("Property");
                                                foreach (System.Xml.XmlNode atpNode in atpNodes)
                                                {
                                                    sType.m_Apply_Properties.Add(atpNode.Attributes["name"].Value, atpNode.Attributes["value"].Value);
                                                }
                                            }
                                        }
                                    }

                                    // Check for Tagged Values
                                    System.Xml.XmlNodeList tvNodes =
                                        typeNode.SelectNodes("TaggedValues/Tag");
                                    foreach (System.Xml.XmlNode tvNode in tvNodes)
                                    {
                                        TaggedValueStruct taggedValue = new TaggedValueStruct();
                                        taggedValue.m_name = tvNode.Attributes["name"].Value;
                                        if (taggedValue.m_name == "")
                                            continue;

                                        if (tvNode.Attributes["type"] != null)
                                            taggedValue.m_type = tvNode.Attributes["type"].Value;
                                        if (tvNode.Attributes["description"] != null)
                                            taggedValue.m_description = tvNode.Attributes["description"].Value;
                                        if (tvNode.Attributes["unit"] != null)
                                            taggedValue.m_unit = tvNode.Attributes["unit"].Value;
                                        if (tvNode.Attributes["values"] != null)
                                            taggedValue.m_values = tvNode.Attributes["values"].Value;
                                        if (tvNode.Attributes["default"] != null)
                                            taggedValue.m_default = tvNode.Attributes["default"].Value;

                                        sType.m_defaultTaggedValues.Add(taggedValue.m_name, taggedValue);
                                    }

                                    // Check for Diagram Properties - its Properties get interpreted as Attributes
                                    System.Xml.XmlNodeList dpNodes = typeNode.SelectNodes("DiagramProperties/DiagramProperty");
                                    foreach (System.Xml.XmlNode dpNode in dpNodes)
                                    {
                                        DiagramProperty diagramProperty;
                                        diagramProperty.m_name = dpNode.Attributes["name"].Value;
                                        if (diagramProperty.m_name == "")
                                            continue;
                                        diagramProperty.m_option = dpNode.Attributes["option"].Value;
                                        diagramProperty.m_default = dpNode.Attributes["default"].Value;
                                        sType.m_DiagramProperties.Add(diagramProperty.m_name, diagramProperty);
                                    }

                                    m_EATypes.Add(type_name, sType);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    string msg = Properties.Resources.IDS_LOAD_EASTEREOTYPE_FAILED;
                    msg = msg.Replace("#s", name);
                    System.Windows.Forms.MessageBox.Show(msg, Properties.Resources.IDS_EASTEREOTYPE, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.IDS_NO_EASTEREOTYPE_FILE,
                    Properties.Resources.IDS_EASTEREOTYPE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        private void LoadTypeMaps()
        {
            if (m_EATypes == null)
                m_EATypes = new System.Collections.Generic.Dictionary<string, EAStereotype>();
            else
                m_EATypes.Clear();

            if (m_defaultTypeMap == null)
                m_defaultTypeMap = new System.Collections.Generic.Dictionary<string, EADefaultType>();
            else
                m_defaultTypeMap.Clear();

            if (m_MasterToEATypeMap == null)
                m_MasterToEATypeMap = new System.Collections.Generic.Dictionary<string, EAStereotypeInst>();
            else
                m_MasterToEATypeMap.Clear();

            if (m_VisioPropToEATaggedValueMap == null)
                m_VisioPropToEATaggedValueMap = new System.Collections.Generic.Dictionary<string, string>();
            else
                m_VisioPropToEATaggedValueMap.Clear();

            m_StencilWindows = new string[0];

            if (m_GuidMap == null)
                m_GuidMap = new System.Collections.Generic.Dictionary<string, int>();
            else
                m_GuidMap.Clear();

            LoadStencils();
            LoadEAStereotypes();

            if (System.IO.Directory.Exists(Globals.VisioXMLPath + "VisioMasterToEAStereotypeMaps"))
            {
                string[] files = System.IO.Directory.GetFiles(Globals.VisioXMLPath + "VisioMasterToEAStereotypeMaps");
                for (int i = 0; i < files.Length; i++)
                {
                    if ((m_VisioAppVersion < 15) && (files[i].Contains("Visio 15 UML")))
                        continue; // do not load this file for a Visio prior than v15

                    if ((m_VisioAppVersion >= 15) && (files[i].Contains("Visio 14 UML")))
                        continue; // do not load this file for Visio v15 and later

                    // multiple try/catch blocks to become language/version independent 
                    try
                    {
                        LoadStencilMasters(files[i]);
                    }
                    catch (System.Exception ex)
                    {
                        ErrorLogs.LogException(ex);
                    }
                }
            }

            // Load all specified text configuration into a map
            using (System.IO.StreamReader streamReader = System.IO.File.OpenText(Globals.VisioXMLPath + "BPMN_Message_Letter.Template.txt"))
            {
                string fileContent = streamReader.ReadToEnd();
                m_SpecifiedValueMap.Add("BPMN.MessageLetter", fileContent);
                streamReader.Close();
            }
        }

        private void LoadStencilMasters(string sStencil)
        {
            // Check for already loaded stencil window
            foreach (string aStencilWindow in m_StencilWindows)
            {
                if (aStencilWindow == sStencil)
                    return;
            }

            System.Array.Resize(ref m_StencilWindows, m_StencilWindows.Length + 1);
            m_StencilWindows[m_StencilWindows.Length - 1] = sStencil;

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(sStencil);
            System.Xml.XmlNode root = doc.DocumentElement;

            if ((root == null) || (root.Name != "Technology"))
                return;

            System.Xml.XmlNode aNode;
            aNode = root.SelectSingleNode("Documentation");
            string id = aNode.Attributes["id"].Value;

            System.Xml.XmlNodeList mapNodes = root.SelectNodes("VisioShapeTypes/Shape");
            foreach (System.Xml.XmlNode mapNode in mapNodes)
            {
                string sMaster = mapNode.Attributes["Master"].Value;
                if (!m_MasterToEATypeMap.ContainsKey(sMaster))
                {
                    string stereotype = "";
                    if ((id == "UMLMOD") || (id == "USTRME") || (id == "UUSEME") || (id == "UACTME") || (id == "USEQME") || (id == "USTAME"))
                        stereotype = mapNode.Attributes["UMLType"].Value;
                    else
                        stereotype = mapNode.Attributes["EAStereotype"].Value;

                    if (stereotype == "")
                        continue;

                    EAStereotypeInst stereotypeHolder = new EAStereotypeInst();
                    stereotypeHolder.m_EAStereotypeName = stereotype;

                    System.Xml.XmlNodeList tvNodes = mapNode.SelectNodes("taggedValues/Tag");

                    foreach (System.Xml.XmlNode tvNode in tvNodes)
                    {
                        string taggedValue = "";

                        if (tvNode.Attributes["value"] != null)
                            taggedValue = tvNode.Attributes["value"].Value;

                        stereotypeHolder.m_customizedTaggedValues.Add(tvNode.Attributes["name"].Value, taggedValue);
                    }

                    m_MasterToEATypeMap.Add(sMaster, stereotypeHolder);
                }
            }

            // load Visio properties > EA TaggedValue map
            System.Xml.XmlNodeList paramMaps = root.SelectNodes("VisioShapeProps/Prop");
            string propName = "";
            foreach (System.Xml.XmlNode mapNode in paramMaps)
            {
                try
                {
                    propName = mapNode.Attributes["name"].Value;


                    string eaProp = "";
                    bool result = m_VisioPropToEATaggedValueMap.TryGetValue(propName, out eaProp);
                    if (!result)
                        m_VisioPropToEATaggedValueMap.Add(propName, mapNode.Attributes["EATaggedValue"].Value);
                }
                catch (System.Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }
            }
        }

        public string GetFaceName(int index)
        {
            if (m_VisioApp.ActiveDocument != null)
                return m_VisioApp.ActiveDocument.Fonts[index].Name;

            return "";
        }

        private void DoImport()
        {
            string[] sFileNames;

            System.Diagnostics.Process[] procarray = System.Diagnostics.Process.GetProcessesByName("VISIO");
            foreach (System.Diagnostics.Process pc in procarray)
            {
                if ((pc.ProcessName == "VISIO") && (pc.MainWindowTitle == ""))
                {
                    pc.Kill();
                    continue;
                }
            }

            try
            {
                Importer importer;
                bool bStencil;
                EA.Package package;
                int[] DiagramIDs;
                EA.Diagram newDiagram;
                int DiagramCount;

                // lets open Visio first
                if (m_VisioApp == null)
                {
                    try
                    {
                        m_VisioApp = (Microsoft.Office.Interop.Visio.Application)new Microsoft.Office.Interop.Visio.InvisibleApp();
                    }
                    catch (System.Exception ex)
                    {
                        // most likely Visio is not installed
                        ErrorLogs.LogException(ex);
                        m_VisioApp = null;
                    }

                    if (m_VisioApp == null)
                    {
                        string msg = Properties.Resources.IDS_VISIO_AUTOMATION_ERROR;
                        msg = msg.Replace(@"\n", "\n");
                        System.Windows.Forms.MessageBox.Show(msg, Properties.Resources.IDS_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Close();
                        return;
                    }
                }

                m_VisioAppVersion = System.Convert.ToInt32(m_VisioApp.Version.Substring(0, 2));
                if (m_VisioAppVersion < 10)
                {
                    string[] args = { m_VisioAppVersion.ToString() };
                    System.Windows.Forms.MessageBox.Show(Utils.FormatRString(Properties.Resources.IDS_REQUIRED_VISIO_VERSION, args), Properties.Resources.IDS_APP_NAME, 
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                LoadTypeMaps();     // Load the *.xml files

                // Import the VisioDocuments
                importer = new Importer(progressBar1);
                importer.m_ImportForm = this;

                sFileNames = Utils.GetImportFileList(m_VisioAppVersion);
                if (sFileNames == null || sFileNames.Count() == 0)
                {
                    m_VisioApp.Quit();
                    m_VisioApp = null;
                    Close();
                    return;
                }

                m_bNeedResolveUMLElements = (m_VisioAppVersion >= 15);

                // progress
                DiagramIDs = new int[1000];
                DiagramCount = 1000 / sFileNames.Length;
                progressBar1.Minimum = 0;
                progressBar1.Maximum = 1000;
                foreach (string aFileName in sFileNames)
                {
                    Progress("Importing " + aFileName);
                    ErrorLogs.ImportLog("Importing " + aFileName);

                    if (aFileName == "")
                        continue;

                    Doc = m_VisioApp.Documents.Open(aFileName);
                    // Setting default EA elements by template Name: 

                    // remove the path (to much to follow)
                    if (Doc == null)
                    {
                        string msg = Properties.Resources.IDS_IMPORTDLG_XMIADDON_NOTFOUND;
                        msg = msg.Replace(@"\n", "\n");
                        MessageBox.Show(msg, Properties.Resources.IDS_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        continue;
                    }

                    string template = Doc.Template;
                    int lSlashPointer = template.LastIndexOf('\\');
                    if (lSlashPointer > 0)
                    {
                        template = template.Substring(lSlashPointer + 1);

                        int lStopPointer = template.LastIndexOf('.');
                        if (lStopPointer > 0)
                            template = template.Substring(0, lStopPointer);

                        if (template.EndsWith("_M") || template.EndsWith("_U"))
                            template = template.Substring(0, template.Length - 2);
                        else
                            if (template == "Data Safety Chart")
                                template = "BASICD";
                    }
                    if (m_defaultTypeMap.ContainsKey(template))
                        importer.m_VisioTemplate = template;
                    else
                    {
                        // there is no default stencil type, ask for element stereotype first
                        // unknown shape, unknown connector and unknown diagram type
                        DefaultDiagramsDlg dlg = new DefaultDiagramsDlg();

                        // cancel current diagram without opening
                        if (dlg.GetChoice() == false)
                        {
                            // do not push this file in the output list 
                            Doc.Saved = true;
                            Doc.Close();
                            continue;
                        }

                        // add default type
                        if (!m_defaultTypeMap.ContainsKey("Other"))
                        {
                            EADefaultType defaultType;
                            defaultType.sDefaultElement = dlg.m_DefaultElement;
                            defaultType.sDefaultConnector = dlg.m_DefaultConnector;
                            defaultType.sDefaultDiagram = dlg.m_DefaultDiagram;
                            m_defaultTypeMap.Add("Other", defaultType);
                        }

                        importer.m_VisioTemplate = "Other";
                    }

                    bStencil = false;
                    // UML crosswalk Visio Master Shapes to EA stereotypes
                    if (m_VisioAppVersion < 15) // The UML module was removed with Visio 15
                    {
                        System.Array names;
                        Doc.Masters.GetNames(out names);
                        for (int i = 0; i < names.Length; i++)
                        {
                            string stencil = (string)names.GetValue(i);
                            if (stencil == "UML")
                            {
                                bStencil = true;
                                break;
                            }
                        }
                    }

                    if (Doc == null) continue;
                    importer.m_CurrentDocReport = new DocReport();
                    importer.m_CurrentDocReport.m_FileName = aFileName;
                    System.Array.Resize(ref m_Reports, m_Reports.Length + 1);
                    m_Reports[m_Reports.Length - 1] = importer.m_CurrentDocReport;
                    package = m_RootPackage.Packages.AddNew(Doc.Name, "");
                    package.Update();
                    importer.m_Package = package;

                    if (bStencil && (m_VisioAppVersion < 15))
                    {
                        if (!importer.ImportDocumentXMI(Doc.Application, m_Repository.App, package.PackageGUID, m_VisioAppVersion > 10))
                        {
                            LoadStencilMasters(Globals.VisioXMLPath + "VisioMasterToEAStereotypeMaps\\Visio 15 UML.xml");
                            m_bNeedResolveUMLElements = true;
                        }
                    }

                    try
                    {
                        AddPackageToGuidMap(m_Repository.GetPackageByID(package.PackageID));
                    }
                    catch (System.Exception ex)
                    {
                        ErrorLogs.LogException(ex);
                        System.Diagnostics.Debug.Print(ex.Message);

                        cmdClose.Enabled = true;

                        Doc.Saved = true;
                        Doc.Close();
                        return;
                    }

                    int k = 0;
                    int m;
                    double DiagramSubCount = DiagramCount / Doc.Pages.Count;
                    foreach (Microsoft.Office.Interop.Visio.Page p in Doc.Pages)
                    {
                        string sGuid = "";
                        if (p.NameU.Length >= 11 && p.NameU.Substring(0, 11) == "VBackground" && p.Name == "Background")
                            continue;

                        importer.m_CurrentDocReport = m_Reports[m_Reports.Length - 1];
                        newDiagram = importer.ImportDiagram(p, Doc, sGuid, progressBar1, DiagramSubCount, proCurVal);
                        proCurVal = proCurVal + DiagramSubCount;
                        if (newDiagram == null)
                            continue;
                        if (newDiagram.Type == "Timing")
                        {
                            newDiagram.Update();
                        }

                        // save so the stereotypes are treated correctly
                        m_Repository.SaveAllDiagrams();

                        DiagramIDs[k] = newDiagram.DiagramID;
                        k++;

                        if (newDiagram.Type == "Timing")
                            newDiagram.Update();
                    }

                    for (m = 0; m < k; m++)
                        HideDiagramLinks(DiagramIDs[m]);

                    Doc.Saved = true;
                    Doc.Close();
                    Progress("\tFile imported.");
                    ErrorLogs.ImportLog("\tFile imported.");
                }

                // remove dummy stereotype
                try
                {
                    m_Repository.Execute("DELETE FROM t_stereotypes WHERE AppliesTo='<all>' AND Description='Imported from XMI model'");
                }
                catch (System.Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }

                ProgressTitle("Import completed with " + m_Warnings.Count().ToString() + " warnings.");
                ErrorLogs.ImportLog("Import completed with " + m_Warnings.Count().ToString() + " warnings.");

                m_Repository.RefreshModelView(m_RootPackage.PackageID);

                cmdShow.Enabled = m_Warnings.Count() > 0;
                cmdReport.Enabled = true;
                cmdClose.Enabled = true;
                progressBar1.Value = 1000;
            }
            catch (System.Exception ex)
            {
                ErrorLogs.LogException(ex);
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

            cmdClose.Enabled = true;
        }
        private void HideDiagramLinks(int theDiagram)
        {
            try
            {
                System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
                string xSql = "SELECT ConnectorID FROM t_diagramlinks WHERE DiagramID=" + theDiagram.ToString();
                string sXML = m_Repository.SQLQuery(xSql);
                if (sXML.Length > 0)
                {
                    xDoc.LoadXml(sXML);
                    string id;
                    EA.Connector connector;
                    EA.Diagram diagram;
                    EA.DiagramLink diagramLink;
                    System.Xml.XmlNodeList nodeList = xDoc.SelectNodes("//EADATA//Dataset_0//Data//Row");
                    foreach (System.Xml.XmlNode node in nodeList)
                    {
                        id = node.SelectSingleNode("ConnectorID").InnerText;
                        connector = m_Repository.GetConnectorByID(System.Convert.ToInt32(id));
                        string xSql2 = "SELECT t_diagram.Diagram_ID FROM t_diagram, t_diagramobjects src, t_diagramobjects tgt WHERE t_diagram.Diagram_ID=src.Diagram_ID AND src.Object_ID=" +
                            connector.ClientID.ToString() + " AND t_diagram.Diagram_ID=tgt.Diagram_ID AND tgt.Object_ID=" +
                            connector.SupplierID.ToString() + " AND t_diagram.Diagram_ID<>" + theDiagram.ToString();

                        System.Xml.XmlDocument xDoc2 = new System.Xml.XmlDocument();
                        string sXML2 = m_Repository.SQLQuery(xSql2);
                        if (sXML2.Length > 0)
                        {
                            xDoc2.LoadXml(sXML2);
                            string id2;
                            System.Xml.XmlNodeList nodeList2 = xDoc2.SelectNodes("//EADATA//Dataset_0//Data//Row");
                            foreach (System.Xml.XmlNode node2 in nodeList2)
                            {
                                id2 = node2.SelectSingleNode("Diagram_ID").InnerText;
                                diagram = m_Repository.GetDiagramByID(System.Convert.ToInt32(id2));
                                diagramLink = diagram.DiagramLinks.AddNew("", "");
                                diagramLink.ConnectorID = System.Convert.ToInt32(id);
                                diagramLink.IsHidden = true;
                                diagramLink.Update();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorLogs.LogException(ex);
                System.Diagnostics.Debug.Print(ex.Message);
            }
        }

        public void ProgressTitle(string msg)
        {
            if (msg == "")
                progressBar1.Text = "";
            else
                progressBar1.Text = Properties.Resources.IDS_IMPORTDLG_PROGRESS + " " + msg;
            progressBar1.Refresh();
        }

        public void Progress(string msg)
        {
            List1.SelectedIndex = List1.Items.Add(msg);
        }

        public void AddWarning(string Description, Microsoft.Office.Interop.Visio.Shape shape)
        {
            string s = "\tWarning: " + Description;
            s += shape.Text == "" ? shape.Name : shape.Text;

            WarningStruc warning;
            warning.sDocFileName = shape.Document.FullName;
            warning.sPageName = shape.ContainingPage.Name;
            warning.iShapeID = shape.ID;

            if (shape.Text == "")
            {
                List1.SelectedIndex = List1.Items.Add("\tWarning: " + Description + shape.Name);
                ErrorLogs.LogUsage("\tWarning: " + Description + shape.Name);
            }
            else
            {
                List1.SelectedIndex = List1.Items.Add("\tWarning: " + Description + shape.Text);
                ErrorLogs.ImportLog("\tWarning: " + Description + shape.Text);
            }

            m_Warnings[List1.SelectedIndex] = warning;
        }

        // Adds EA Packages, Elements and Connector to a GUID map for easy foreign key resolving
        private void AddPackageToGuidMap(EA.Package EAPackage)
        {
            if (m_GuidMap.ContainsKey(EAPackage.Element.ElementGUID))
                m_GuidMap[EAPackage.Element.ElementGUID] = EAPackage.Element.ElementID;
            else m_GuidMap.Add(EAPackage.Element.ElementGUID, EAPackage.Element.ElementID);

            foreach (EA.Package aPackage in EAPackage.Packages)
            {
                // read all Elements
                foreach (EA.Element anElement in aPackage.Elements)
                {
                    if (m_GuidMap.ContainsKey(anElement.ElementGUID))
                        m_GuidMap[anElement.ElementGUID] = anElement.ElementID;
                    else m_GuidMap.Add(anElement.ElementGUID, anElement.ElementID);
                }

                foreach (EA.Connector aConnector in aPackage.Connectors)
                {
                    if (m_GuidMap.ContainsKey(aConnector.ConnectorGUID))
                        m_GuidMap[aConnector.ConnectorGUID] = aConnector.ConnectorID;
                    else m_GuidMap.Add(aConnector.ConnectorGUID, aConnector.ConnectorID);
                }

                AddPackageToGuidMap(aPackage);
            }

            foreach (EA.Package aPackage in EAPackage.Packages)
                AddPackageToGuidMap(aPackage);
        }

        public int GuidToEAID(string guid)
        {
            if (guid.Length > 0 && m_GuidMap.ContainsKey(guid))
                return m_GuidMap[guid];

            return 0;
        }

        private void ImportDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_VisioApp != null)
            {
                m_VisioApp.Quit();
                m_VisioApp = null;
            }
        }

        private void ImportDlg_Resize(object sender, System.EventArgs e)
        {
            Control myform = (System.Windows.Forms.Control)sender;
            if ((myform.Size.Height < 322) || (myform.Size.Width < 538))
            {
                myform.Size = new System.Drawing.Size(539, 322);
            }
            else
            {
                List1.Size = new System.Drawing.Size(myform.Size.Width - 31, myform.Size.Height - 95);
                cmdReport.Location = new System.Drawing.Point(cmdReport.Location.X, 257 + myform.Size.Height - 322);
                cmdShow.Location = new System.Drawing.Point(cmdShow.Location.X, 257 + myform.Size.Height - 322);
                cmdClose.Location = new System.Drawing.Point(cmdClose.Location.X, 257 + myform.Size.Height - 322);
                cmdHelp.Location = new System.Drawing.Point(cmdHelp.Location.X, 257 + myform.Size.Height - 322);
            }
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDlg));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.List1 = new System.Windows.Forms.ListBox();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdReport = new System.Windows.Forms.Button();
            this.cmdShow = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(8, 0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(510, 20);
            this.progressBar1.TabIndex = 0;
            // 
            // List1
            // 
            this.List1.FormattingEnabled = true;
            this.List1.Location = new System.Drawing.Point(8, 26);
            this.List1.Name = "List1";
            this.List1.Size = new System.Drawing.Size(508, 225);
            this.List1.TabIndex = 1;
            this.List1.SelectedIndexChanged += new System.EventHandler(this.list1_SelectedIndexChanged);
            this.List1.DoubleClick += new System.EventHandler(this.list1_DoubleClick);
            // 
            // cmdHelp
            // 
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Location = new System.Drawing.Point(413, 257);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(89, 25);
            this.cmdHelp.TabIndex = 9;
            this.cmdHelp.Text = "&Help";
            this.cmdHelp.UseVisualStyleBackColor = false;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdReport
            // 
            this.cmdReport.BackColor = System.Drawing.SystemColors.Control;
            this.cmdReport.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdReport.Enabled = false;
            this.cmdReport.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdReport.Location = new System.Drawing.Point(29, 257);
            this.cmdReport.Name = "cmdReport";
            this.cmdReport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdReport.Size = new System.Drawing.Size(97, 25);
            this.cmdReport.TabIndex = 6;
            this.cmdReport.Text = "Show &Report";
            this.cmdReport.UseVisualStyleBackColor = false;
            this.cmdReport.Click += new System.EventHandler(this.cmdReport_Click);
            // 
            // cmdShow
            // 
            this.cmdShow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdShow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdShow.Enabled = false;
            this.cmdShow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdShow.Location = new System.Drawing.Point(133, 257);
            this.cmdShow.Name = "cmdShow";
            this.cmdShow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdShow.Size = new System.Drawing.Size(97, 25);
            this.cmdShow.TabIndex = 7;
            this.cmdShow.Text = "&Show Error";
            this.cmdShow.UseVisualStyleBackColor = false;
            this.cmdShow.Click += new System.EventHandler(this.cmdShow_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.BackColor = System.Drawing.SystemColors.Control;
            this.cmdClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdClose.Enabled = false;
            this.cmdClose.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdClose.Location = new System.Drawing.Point(277, 257);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdClose.Size = new System.Drawing.Size(89, 25);
            this.cmdClose.TabIndex = 8;
            this.cmdClose.Text = "&Close";
            this.cmdClose.UseVisualStyleBackColor = false;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(523, 285);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdReport);
            this.Controls.Add(this.cmdShow);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.List1);
            this.Controls.Add(this.progressBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ImportDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Visio Importer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImportDlg_FormClosed);
            this.Load += new System.EventHandler(this.ImportDlg_Load);
            this.Shown += new System.EventHandler(this.ImportDlg_Shown);
            this.Resize += new System.EventHandler(this.ImportDlg_Resize);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
