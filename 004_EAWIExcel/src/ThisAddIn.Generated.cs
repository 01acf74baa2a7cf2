namespace EAWIExcel
{
    /// <summary>
    /// The generated half of ThisAddIn: the Excel Application the host hands in, and the start
    /// that runs InternalStartup (which wires Startup and Shutdown) before raising Startup.
    /// </summary>
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        internal Microsoft.Office.Interop.Excel.Application Application;

        public ThisAddIn(Microsoft.Office.Tools.Excel.ApplicationFactory factory, System.IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = factory;
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.Excel.Application>(typeof(Microsoft.Office.Interop.Excel.Application), "Application");
            Globals.ThisAddIn = this;
        }

        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }
    }

    /// <summary>The add-in's globals: the add-in, the factory of its host, and its ribbons.</summary>
    internal sealed partial class Globals
    {
        private static ThisRibbonCollection ribbons;

        internal static ThisAddIn ThisAddIn { get; set; }

        internal static Microsoft.Office.Tools.Excel.ApplicationFactory Factory { get; set; }

        internal static ThisRibbonCollection Ribbons => ribbons ?? (ribbons = new ThisRibbonCollection(Factory.GetRibbonFactory()));
    }
}
