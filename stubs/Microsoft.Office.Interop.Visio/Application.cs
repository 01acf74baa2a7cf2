// Stand-in for Visio's automation library (Microsoft.Office.Interop.Visio): the application,
// its open documents and its add-ons. Nothing is shown or rendered.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Visio
{
    public class Application
    {
        internal readonly List<Document> Open = new List<Document>();

        public Application()
        {
            Documents = new Documents(this);
            Addons = new Addons();
        }

        public string Version => "16.0";
        public Documents Documents { get; }
        /// <summary>Nothing is shown; the setting is kept.</summary>
        public bool Visible { get; set; }
        public Addons Addons { get; }

        /// <summary>The document opened last and not yet closed, or null.</summary>
        public Document ActiveDocument => Open.Count > 0 ? Open[Open.Count - 1] : null;

        public void Quit() => Open.Clear();
    }

    /// <summary>Visio started without a window; here the same as <see cref="Application"/>.</summary>
    public class InvisibleApp : Application
    {
    }

    public class Documents
    {
        private readonly Application app;
        internal Documents(Application app) { this.app = app; }

        /// <summary>Reads a .vsdx drawing (an Open Packaging zip of XML parts).</summary>
        public Document Open(string FileName) => OpenEx(FileName, 0);

        public Document OpenEx(string FileName, short Flags)
        {
            var doc = new Document(app, FileName);
            app.Open.Add(doc);
            return doc;
        }
    }

    /// <summary>No add-on is installed: asking for one fails as Visio does for an unknown name.</summary>
    public class Addons
    {
        internal Addons() { }

        public Addon this[object index] =>
            throw new COMException("Invalid parameter: no add-on named " + index + " is installed.", unchecked((int)0x86DB0BB8));
    }

    public class Addon
    {
        internal Addon() { }
        public void Run(string ArgString) { }
    }
}
