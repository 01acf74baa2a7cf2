// Plays the modelling tool for one of the suite's add-ins: opens a repository file, selects a
// package in the project tree, shows the add-in's menu with each item's state, clicks an item
// only when the add-in enabled it, and can print what the repository holds afterwards.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace EAHost
{
    public static class Program
    {
        const string Location = "TreeView";

        [STAThread]
        public static int Main(string[] args)
        {
            // --dump may appear anywhere. It is removed before the positional arguments are
            // counted, so "a.eap Cls Pkg --dump" still has three.
            bool dump = args.Contains("--dump");
            args = args.Where(a => a != "--dump").ToArray();
            // Exit code 2 means the arguments were wrong.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: EAHost <repository file> <add-in class> <package> [menu item] [--dump]");
                return 2;
            }
            var repository = Open(args[0], args[2]);
            object addin = CreateAddin(args[1]);
            // The add-in connects before any menu is built. It disconnects before the dump, and
            // the file is closed last.
            Call(addin, "EA_Connect", repository);
            // The top level is one menu, or several (an array) as the tool accepts.
            object roots = Call(addin, "EA_GetMenuItems", repository, Location, "");
            foreach (string root in roots as string[] ?? new[] { (string)roots })
                PrintMenu(addin, repository, root, "", args.Length > 3 ? args[3] : null);
            Call(addin, "EA_Disconnect");
            if (dump) Dump(repository);
            repository.CloseFile();
            return 0;
        }

        /// <summary>Opens (or creates) the repository with a root model and selects the named package in the tree.</summary>
        public static EA.Repository Open(string file, string packageName)
        {
            var repository = new EA.Repository();
            repository.OpenFile(Path.GetFullPath(file));
            // An empty file gets a root model, so a missing package can be added under the first
            // model.
            if (repository.Models.Count == 0)
            {
                EA.Package model = repository.Models.AddNew("Model", "");
                model.Update();
            }
            // The first package with that name in a depth-first search is selected.
            EA.Package package = Find(repository.Models, packageName);
            if (package == null)
            {
                EA.Package model = repository.Models.GetAt(0);
                package = model.Packages.AddNew(packageName, "");
                package.Update();
            }
            // Selecting the package makes it the tree selection the add-in sees.
            repository.TreeSelectedPackageID = package.PackageID;
            return repository;
        }

        static EA.Package Find(EA.Collection packages, string name)
        {
            // A package's own name is checked before its children's, and earlier siblings'
            // subtrees before later ones.
            foreach (EA.Package p in packages)
            {
                if (p.Name == name) return p;
                var found = Find(p.Packages, name);
                if (found != null) return found;
            }
            return null;
        }

        public static object CreateAddin(string className)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Only DLLs in the host's folder are searched, and the first one that defines the
            // class wins. The class needs its namespace-qualified name and a public parameterless
            // constructor.
            foreach (string dll in Directory.GetFiles(folder, "*.dll"))
            {
                Type type;
                // DLLs that are not .NET assemblies throw BadImageFormatException and are skipped.
                try { type = Assembly.LoadFrom(dll).GetType(className); }
                catch (BadImageFormatException) { continue; }
                if (type != null) return Activator.CreateInstance(type);
            }
            throw new ArgumentException("add-in class not found: " + className);
        }

        /// <summary>Calls a method the host would call; a method the add-in does not have is skipped, as the host does.</summary>
        public static object Call(object addin, string method, params object[] args)
        {
            // The lookup is by name only, so an overloaded public method makes GetMethod throw
            // AmbiguousMatchException.
            MethodInfo m = addin.GetType().GetMethod(method);
            if (m == null) return null;
            try { return m.Invoke(addin, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static bool IsEnabled(object addin, EA.Repository repository, string menu, string item)
        {
            // Invoke writes ref results back into this array. Index 4 is the enabled flag and
            // index 5 the checked flag. If the add-in lacks the method, the flag stays false and
            // the item shows as disabled.
            object[] args = { repository, Location, menu, item, false, false };
            Call(addin, "EA_GetMenuState", args);
            return (bool)args[4];
        }

        static void PrintMenu(object addin, EA.Repository repository, string menu, string indent, string click)
        {
            Console.WriteLine(indent + menu);
            object items = Call(addin, "EA_GetMenuItems", repository, Location, menu);
            foreach (string item in items as string[] ?? new[] { (string)items })
            {
                // "-" alone is a separator. Names starting with "-" are submenus and are printed
                // recursively.
                if (item == "-") { Console.WriteLine(indent + "  ----"); continue; }
                if (item.StartsWith("-")) { PrintMenu(addin, repository, item, indent + "  ", click); continue; }
                bool enabled = IsEnabled(addin, repository, menu, item);
                Console.WriteLine(indent + "  " + item + (enabled ? "  [enabled]" : "  [disabled]"));
                // The text must match exactly. Every menu holding an item with that text gets the
                // click.
                if (item != click) continue;
                if (enabled)
                    Call(addin, "EA_MenuClick", repository, Location, menu, item);
                else
                    Console.WriteLine(indent + "  (not clicked: the add-in keeps " + item + " disabled)");
            }
        }

        static void Dump(EA.Repository repository)
        {
            foreach (EA.Package model in repository.Models) DumpPackage(repository, model, "");
        }

        static void DumpPackage(EA.Repository repository, EA.Package package, string indent)
        {
            Console.WriteLine(indent + "package " + package.Name);
            foreach (EA.Element e in package.Elements)
                Console.WriteLine(indent + "  element " + e.Type + (e.Stereotype != "" ? " «" + e.Stereotype + "»" : "") + " " + e.Name);
            foreach (EA.Diagram d in package.Diagrams)
            {
                Console.WriteLine(indent + "  diagram " + d.Type + " " + d.Name);
                foreach (EA.DiagramObject o in d.DiagramObjects)
                    Console.WriteLine(indent + "    object " + repository.GetElementByID(o.ElementID).Name + " l=" + o.left + " t=" + o.top + " r=" + o.right + " b=" + o.bottom);
                foreach (EA.DiagramLink l in d.DiagramLinks)
                {
                    EA.Connector c = repository.GetConnectorByID(l.ConnectorID);
                    Console.WriteLine(indent + "    link " + c.Type + " " + repository.GetElementByID(c.ClientID).Name + " -> " + repository.GetElementByID(c.SupplierID).Name + (l.IsHidden ? " (hidden)" : ""));
                }
            }
            foreach (EA.Package child in package.Packages) DumpPackage(repository, child, indent + "  ");
        }
    }
}
