// Plays the Office program for one of the suite's add-ins: creates the program's Application
// (its stand-in), creates the add-in's ThisAddIn with a factory and a service provider as the
// add-in runtime does, starts it (which creates and loads its ribbons), and opens a document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;

namespace OfficeHost
{
    /// <summary>What the host does for each kind of add-in: the program it plays, and how it opens a document there.</summary>
    public class HostKind
    {
        public Func<object> CreateApplication;
        public Func<Factory> CreateFactory;
        public Action<object, string> Open;
    }

    public class Host : IServiceProvider
    {
        /// <summary>The add-ins the host can start, by assembly name.</summary>
        public static readonly Dictionary<string, HostKind> Kinds = new Dictionary<string, HostKind>
        {
            ["EAWIExcel"] = new HostKind
            {
                CreateApplication = () => new Microsoft.Office.Interop.Excel.Application(),
                CreateFactory = () => new Microsoft.Office.Tools.Excel.ApplicationFactory(),
                Open = (app, file) => ((dynamic)app).Workbooks.Open(file)
            },
            ["EAWIPpt"] = new HostKind
            {
                CreateApplication = () => new Microsoft.Office.Interop.PowerPoint.Application(),
                CreateFactory = () => new Factory(),
                Open = (app, file) => ((dynamic)app).Presentations.Open(file)
            }
        };

        public object Application { get; private set; }
        public AddInBase AddIn { get; private set; }
        public IRibbonExtension[] Ribbons { get; private set; }
        private HostKind kind;

        /// <summary>Starts the add-in of the named assembly (its class &lt;name&gt;.ThisAddIn) in a new Application.</summary>
        public static Host Start(string addinName)
        {
            if (!Kinds.TryGetValue(addinName, out HostKind kind))
                throw new ArgumentException("unknown add-in: " + addinName + " (known: " + string.Join(", ", Kinds.Keys) + ")");
            var host = new Host { kind = kind, Application = kind.CreateApplication() };
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, addinName + ".dll"));
            Type type = assembly.GetType(addinName + ".ThisAddIn", true);
            host.AddIn = (AddInBase)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { kind.CreateFactory(), host }, null);
            host.Ribbons = host.AddIn.Start();
            return host;
        }

        public void Open(string file) => kind.Open(Application, Path.GetFullPath(file));

        public void Stop() => AddIn.Stop(Ribbons);

        /// <summary>The host items the add-in asks for: the Application.</summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(Application) ? Application : null;
    }
}
