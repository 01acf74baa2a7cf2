// Stand-in for PowerPoint's automation library (Microsoft.Office.Interop.PowerPoint): the
// application with its open presentations, the window's current slide and the close events.
// A presentation is a .pptx held in memory through DocumentFormat.OpenXml; Save writes it back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using A = DocumentFormat.OpenXml.Drawing;

namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationCloseFinalEventHandler(Presentation Pres);

    public enum PpMouseActivation
    {
        ppMouseClick = 1
    }

    public class Application
    {
        public Application()
        {
            Presentations = new Presentations(this);
        }

        public Presentations Presentations { get; }

        /// <summary>The presentation opened last; throws as PowerPoint does when none is open.</summary>
        public Presentation ActivePresentation =>
            Presentations.Count > 0 ? Presentations.Last()
            : throw new COMException("Application (unknown member) : Invalid request.  There is no active presentation.");

        /// <summary>The window of the active presentation.</summary>
        public DocumentWindow ActiveWindow => ActivePresentation.Window;

        public event EApplication_PresentationCloseEventHandler PresentationClose;
        public event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;

        internal void Closing(Presentation p) => PresentationClose?.Invoke(p);
        internal void Closed(Presentation p) => PresentationCloseFinal?.Invoke(p);
    }

    public class Presentations : IEnumerable<Presentation>
    {
        private readonly Application application;
        internal readonly List<Presentation> Open_ = new List<Presentation>();

        internal Presentations(Application application) { this.application = application; }

        public int Count => Open_.Count;

        /// <summary>Opens a .pptx file; it stays in memory until saved.</summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse,
            MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            var p = new Presentation(application, System.IO.Path.GetFullPath(FileName));
            Open_.Add(p);
            return p;
        }

        public IEnumerator<Presentation> GetEnumerator() => Open_.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Presentation
    {
        private readonly MemoryStream stream = new MemoryStream();
        internal readonly PresentationDocument Document;

        internal Presentation(Application application, string fullName)
        {
            Application = application;
            FullName = fullName;
            byte[] bytes = File.ReadAllBytes(fullName);
            stream.Write(bytes, 0, bytes.Length);
            Document = PresentationDocument.Open(stream, true);
            Window = new DocumentWindow(this);
            Saved = MsoTriState.msoTrue;
        }

        public Application Application { get; }
        public string FullName { get; }
        public string Name => System.IO.Path.GetFileName(FullName);
        /// <summary>The folder of the file ("" for a presentation never saved).</summary>
        public string Path => System.IO.Path.GetDirectoryName(FullName);
        /// <summary>msoFalse once anything changed since the last open or save.</summary>
        public MsoTriState Saved { get; set; }
        public Slides Slides => new Slides(this);
        internal DocumentWindow Window { get; }

        /// <summary>Writes the file; links and images that no shape uses any more are dropped, as PowerPoint does.</summary>
        public void Save()
        {
            foreach (SlidePart part in Document.PresentationPart.SlideParts)
            {
                var used = new HashSet<string>(part.Slide.Descendants<A.HyperlinkOnClick>().Select(h => h.Id?.Value)
                    .Concat(part.Slide.Descendants<A.Blip>().Select(b => b.Embed?.Value)));
                foreach (var link in part.HyperlinkRelationships.Where(r => !used.Contains(r.Id)).ToList())
                    part.DeleteReferenceRelationship(link);
                foreach (var image in part.ImageParts.Where(i => !used.Contains(part.GetIdOfPart(i))).ToList())
                    part.DeletePart(image);
            }
            Document.Save();
            using (var copy = Document.Clone(FullName)) { }
            Saved = MsoTriState.msoTrue;
        }

        /// <summary>Closes without saving; raises the application's close events.</summary>
        public void Close()
        {
            Application.Closing(this);
            Application.Presentations.Open_.Remove(this);
            Document.Dispose();
            Application.Closed(this);
        }

        internal void Changed() => Saved = MsoTriState.msoFalse;
    }

    public class DocumentWindow
    {
        internal DocumentWindow(Presentation presentation) { View = new View(presentation); }
        public View View { get; }
    }

    public class View
    {
        private readonly Presentation presentation;
        private int index = 1;

        internal View(Presentation presentation) { this.presentation = presentation; }

        /// <summary>The slide in view: the first one until another is put in view.</summary>
        public Slide Slide
        {
            get => index <= presentation.Slides.Count ? presentation.Slides[index] : null;
            set => index = value.SlideIndex;
        }
    }
}
