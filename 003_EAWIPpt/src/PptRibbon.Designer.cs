using System.Collections.Generic;
using Microsoft.Office.Tools.Ribbon;

namespace EAWIPpt
{
    /// <summary>
    /// The ribbon's designer and working fields that neither PptRibbon.cs nor PptRibbon.OlderCopy.cs
    /// declares; InitializeComponent (PptRibbon.cs) creates the controls.
    /// </summary>
    public partial class PptRibbon
    {
        internal RibbonTab tabPPT;
        internal RibbonCheckBox chkLogFile;
        internal RibbonSplitButton OpenRepositoryBtn;
        internal RibbonGroup OpenRepository;
        internal RibbonButton CloudConnection;
        internal RibbonGroup group3;

        public bool Isincludesubpackage;
        public bool Isincludesubelements;
        /// <summary>Connectors already listed for the shape being built.</summary>
        public List<string> ConnGuid = new List<string>();
        /// <summary>Connector ID to its diagram link's IsHidden, for the "View" column.</summary>
        public Dictionary<int, string> Dlinks = new Dictionary<int, string>();
        private string cloudurl;
    }
}
