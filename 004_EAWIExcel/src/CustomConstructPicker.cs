/*
 * Shows a modal picker over the connected repository and records the user's pick in shared static
 * state for the rest of the importer. On load, the root packages are read by an SQL query and
 * added as top-level tree nodes. Every node is keyed by its GUID and tagged with a TreeNodeData.
 * Any package or element with content gets one placeholder child, which BeforeExpand swaps for the
 * node's diagrams, sub-packages and elements on first expansion. Each selection, OK or
 * double-click walks the whole tree and copies the selected node's type and GUID into
 * CommonUtilities and Session. OK only closes with DialogResult.OK while that type equals
 * PickedType.
 */
using EA;
using EAWordImporter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace EAWIExcel
{
    /// <summary>
    /// Dialog to select a construct of a Model or package
    /// expecially different types of BPMN diagrams
    /// </summary>
    public class CustomConstructPicker : Form
    {
        /// <summary>
        /// Static, so it is shared by every instance; Commondumppackage and dumpDiagram overwrite
        /// it with the package they are processing.
        /// </summary>
        public static Package currentPackage;
        /// <summary>
        /// GUID of the package or element whose children are being added. It is passed as the key
        /// that the dump methods look up with Find.
        /// </summary>
        public string parentID = "";
        /// <summary>
        /// Filled by fetchRootNodes; it is reset to null first and stays null when the query
        /// returns no rows or fails.
        /// </summary>
        public static List<string> rootNodes_guids;
        public List<string> PreviousSelectedItems = new List<string>();
        /// <summary>The kind of node that OK accepts: a diagram (the BPMN sheet) or a package (the SysML sheets).</summary>
        public string PickedType = "DIAGRAM";

        /// <summary>
        /// Owns the two image lists so that Dispose releases them with the form.
        /// </summary>
        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Tree icon list; InitializeComponent sets its size to 16x16 and the constructor fills it
        /// from two bitmap strips.
        /// </summary>
        private ImageList imageList2;
        /// <summary>
        /// Loaded from the form's resources with named keys, but the tree is bound to imageList2,
        /// not to this list.
        /// </summary>
        private ImageList imageList1;
        public TreeView treeView1;

        /// <summary>
        /// InitializeComponent must run first, because it creates imageList2 and sets the 16x16
        /// size that AddStrip uses to cut each strip. The icon strip is added before the folder
        /// strip, so its images take the lowest indices. OK starts disabled until a node of
        /// PickedType is selected.
        /// </summary>
        public CustomConstructPicker()
        {
            InitializeComponent();
            Bitmap bmpFolder = new Bitmap(Properties.Resources.bmp00039_32);
            Bitmap bmpicon = new Bitmap(Properties.Resources.baseicons_32);
            imageList2.Images.AddStrip(bmpicon);
            imageList2.Images.AddStrip(bmpFolder);
            btnOK.Enabled = false;
        }

        /// <summary>
        /// load the package browser after the form loads
        /// </summary>
        private void CustomConstructPicker_Load(object sender, EventArgs e)
        {
            ToShowSelectPackage();
        }

        /// <summary>
        /// Load the tree view with packages from the repository
        /// </summary>
        public void ToShowSelectPackage()
        {
            try

            {
                // With no open repository the tree is left untouched.
                if (Session.Repository == null)
                {
                    return;
                }

                Repository rep = Session.Repository;

                // Clearing first means the roots' GUIDs are not yet in the tree, so dumpPackage
                // finds no parent for them and adds them at top level.
                treeView1.Nodes.Clear();
                // Suspends repainting while nodes are added; EndUpdate below resumes it.
                treeView1.BeginUpdate();

                //Build a map that holds key value as EA_OBJECT type and list of images
                if (EAWIImageList.ObjectTypeMap.Count == 0)
                {
                    // ObjectTypeMap is static and shared, so it is built only on the first load
                    // that finds it empty.
                    EAWIImageList.BuildObjectTypeMap();
                }

                fetchRootNodes();
                foreach (var rootNode in rootNodes_guids)
                {
                    var thePackage = Session.Repository.GetPackageByGuid(rootNode);
                    // The root's own GUID is passed as the lookup key. Since the tree holds no
                    // node with that key yet, the package becomes a top-level node.
                    parentID = thePackage.PackageGUID;
                    dumpPackage(parentID, thePackage);
                }

                treeView1.EndUpdate();
                treeView1.Visible = true;

            }
            catch (System.Exception exception)
            {
                // Any failure is logged and the dialog stays open with whatever nodes were added.
                ErrorLogs.LogException(exception);
            }
        }

        //Since rootModels can be multiple
        public static void fetchRootNodes()
        {
            try
            {
                // Repository.SQLQuery returns the result set as an XML string, which is parsed
                // into a DataSet so its rows can be read as a table.
                ErrorLogs.ImportLog("Fetching all root nodes of the connected model");
                rootNodes_guids = null;
                XmlDocument dt = new XmlDocument();
                // Parent_ID=0 selects only the packages at the very top of the repository, which
                // may be more than one model.
                string query_rootModels = "select t_package.ea_guid from t_package where t_package.Parent_ID=0";
                string list_rootModels = Session.Repository.SQLQuery(query_rootModels);
                dt.LoadXml(list_rootModels);
                XmlReader xrd = new XmlNodeReader(dt);
                xrd.MoveToContent();
                DataSet dst = new DataSet();
                dst.ReadXml(xrd);
                DataTable table = new DataTable();
                // DataSet.ReadXml infers one table per repeated element name, so the "Row" table
                // only exists when the query returned at least one row.
                table = dst.Tables.Contains("Row") ? dst.Tables["Row"] : new DataTable();
                if (table.Rows.Count != 0)
                {
                    // Collects the ea_guid column of every row, in result order, which sets the
                    // order of the root nodes.
                    rootNodes_guids = table.AsEnumerable().Select(row => row.Field<string>("ea_guid")).ToList();
                }
            }
            catch (System.Exception ex)
            {
                ErrorLogs.ImportLog("Unable to fetch root nodes from database");
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Load the parent level(collapsed state) of the tree view with package names
        /// uses lazy loading , so laods the child tree when node is expanded
        /// </summary>
        /// <param name="indent"></param>
        /// <param name="thePackage"></param>
        public void dumpPackage(string indent, Package thePackage)
        {
            Commondumppackage(indent, thePackage, false);
        }

        /// <summary>
        /// adds a package below its parent node when the parent node is expanded
        /// </summary>
        /// <param name="indent"></param>
        /// <param name="thePackage"></param>
        public void OriginaldumpPackage(string indent, Package thePackage)
        {
            Commondumppackage(indent, thePackage, true);
        }

        /// <summary>
        /// Shared by both entry points. isLazyLoading is false for root packages (dumpPackage) and
        /// true for sub-packages added on expansion (OriginaldumpPackage). It picks an icon key,
        /// adds the node under the match for indent or at top level, and adds a placeholder child
        /// when the package has content.
        /// </summary>
        public void Commondumppackage(string indent, Package thePackage, bool isLazyLoading)
        {
            bool showChild = false;
            try
            {
                string eaType = string.Empty;
                // Searches every level by node key (the GUID), and the first match becomes the
                // parent node.
                var selNodes = treeView1.Nodes.Find(indent, true);
                TreeNode treenode = new TreeNode();

                currentPackage = thePackage;
                string name = currentPackage.Name;

                string subObjectType = string.Empty;

                // ParentID 0 marks a root package, which gets the "Model" icon key.
                if (currentPackage.ParentID == 0)
                {
                    eaType = "Model";

                }
                else if (currentPackage.Flags != string.Empty)
                {
                    // Takes the second ';'-separated part of Flags; for example, "isModel=1;"
                    // splits into "isModel=1" and "", giving an empty part that the next check
                    // replaces with "Simple".
                    subObjectType = currentPackage.Flags.Split(';')[1].ToString();
                    if (currentPackage.Flags == "isModel=1;")
                    {
                        subObjectType = "Simple";
                    }
                    //show model as simple model, if any CRC exists
                    if (!isLazyLoading && subObjectType.Contains("CRC"))
                    {
                        subObjectType = "Simple";
                    }
                }
                else if (currentPackage.Flags == string.Empty && currentPackage.ParentID == 1)
                {
                    eaType = "Simple";
                }
                else
                {
                    eaType = "Package";
                }
                // A non-empty part taken from Flags overrides any type chosen above, and a type
                // still empty falls back to "Package".
                if (subObjectType != string.Empty)
                {
                    eaType = subObjectType;
                }
                else if (subObjectType == string.Empty && eaType == string.Empty)
                {
                    eaType = "Package";
                }
                // When IncludeListInTreeNode returns true, no node is created for this package.
                if (!EAWIImageList.IncludeListInTreeNode(eaType))
                {
                    int imageIndex;
                    //exclude few objects coming from EA like swimlanes etc
                    if (!EAWIImageList.ObjectTypeMap.TryGetValue(eaType, out imageIndex))
                    {
                        // A type missing from ObjectTypeMap falls back to the "Package" key, so
                        // the indexer lookups below use that key instead.
                        eaType = "Package";
                    }

                    // Only the first comma-separated stereotype is shown; for example,
                    // StereotypeEx "a,b" on package "P" gives the label "<<a>>P". An empty
                    // StereotypeEx splits to one empty string, so no prefix is added.
                    string objStereotype = currentPackage.StereotypeEx.Split(',').FirstOrDefault();

                    if (selNodes.Length != 0)
                    {
                        if (objStereotype != string.Empty)
                        {
                            treenode = selNodes[0].Nodes.Add(currentPackage.PackageGUID, "<<" + objStereotype + ">>" + currentPackage.Name.Trim(), EAWIImageList.ObjectTypeMap[eaType]);
                        }
                        else
                        {
                            treenode = selNodes[0].Nodes.Add(currentPackage.PackageGUID, currentPackage.Name, EAWIImageList.ObjectTypeMap[eaType]);
                        }
                    }
                    else
                    {
                        if (objStereotype != string.Empty)
                        {
                            treenode = treeView1.Nodes.Add(currentPackage.PackageGUID, "<<" + objStereotype + ">>" + currentPackage.Name.Trim(), EAWIImageList.ObjectTypeMap[eaType]);
                        }
                        else
                        {
                            treenode = treeView1.Nodes.Add(currentPackage.PackageGUID, currentPackage.Name, EAWIImageList.ObjectTypeMap[eaType]);
                        }

                    }

                    // slectedItem reads this tag back to learn the node's type and GUID, so
                    // "PACKAGE" here is what makes the node pickable when PickedType is "PACKAGE".
                    TreeNodeData nodeData = new TreeNodeData();
                    nodeData.m_bIsLocked = (currentPackage.Element != null) ? currentPackage.Element.Locked : false;
                    nodeData.m_iID = currentPackage.PackageID;
                    nodeData.m_sGUID = currentPackage.PackageGUID;
                    nodeData.m_TYPE = "PACKAGE";
                    treenode.Tag = nodeData;
                    treenode.SelectedImageIndex = EAWIImageList.ObjectTypeMap[eaType];
                }

                // Any sub-package, element or diagram counts as content that needs an expandable
                // node.
                if (currentPackage.Packages.Count > 0 || currentPackage.Elements.Count > 0 || currentPackage.Diagrams.Count > 0)
                {
                    showChild = true;
                }
                if (!isLazyLoading)
                {
                    // For roots, the lookup is repeated by the package's own GUID, so it is
                    // non-empty once the node above was added. In lazy mode it stays the parent's
                    // match list from the first Find.
                    selNodes = treeView1.Nodes.Find(currentPackage.PackageGUID, true);
                }
                if ((selNodes.Length != 0 & showChild))
                {
                    // The placeholder gives the node an expand button; its string tag "dummy" is
                    // what BeforeExpand checks to know the children are not loaded yet.
                    var parent = treeView1.Nodes.Find(currentPackage.PackageGUID, true);
                    TreeNode child = new TreeNode();
                    //create a dummy child node, it is replaced by the real children when the node is expanded
                    child = parent[0].Nodes.Add("dumms", "dummy", EAWIImageList.ObjectTypeMap[eaType]);
                    child.Tag = ("dummy");

                }

            }//try
            catch (System.Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Selection writes straight into the shared Session and CommonUtilities state, even if the
        /// dialog is later cancelled.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // OK is enabled only while the selected node is of the picked type (a diagram by default).
            this.btnOK.Enabled = false;
            slectedItem(this.treeView1.Nodes);
            if (CommonUtilities.selectedBPMNItem == PickedType)
            {
                this.btnOK.Enabled = true;
            }
        }

        /// <summary>
        /// Runs before every expansion, but loads children only on the first one. That is when the
        /// sole child is the placeholder; real children are tagged with TreeNodeData, not "dummy".
        /// </summary>
        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            var tag = e.Node.Nodes[0].Tag.ToString();
            if ((e.Node.Nodes.Count == 1 && tag == "dummy"))
            {
                Cursor.Current = Cursors.WaitCursor;
                TreeNode childNode = e.Node.Nodes[0]; //child node
                var repos = Session.Repository;
                TreeNode parentNode = e.Node;

                // The node key is a GUID that may belong to a package or to an element, so the
                // package lookup is tried first.
                Package thePackage = EAWordImporter.Session.Repository.GetPackageByGuid(parentNode.Name);
                if (thePackage != null)
                {
                    parentID = thePackage.PackageGUID;
                    // The placeholder is removed before real children are added. Diagrams go
                    // first, then sub-packages, then elements, which sets their display order
                    // under the node.
                    childNode.Remove();
                    dumpDiagram(parentID, thePackage);
                    foreach (Package subPackages in thePackage.Packages)
                    {
                        OriginaldumpPackage(parentID, subPackages);
                    }
                    dumpElements(parentID, thePackage);
                }
                if (thePackage == null)
                {
                    // When no package has this GUID, the node is treated as an element and its
                    // diagrams and child elements are loaded instead.
                    Element theElement = EAWordImporter.Session.Repository.GetElementByGuid(parentNode.Name);
                    parentID = theElement.ElementGUID;
                    childNode.Remove();
                    dumpElementDiagrams(parentID, theElement);
                    dumpChildElements(parentID, theElement);
                }
                Cursor.Current = Cursors.Default;
            }

        }

        private void btnOK_Click(object sender, EventArgs e)
        {

            // Re-reads the selection so the shared state matches the node that is selected when OK
            // is pressed.
            slectedItem(this.treeView1.Nodes);
            this.DialogResult = DialogResult.OK;
            this.Close();

        }

        /// <summary>
        /// Depth-first walk over every node at every level, which only loads nodes already
        /// expanded. For the one selected node, it writes the tag's type into
        /// CommonUtilities.selectedBPMNItem. A package also sets Session.Package, and a diagram
        /// sets Session.diagram and the package that holds it. For an "ELEMENTS" node only the type
        /// is recorded.
        /// </summary>
        private List<string> slectedItem(TreeNodeCollection theNodes)
        {
            List<string> tnode = new List<string>();
            if (theNodes != null)
            {
                foreach (TreeNode thisNode in theNodes)
                {
                    if (thisNode.IsSelected == true)
                    {
                        TreeNodeData node = (TreeNodeData)thisNode.Tag;
                        CommonUtilities.selectedBPMNItem = node.m_TYPE;
                        if (CommonUtilities.selectedBPMNItem == "PACKAGE")
                        {
                            CommonUtilities.pckGuid = node.m_sGUID;
                            Session.Package = Session.Repository.GetPackageByGuid(CommonUtilities.pckGuid);

                        }
                        else if (CommonUtilities.selectedBPMNItem == "DIAGRAM")
                        {
                            CommonUtilities.diagGuid = node.m_sGUID;
                            Session.diagram = Session.Repository.GetDiagramByGuid(CommonUtilities.diagGuid);
                            // For a diagram, the package is the diagram's own.
                            Session.Package = Session.Repository.GetPackageByID(Session.diagram.PackageID);
                        }

                    }
                    tnode.AddRange(slectedItem(thisNode.Nodes));
                }
            }
            return tnode;
        }

        private void treeView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // If no node is selected, selectedBPMNItem keeps its value from an earlier selection,
            // since it is static.
            slectedItem(this.treeView1.Nodes);
            // A double-click confirms only on a node of the picked type. Any other node shows a prompt and leaves
            // the dialog open.
            if (CommonUtilities.selectedBPMNItem == PickedType)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
                MessageBox.Show(LanguageUtilities.GetStringValue("SELECT_BPMN_DIAGRAM"), Session.ProductName);
        }

        /// <summary>
        /// Load the element into TreeView
        /// </summary>
        /// <param name="indent"></param>
        /// <param name="thePackage"></param>
        public void dumpElements(string indent, Package thePackage)
        {
            try
            {
                var selNodes = treeView1.Nodes.Find(indent, true);

                foreach (Element element in thePackage.Elements)
                {
                    bool hasChildElements = false;
                    AddTreeNodeElem(element, selNodes, hasChildElements);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        /// <summary>
        /// Load the child elements for a given parent element into TreeView
        /// </summary>
        /// <param name="indent"></param>
        /// <param name="parentElement"></param>
        public void dumpChildElements(string indent, Element parentElement)
        {
            var selNodes = treeView1.Nodes.Find(indent, true);

            foreach (Element childElement in parentElement.Elements)
            {
                bool hasChildElements = false;
                AddTreeNodeElem(childElement, selNodes, hasChildElements);
            }
        }

        /// <summary>
        /// add objects to the tree node
        /// </summary>
        /// <param name="Element"></param>
        /// <param name="nodes"></param>
        /// <param name="child"></param>
        public void AddTreeNodeElem(Element Element, TreeNode[] nodes, Boolean child)
        {
            if (!EAWIImageList.IncludeListInTreeNode(Element.Type))
            {
                string eaType = Element.Type;

                try
                {
                    int imageIndex;
                    //exclude few objects coming from EA like swimlanes etc
                    if (!EAWIImageList.ObjectTypeMap.TryGetValue(Element.Type, out imageIndex))
                    {
                        eaType = "Unidentified";
                    }

                    string objStereotype = Element.Stereotype;
                    TreeNode treenode = new TreeNode();

                    if (nodes.Length != 0)
                    {
                        if (objStereotype != "")
                        {
                            treenode = nodes[0].Nodes.Add(Element.ElementGUID, "<<" + objStereotype + ">>" + Element.Name.Trim(), EAWIImageList.ObjectTypeMap[eaType]);
                        }
                        else
                        {
                            treenode = nodes[0].Nodes.Add(Element.ElementGUID, Element.Name, EAWIImageList.ObjectTypeMap[eaType]);
                        }
                    }
                    else
                    {
                        if (objStereotype != "")
                        {
                            treenode = treeView1.Nodes.Add(Element.ElementGUID, "<<" + objStereotype + ">>" + Element.Name.Trim(), EAWIImageList.ObjectTypeMap[eaType]);
                        }
                        else
                        {
                            treenode = treeView1.Nodes.Add(Element.ElementGUID, Element.Name.Trim(), EAWIImageList.ObjectTypeMap[eaType]);
                        }
                    }

                    TreeNodeData nodeData = new TreeNodeData();
                    nodeData.m_bIsLocked = false;
                    nodeData.m_iID = Element.ElementID;
                    nodeData.m_sGUID = Element.ElementGUID;
                    nodeData.m_TYPE = "ELEMENTS";
                    // The tooltip shows the raw element type, because the icon alone may be the
                    // fallback one.
                    treenode.ToolTipText = Element.Type;
                    treenode.Tag = nodeData;
                    treenode.SelectedImageIndex = EAWIImageList.ObjectTypeMap[eaType];
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }

                // This check runs even when adding the node failed above.
                if (Element.Elements.Count > 0 || Element.Diagrams.Count > 0)
                {
                    child = true;
                }

                // A placeholder is added only under a parent node; elements added at top level get
                // none.
                if ((nodes.Length != 0 & child))
                {
                    var parent = treeView1.Nodes.Find(Element.ElementGUID, true);
                    TreeNode childelem = new TreeNode();

                    childelem = parent[0].Nodes.Add("dumms", "dummy", EAWIImageList.ObjectTypeMap[eaType]);
                    childelem.Tag = ("dummy");

                }

            }
        }


        /// <summary>
        /// Load the diagrams for a package
        /// </summary>
        /// <param name="indent"></param>
        /// <param name="thePackage"></param>
        public void dumpDiagram(string indent, Package thePackage)
        {
            try
            {
                var selNodes = treeView1.Nodes.Find(indent, true);
                currentPackage = thePackage;

                foreach (Diagram diagram in currentPackage.Diagrams)
                {
                    AddTreeNodeDiag(diagram, selNodes);
                }
            }
            catch (System.Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Load the diagrams for an Element
        /// </summary>
        /// <param name="indent"></param>
        /// <param name="theElement"></param>
        public void dumpElementDiagrams(string indent, Element theElement)
        {
            try
            {
                var selNodes = treeView1.Nodes.Find(indent, true);

                foreach (Diagram diagram in theElement.Diagrams)
                {
                    AddTreeNodeDiag(diagram, selNodes);
                }
            }
            catch (System.Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        /// <summary>
        /// adding tree node for diagrams, adds only "Analysis - BPMN Diagram" package diagram
        /// to restrict enduer to add BPMN diagram into different packages
        /// </summary>
        /// <param name="currentDiagram"></param>
        /// <param name="nodes"></param>
        public void AddTreeNodeDiag(Diagram currentDiagram, TreeNode[] nodes)
        {
            // Only diagrams of type "Analysis" get a node; the icon key prefixes "D" to the type,
            // so "Analysis" becomes "DAnalysis", falling back to "DLogical" if the map lacks it.
            // These are the only nodes tagged "DIAGRAM", and they get no placeholder, so they are
            // leaves.
            string eaType = "";
            TreeNode treenode = new TreeNode();
            if (currentDiagram.Type == "Analysis" && !EAWIImageList.IncludeListInTreeNode(currentDiagram.Type))
            {
                eaType = "D" + currentDiagram.Type;
                int imageIndex;
                //exclude few objects coming from EA like wire frame diagrams etc
                if (!EAWIImageList.ObjectTypeMap.TryGetValue(eaType, out imageIndex))
                {
                    eaType = "DLogical";
                }

                if (nodes.Length != 0)
                {
                    treenode = nodes[0].Nodes.Add(currentDiagram.DiagramGUID, currentDiagram.Name, EAWIImageList.ObjectTypeMap[eaType]);
                }
                else
                {
                    treenode = treeView1.Nodes.Add(currentDiagram.DiagramGUID, currentDiagram.Name, EAWIImageList.ObjectTypeMap[eaType]);
                }

                TreeNodeData nodeData = new TreeNodeData();
                nodeData.m_bIsLocked = false;
                nodeData.m_iID = currentDiagram.DiagramID;
                nodeData.m_sGUID = currentDiagram.DiagramGUID;
                nodeData.m_TYPE = "DIAGRAM";
                treenode.ToolTipText = currentDiagram.Type;
                treenode.Tag = nodeData;
                treenode.SelectedImageIndex = EAWIImageList.ObjectTypeMap[eaType];
            }
        }

        /// <summary>
        /// Disposes the container that owns the image lists, then the form itself.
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
        /// Creates the controls, binds imageList2 to the tree and wires the BeforeExpand,
        /// AfterSelect, MouseDoubleClick and Load handlers that drive the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomConstructPicker));
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.treeView1 = new TreeView();
            this.imageList2 = new ImageList(this.components);
            this.imageList1 = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(272, 402);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 36);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "Ok";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(353, 402);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(93, 36);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.BorderStyle = BorderStyle.None;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList2;
            this.treeView1.Location = new Point(12, 12);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.Size = new Size(434, 370);
            this.treeView1.TabIndex = 1;
            this.treeView1.BeforeExpand += new TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
            this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.MouseDoubleClick += new MouseEventHandler(this.treeView1_MouseDoubleClick);
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = ColorDepth.Depth8Bit;
            this.imageList2.ImageSize = new Size(16, 16);
            this.imageList2.TransparentColor = Color.Transparent;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Package");
            this.imageList1.Images.SetKeyName(1, "Requirement");
            this.imageList1.Images.SetKeyName(2, "UseCase");
            this.imageList1.Images.SetKeyName(3, "Property");
            this.imageList1.Images.SetKeyName(4, "Actor");
            this.imageList1.Images.SetKeyName(5, "Glossary");
            this.imageList1.Images.SetKeyName(6, "Class");
            // 
            // CustomConstructPicker
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(458, 450);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomConstructPicker";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Select BPMN Diagram";
            this.Load += new EventHandler(this.CustomConstructPicker_Load);
            this.ResumeLayout(false);
        }
    }
}
