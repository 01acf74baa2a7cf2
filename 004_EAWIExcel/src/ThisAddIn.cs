/*
 * Registers a single EAWIExcelRIbbon as the add-in's only ribbon extension; the Startup and
 * Shutdown handlers that the designer code wires up do nothing.
 */
using System;
using Microsoft.Office.Interop.Excel;
using EAWordImporter;

namespace EAWIExcel
{
    public partial class ThisAddIn
    {
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
          
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
        }

       

        protected override Microsoft.Office.Tools.Ribbon.IRibbonExtension[] CreateRibbonExtensions()
        {
            return new Microsoft.Office.Tools.Ribbon.IRibbonExtension[] { new EAWIExcelRIbbon() };
        }
    }
}
