// Stand-in for the Office add-in runtime (Microsoft.Office.Tools): the base of an add-in's
// ThisAddIn, the factory its generated Globals hands out, and custom task panes. The host program
// (examples/OfficeHost) plays Office: it creates the add-in with a factory and a service provider
// that answers the host's Application, starts it, and shows its ribbons and task panes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    /// <summary>The factory an add-in gets from its host: the ribbon factory and the task panes of the add-in.</summary>
    public class Factory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();

        /// <summary>The task-pane collections created for the add-in, which the host shows.</summary>
        public List<CustomTaskPaneCollection> TaskPaneCollections { get; } = new List<CustomTaskPaneCollection>();

        public RibbonFactory GetRibbonFactory() => ribbonFactory;

        public CustomTaskPaneCollection CreateCustomTaskPaneCollection()
        {
            var panes = new CustomTaskPaneCollection();
            TaskPaneCollections.Add(panes);
            return panes;
        }
    }

    /// <summary>
    /// Base of an add-in's ThisAddIn. The generated half of ThisAddIn overrides Initialize (to take
    /// the host's Application through GetHostItem) and FinishInitialization (to run its
    /// InternalStartup and OnStartup); the host starts it with Start and ends it with Stop.
    /// </summary>
    public abstract class AddInBase : Component
    {
        private readonly IServiceProvider serviceProvider;

        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            Factory = factory;
            this.serviceProvider = serviceProvider;
        }

        public Factory Factory { get; }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        /// <summary>The host's object of the given type (e.g. its Application), as the host provides it.</summary>
        protected T GetHostItem<T>(Type type, string cookie) => (T)serviceProvider.GetService(type);

        protected virtual void Initialize() { }
        protected virtual void FinishInitialization() { }
        protected virtual IRibbonExtension[] CreateRibbonExtensions() => new IRibbonExtension[0];
        protected virtual void OnStartup() => Startup?.Invoke(this, EventArgs.Empty);
        protected virtual void OnShutdown() => Shutdown?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// What the runtime does when the host loads the add-in: initialise, create the ribbons, run
        /// the start-up, then load each ribbon. Answers the ribbons for the host to show.
        /// </summary>
        public IRibbonExtension[] Start()
        {
            Initialize();
            IRibbonExtension[] ribbons = CreateRibbonExtensions() ?? new IRibbonExtension[0];
            FinishInitialization();
            foreach (IRibbonExtension ribbon in ribbons)
                (ribbon as RibbonBase)?.PerformLoad();
            return ribbons;
        }

        /// <summary>What the runtime does when the host closes: close the ribbons, then shut down.</summary>
        public void Stop(IRibbonExtension[] ribbons)
        {
            foreach (IRibbonExtension ribbon in ribbons)
                (ribbon as RibbonBase)?.PerformClose();
            OnShutdown();
        }
    }

    /// <summary>A user control docked beside the document; the host draws it while Visible.</summary>
    public class CustomTaskPane
    {

        internal CustomTaskPane(UserControl control, string title)
        {
            Control = control;
            Title = title;
            Window = new TaskPaneWindow(this);
        }

        public UserControl Control { get; }
        public string Title { get; }
        public int Width { get; set; } = 300;
        public TaskPaneWindow Window { get; }

        public bool Visible { get; set; }
    }

    /// <summary>The window of a task pane: Activate brings it in front (shows it).</summary>
    public class TaskPaneWindow
    {
        private readonly CustomTaskPane pane;
        internal TaskPaneWindow(CustomTaskPane pane) { this.pane = pane; }
        public void Activate() => pane.Visible = true;
    }

    public class CustomTaskPaneCollection : IEnumerable<CustomTaskPane>
    {
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        internal CustomTaskPaneCollection() { }

        public int Count => panes.Count;

        public CustomTaskPane Add(UserControl control, string title)
        {
            var pane = new CustomTaskPane(control, title);
            panes.Add(pane);
            return pane;
        }

        public IEnumerator<CustomTaskPane> GetEnumerator() => panes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Microsoft.Office.Tools.Excel
{
    /// <summary>The factory of an Excel add-in (what its Globals.Factory holds).</summary>
    public class ApplicationFactory : Factory
    {
    }
}
