using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// The tree that previews what an import will create: the document at the root, each element
    /// under its parent in the document, named as the import will name it (auto-numbering
    /// included) and followed by its type.
    /// </summary>
    public class PreviewTreeView : TreeView
    {
        public void BuildPreviewTree(DataTable dtProcessed, string FileName, AutoNumberData oAutoNumberData)
        {
            Nodes.Clear();
            TreeNode root = Nodes.Add(Path.GetFileName(FileName ?? string.Empty));
            string nameColumn = Session.GetPropertyTempIdById("Name");
            string stereotypeColumn = Session.GetPropertyTempIdById("Stereotype");
            Dictionary<string, TreeNode> elementNodes = new Dictionary<string, TreeNode>();

            foreach (DataRow row in dtProcessed.Rows)
            {
                string type = row["EAElementType"].ToString();
                string name = dtProcessed.Columns.Contains(nameColumn) ? row[nameColumn].ToString() : string.Empty;
                string stereotype = dtProcessed.Columns.Contains(stereotypeColumn) ? row[stereotypeColumn].ToString() : string.Empty;
                if (oAutoNumberData != null)
                    name = oAutoNumberData.GetNextNameAuto(type, stereotype, name);

                TreeNode node = new TreeNode(name + " (" + type + ")");
                int imageIndex;
                if (EAWIImageList.ObjectTypeMap.TryGetValue(type, out imageIndex))
                    node.ImageIndex = node.SelectedImageIndex = imageIndex;

                TreeNode parent;
                if (!elementNodes.TryGetValue(row["EAElementParentId"].ToString(), out parent))
                    parent = root;
                parent.Nodes.Add(node);
                elementNodes[row["EAElementId"].ToString()] = node;
            }
            root.ExpandAll();
        }
    }
}
