using System;
using EAWordImporter;

namespace EAWIPpt
{
    /// <summary>
    /// The PowerPoint add-in that VSTO starts: it creates the ribbon, files the suite's logs under
    /// PowerPoint, watches for presentations closing and closes the repository on shutdown.
    /// </summary>
    public partial class ThisAddIn
    {
        private PptRibbon ribbon;
        private PowerpointExitMonitor exitMonitor;

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            Session.currentImport = EAWordImporter.Globals.ImportType.itPowerPoint;
            exitMonitor = new PowerpointExitMonitor(this.Application);
            exitMonitor.PPTClosed += ExitMonitor_PPTClosed;
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            if (Session.Repository != null)
            {
                Session.Repository.CloseFile();
                Session.Repository.Exit();
                Session.Repository = null;
            }
        }

        /// <summary>The project browser served the closed presentation: it is hidden until shown again.</summary>
        private void ExitMonitor_PPTClosed(object sender, PPTClosedEventArgs e)
        {
            if (ribbon != null && ribbon.myCustomTaskPane != null)
            {
                ribbon.myCustomTaskPane.Visible = false;
            }
        }

        protected override Microsoft.Office.Tools.Ribbon.IRibbonExtension[] CreateRibbonExtensions()
        {
            ribbon = new PptRibbon();
            return new Microsoft.Office.Tools.Ribbon.IRibbonExtension[] { ribbon };
        }
    }
}
