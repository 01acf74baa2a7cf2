#pragma warning disable CS1591
// What only the older copy of the ribbon (PptRibbon.OlderCopy.cs, out of the build) holds: its fields and the constructor.

namespace EAWIPpt
{
    using Microsoft.Office.Tools.Ribbon;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using EA;
    using EAWordImporter;
    using System.IO;
    using System.Linq;
    using System.Data;
    using Office = Microsoft.Office.Core;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using ADODB;



    public partial class PptRibbon : RibbonBase
    {
        public Taskpanel myUserControl1;
        public Microsoft.Office.Tools.CustomTaskPane myCustomTaskPane;
        DataTable dt;
        bool enableIncludeSubPackage, enableIncludeSubElements;

        private System.ComponentModel.IContainer components;
        internal RibbonGroup group1;
        internal RibbonBox box1;
        internal RibbonEditBox ModelNameTextBox;
        internal RibbonButton btnCOnnectToServe;
        internal RibbonButton btnCHooseModelPath;
        internal RibbonButton btnProjectBrowser;
        internal RibbonButton btnRefresh;
        internal RibbonGroup group2;
        internal RibbonButton btnAbout;
        internal RibbonButton btnHelp;

        public PptRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }
    }
}



#pragma warning restore CS1591
