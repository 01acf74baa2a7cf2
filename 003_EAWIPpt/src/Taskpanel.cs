using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EA;
using EAWordImporter;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace EAWIPpt
{
    /// <summary>
    /// The "Project Browser" task pane: the open repository's tree of packages, diagrams, elements,
    /// attributes, operations and connectors. Right-clicking a package, diagram, element, attribute
    /// or operation opens the "Select Type" dialog and puts what it chooses on the slide in view:
    /// a text list, a diagram picture or a property table, each linked to the repository through
    /// its click hyperlink so that the ribbon's Refresh rebuilds it.
    /// </summary>
    public class Taskpanel : UserControl
    {
        internal TreeView treeView;
        private ImageList imageList;

        /// <summary>The text link's column for each choice of the dialog's content box.</summary>
        private static readonly Dictionary<string, string> TextColumns = new Dictionary<string, string>
        {
            { "SELECT_PACKAGE_FROM_EA_REPOSITORY", "package" },
            { "SELECT_ELEMENT_FROM_EA_REPOSITORY", "element" },
            { "SELECT_RELATION_FROM_EA_REPOSITORY", "relationships" },
            { "SELECT_DIAGRAM_FROM_EA_REPOSITORY", "diagram" },
            { "SELECT_DIAGRAM_ELEMENT_FROM_EA_REPOSITORY", "diagram objects" },
            { "SELECT_DIAGRAM_RELATION_FROM_EA_REPOSITORY", "diagram links" },
            { "SELECT_ATTRIBUTE_FROM_EA_REPOSITORY", "attribute" },
            { "SELECT_METHOD_FROM_EA_REPOSITORY", "method" }
        };

        /// <summary>The table link's type for each result of the dialog and kind of node.</summary>
        private static readonly Dictionary<string, string> TableTypes = new Dictionary<string, string>
        {
            { "TABLE PACKAGE", "T" }, { "TABLE ELEMENTS", "TE" }, { "TABLE DIAGRAM", "DRT" },
            { "RELATIONSHIP PACKAGE", "PR" }, { "RELATIONSHIP ELEMENTS", "ER" }, { "RELATIONSHIP DIAGRAM", "DR" },
            { "ATTRIBUTE ELEMENTS", "EAT" }, { "ATTRIBUTE ATTRIBUTE", "AT" },
            { "METHOD ELEMENTS", "EMT" }, { "METHOD METHOD", "MT" }
        };

        public Taskpanel()
        {
            InitializeComponent();
            LoadTree();
        }

        private void InitializeComponent()
        {
            this.imageList = new ImageList { ImageSize = new Size(16, 16) };
            this.imageList.Images.AddStrip(new Bitmap(EAWordImporter.Properties.Resources.baseicons_32));
            this.imageList.Images.AddStrip(new Bitmap(EAWordImporter.Properties.Resources.bmp00039_32));
            this.treeView = new TreeView { Dock = DockStyle.Fill, ImageList = imageList, HideSelection = false, Name = "treeView" };
            this.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.Controls.Add(this.treeView);
            this.Name = "Taskpanel";
            this.Size = new Size(300, 600);
        }

        /// <summary>Fills the tree from the session's repository, each node keyed by its GUID.</summary>
        public void LoadTree()
        {
            treeView.Nodes.Clear();
            if (Session.Repository == null)
                return;
            if (EAWIImageList.ObjectTypeMap.Count == 0)
                EAWIImageList.BuildObjectTypeMap();
            foreach (Package model in Session.Repository.Models)
                AddPackage(treeView.Nodes, model);
        }

        private void AddPackage(TreeNodeCollection nodes, Package package)
        {
            TreeNode node = AddNode(nodes, package.Name, "Package", "PACKAGE", package.PackageGUID);
            foreach (Package child in package.Packages)
                AddPackage(node.Nodes, child);
            foreach (EA.Diagram diagram in package.Diagrams)
                AddNode(node.Nodes, diagram.Name, "D" + diagram.Type, "DIAGRAM", diagram.DiagramGUID);
            foreach (Element element in package.Elements)
                AddElement(node.Nodes, element);
        }

        private void AddElement(TreeNodeCollection nodes, Element element)
        {
            if (EAWIImageList.IncludeListInTreeNode(element.Type))
                return;
            TreeNode node = AddNode(nodes, element.Name, element.Type, "ELEMENTS", element.ElementGUID);
            foreach (Element child in element.Elements)
                AddElement(node.Nodes, child);
            foreach (EA.Attribute attribute in element.Attributes)
                AddNode(node.Nodes, attribute.Name, "Attribute", "ATTRIBUTE", attribute.AttributeGUID);
            foreach (Method method in element.Methods)
                AddNode(node.Nodes, method.Name + "()", "Operation", "METHOD", method.MethodGUID);
            foreach (Connector connector in element.Connectors)
                AddNode(node.Nodes, connector.Name, connector.Type, "CONNECTOR", connector.ConnectorGUID);
        }

        private static TreeNode AddNode(TreeNodeCollection nodes, string text, string type, string loadType, string guid)
        {
            int image;
            if (!EAWIImageList.ObjectTypeMap.TryGetValue(type, out image))
                image = 0;
            TreeNode node = nodes.Add(guid, text, image, image);
            node.Tag = loadType;
            return node;
        }

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            treeView.SelectedNode = e.Node;
            InsertIntoSlide(e.Node);
        }

        /// <summary>
        /// Asks in the "Select Type" dialog how the node is shown and adds it to the slide in view.
        /// Connectors have no such choice.
        /// </summary>
        public void InsertIntoSlide(TreeNode node)
        {
            string loadType = (string)node.Tag;
            if (loadType == "CONNECTOR")
                return;
            try
            {
                ContextMenuForm.ContextMenuComponents.CloadType = loadType;
                using (var form = new ContextMenuForm(Cursor.Position.X, Cursor.Position.Y))
                {
                    if (form.ShowDialog() != DialogResult.OK || form.result == "")
                        return;
                    Slide slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide;
                    PptRibbon ribbon = Globals.Ribbons.PptRibbon;
                    string guid = node.Name;
                    if (form.result == "NAME")
                    {
                        string column = "";
                        foreach (KeyValuePair<string, string> entry in TextColumns)
                            if (LanguageUtilities.GetStringValue(entry.Key) == form.ContentFormatbox)
                                column = entry.Value;
                        var text = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 40, 120, 400, 200);
                        text.TextFrame.TextRange.Text = node.Text;
                        text.TextFrame.TextRange.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address =
                            "E*" + guid + "*" + loadType.ToLower() + "*" + column + "*" + form.Isincludesubpackage + "*" + form.Isincludesubelements;
                        ribbon.ToRefreshText();
                    }
                    else if (form.result == "DIAGRAM")
                    {
                        Session.path = EAWordImporter.Globals.PPTDiagPath;
                        Directory.CreateDirectory(Session.path);
                        EA.Diagram diagram = Session.Repository.GetDiagramByGuid(guid);
                        string file = Path.Combine(Session.path, guid + Session.imgFrmt);
                        Session.Repository.OpenDiagram(diagram.DiagramID);
                        Session.Repository.GetProjectInterface().SaveDiagramImageToFile(file);
                        Session.Repository.CloseDiagram(diagram.DiagramID);
                        var picture = slide.Shapes.AddPicture(file, MsoTriState.msoFalse, MsoTriState.msoTrue, 40, 120, 400, 300);
                        picture.Name = "DIAGRAM";
                        picture.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address = "D*" + guid + "*" + Session.imgFrmt;
                        File.Delete(file);
                        Globals.ThisAddIn.Application.ActivePresentation.Save();
                    }
                    else
                    {
                        // An empty table at the place the new one takes; Refresh builds it from its link.
                        var table = slide.Shapes.AddTable(1, 1, 40, 120, 600, 200);
                        table.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address = Session.Repository.ProjectGUID + "*" + TableTypes[form.result + " " + loadType]
                            + "*" + guid + "*" + form.Isincludesubpackage + "*" + form.Isincludesubelements + "*" + string.Join(",", form.lstElementProp);
                        ribbon.ToRefreshTable();
                    }
                    ErrorLogs.ImportLog(node.Text + " (" + guid + ") --> " + form.result + " put on the slide");
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(ex.Message, Session.ProductName);
            }
        }
    }
}
