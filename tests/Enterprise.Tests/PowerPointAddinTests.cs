/*
 * End-to-end tests drive the PowerPoint add-in through its ribbon, its project browser and its
 * dialogs, then read the saved deck back with the Open XML SDK. Each test instance builds a fresh
 * model and copies the deck under unique temporary names, then starts the host. Dispose stops the
 * host and deletes both files. Dialogs are answered by functions that Ui.Run hands each form as it
 * appears, and Insert pairs a browser right-click with such an answer. Read reopens the deck from
 * disk, so a test sees only what has been saved. Session.Repository is static and shared, so the
 * tests rely on running one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using EAWIPpt;
using EAWordImporter;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools.Ribbon;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Enterprise.Tests
{
    /// <summary>
    /// The PowerPoint add-in as OfficeHost starts it, on a copy of tests/data/ppt-deck.pptx and a model with
    /// package Requirements: Alpha (attribute size, operation run(speed: int), tags Owner and Reviewer, a
    /// connector "uses" to Beta) and diagram Overview showing both. Connecting starts behind the licence check,
    /// at ToOpenConnection and projectbrowsercreation.
    /// </summary>
    public class PowerPointAddinTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own model and deck,
        /// and Dispose removes both.
        /// </summary>
        readonly string model = Path.Combine(Path.GetTempPath(), "ppt-" + Guid.NewGuid() + ".qea");
        readonly string deck = Path.Combine(Path.GetTempPath(), "ppt-" + Guid.NewGuid() + ".pptx");
        readonly OfficeHost.Host host;
        readonly PptRibbon ribbon;
        readonly Presentation presentation;
        /// <summary>
        /// GUIDs of the objects the constructor creates; the tests compare links and log lines
        /// against them.
        /// </summary>
        readonly string package, alpha, beta, size, run, diagram;

        public PowerPointAddinTests()
        {
            EA.Repository repository = EAHost.Program.Open(model, "Requirements");
            // The package is taken as the tree's selected one; the tests later find it in the
            // browser under the name Requirements.
            EA.Package pkg = repository.GetPackageByID(repository.TreeSelectedPackageID);
            EA.Element a = pkg.Elements.AddNew("Alpha", "Class");
            a.Notes = "first";
            a.Update();
            EA.Element b = pkg.Elements.AddNew("Beta", "Class");
            b.Update();
            EA.Attribute attribute = a.Attributes.AddNew("size", "int");
            attribute.Update();
            EA.Method method = a.Methods.AddNew("run", "void");
            method.Update();
            method.Parameters.AddNew("speed", "int").Update();
            // The connector is added through Alpha's collection, and its supplier is Beta, which
            // gives the Source Alpha, Target Beta pair that the relation tables expect.
            EA.Connector uses = a.Connectors.AddNew("uses", "Association");
            uses.SupplierID = b.ElementID;
            uses.Update();
            // Only Owner is registered as a property type; Reviewer exists just as a tag value on
            // Alpha, which the custom tag dialog names later.
            repository.PropertyTypes.AddNew("Owner", "").Update();
            a.TaggedValues.AddNew("Owner", "Bob").Update();
            a.TaggedValues.AddNew("Reviewer", "Ann").Update();
            EA.Diagram d = pkg.Diagrams.AddNew("Overview", "Logical");
            d.Update();
            // Both elements go on Overview in this order, which the diagram objects text expects
            // as "Alpha,Beta".
            foreach (EA.Element e in new[] { a, b })
            {
                EA.DiagramObject o = d.DiagramObjects.AddNew("", "");
                o.ElementID = e.ElementID;
                o.Update();
            }
            repository.SaveDiagram(d.DiagramID);
            (package, alpha, beta, size, run, diagram) = (pkg.PackageGUID, a.ElementGUID, b.ElementGUID, attribute.AttributeGUID, method.MethodGUID, d.DiagramGUID);
            repository.CloseFile();

            File.Copy(Ui.Data("ppt-deck.pptx"), deck);
            host = OfficeHost.Host.Start("EAWIPpt");
            host.Open(deck);
            // Single throws unless the host loaded exactly one PptRibbon.
            ribbon = host.Ribbons.OfType<PptRibbon>().Single();
            // Kept so tests can check Saved and can add shapes through PowerPoint's own object
            // model.
            presentation = ((Microsoft.Office.Interop.PowerPoint.Application)host.Application).ActivePresentation;
        }

        public void Dispose()
        {
            // The host is stopped before the files are deleted, since the deck is open in it.
            host.Stop();
            File.Delete(model);
            File.Delete(deck);
        }

        /// <summary>
        /// Searches every tab and group depth first, including controls nested in boxes; First
        /// throws if no control has the name.
        /// </summary>
        RibbonControl Control(string name) => All(ribbon.Tabs.SelectMany(t => t.Groups).SelectMany(g => g.Items)).First(c => c.Name == name);
        static IEnumerable<RibbonControl> All(IEnumerable<RibbonControl> items) =>
            items.SelectMany(c => new[] { c }.Concat(c is RibbonBox b ? All(b.Items) : Enumerable.Empty<RibbonControl>()));
        /// <summary>
        /// dynamic resolves PerformClick on the runtime type of whatever control the name finds.
        /// </summary>
        void Click(string name) => ((dynamic)Control(name)).PerformClick();

        /// <summary>Every text the forms opened by the action show; each form is closed after reading.</summary>
        static string Texts(Action action)
        {
            string texts = "";
            // Text of every form shown during the action is appended in the order the forms
            // appear. AlertMessages forms are read but left open, and every other form is closed;
            // each answer returns true, so no form is handed over twice.
            Ui.Run(action, f => { texts += Ui.Texts(f); return f is AlertMessages || Ui.Close(f); });
            return texts;
        }

        void Connect()
        {
            // Opens the model, then builds the project browser whose tree Insert searches.
            ribbon.ToOpenConnection(model);
            ribbon.projectbrowsercreation();
        }

        /// <summary>
        /// The combo boxes hold localised captions, so Dialog selects items by the text of a
        /// resource key.
        /// </summary>
        static string Lang(string key) => LanguageUtilities.GetStringValue(key);
        static ComboBox Combo(Form f, string name) => Ui.Find<ComboBox>(f, c => c.Name == name);
        /// <summary>
        /// Returns the first CheckedListBox that Find reaches depth first in the form, which these
        /// tests use as the columns list.
        /// </summary>
        static CheckedListBox Columns(Form f) => Ui.Find<CheckedListBox>(f);

        /// <summary>Answers "Select Type": the content and the style, then more choices, then OK; a new tag is named Reviewer.</summary>
        static Func<Form, bool> Dialog(string content, string style, Action<Form> more = null) => f =>
        {
            // NewTaggedValue appears when btnAddCustomTag is clicked; typing Reviewer there yields
            // the column tag_Reviewer that the table test expects.
            if (f is NewTaggedValue)
            {
                Ui.Find<TextBox>(f).Text = "Reviewer";
                return Ui.Find<Button>(f, b => b.Text == "&OK").PerformClickAndTrue();
            }
            // Forms other than the choice dialog count as answered: an AlertMessages form is left
            // as shown and any other form is closed.
            if (!(f is ContextMenuForm)) return f is AlertMessages || Ui.Close(f);
            Combo(f, "ContentFormatComboBox").SelectedItem = Lang(content);
            Combo(f, "StyleFormatComboBox").SelectedItem = Lang(style);
            // more runs after content and style are chosen, so it sees the columns and formats
            // offered for that choice.
            more?.Invoke(f);
            return Ui.Find<Button>(f, b => b.Name == "btnOk").PerformClickAndTrue();
        };

        /// <summary>Leaves only the named columns of the dialog checked.</summary>
        static void Check(Form f, params string[] names)
        {
            CheckedListBox list = Columns(f);
            // Example: names Name and Notes on a list Name, Notes, Alias leave the first two
            // checked and clear Alias. Names not in the list are ignored, and matching is on the
            // item's ToString, case-sensitive.
            for (int i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, names.Contains(list.Items[i].ToString()));
        }

        /// <summary>Right-clicks the node of the project browser with that text and answers the dialog.</summary>
        void Insert(string node, Func<Form, bool> answer)
        {
            TreeView tree = Ui.Find<TreeView>(ribbon.myUserControl1);
            // Nodes are searched with each parent before its children, so a text used twice
            // resolves to the first node in that order.
            TreeNode found = Ui.Nodes(tree.Nodes).First(n => n.Text == node);
            // InsertIntoSlide runs inside Ui.Run so the dialogs it opens are answered while it
            // blocks.
            Ui.Run(() => ribbon.myUserControl1.InsertIntoSlide(found), answer);
        }

        class Shown
        {
            public string Kind, Name, Link;
            public uint Id;
            public List<string> Lines = new List<string>();
            /// <summary>
            /// The second star-separated field: for "{project}*TE*{alpha}*False*False*Name" it is
            /// "TE". It is null when Link is null, and a link with no star makes it throw.
            /// </summary>
            public string Type => Link?.Split('*')[1];
        }

        /// <summary>The shapes of the saved deck's first slide: text lines, table rows ("a|b") or the picture's content type.</summary>
        List<Shown> Read()
        {
            // Opened read-only from disk, so it shows the deck as last saved, not PowerPoint's
            // unsaved state.
            using (var doc = PresentationDocument.Open(deck, false))
            {
                PresentationPart part = doc.PresentationPart;
                // Only the first slide in the presentation's slide order is read.
                var slide = (SlidePart)part.GetPartById(part.Presentation.SlideIdList.Elements<P.SlideId>().First().RelationshipId);
                // Maps a click hyperlink to its relationship target with percent-escapes undone;
                // null gives null.
                string Link(A.HyperlinkOnClick h) => h == null ? null : Uri.UnescapeDataString(slide.HyperlinkRelationships.First(r => r.Id == h.Id).Uri.OriginalString);
                var shown = new List<Shown>();
                // A child whose first element is NonVisualShapeProperties is a plain shape;
                // pictures and graphic frames are taken too, and anything else is skipped.
                foreach (var e in slide.Slide.CommonSlideData.ShapeTree.ChildElements.Where(e => e.FirstChild is P.NonVisualShapeProperties || e is P.Picture || e is P.GraphicFrame))
                {
                    var props = e.FirstChild.GetFirstChild<P.NonVisualDrawingProperties>();
                    // The shape-level click link; for text shapes it is replaced below.
                    var s = new Shown { Name = props.Name, Id = props.Id, Link = Link(props.GetFirstChild<A.HyperlinkOnClick>()) };
                    if (e is P.Shape)
                    {
                        s.Kind = "text";
                        // For text the first run's link wins, and a shape without one ends with a
                        // null link even if the shape itself had a link.
                        s.Link = Link(e.Descendants<A.RunProperties>().FirstOrDefault()?.GetFirstChild<A.HyperlinkOnClick>());
                        // Each paragraph's runs are joined and empty paragraphs are dropped, so a
                        // text of two names gives two lines.
                        s.Lines = e.Descendants<A.Paragraph>().Select(p => string.Concat(p.Descendants<A.Text>().Select(t => t.Text))).Where(t => t != "").ToList();
                    }
                    else if (e is P.Picture)
                    {
                        s.Kind = "picture";
                        // The first blip's embedded part gives the content type, for example
                        // image/png.
                        s.Lines.Add(slide.GetPartById(e.Descendants<A.Blip>().First().Embed).ContentType);
                    }
                    else
                    {
                        // Every graphic frame counts as a table; a frame without table rows gives
                        // no lines.
                        s.Kind = "table";
                        // Each row becomes its cells' text joined with "|": a header Name, Notes
                        // and a row Alpha, first give "Name|Notes" and "Alpha|first".
                        s.Lines = e.Descendants<A.TableRow>().Select(r => string.Join("|", r.Elements<A.TableCell>().Select(c => c.InnerText))).ToList();
                    }
                    shown.Add(s);
                }
                return shown;
            }
        }

        [Fact]
        public void OpenShowsLocalServerCloudAndEachOpenAndTheBrowserStopAtTheRefusedLicence()
        {
            Click("OpenRepositoryBtn");

            RibbonGroup open = ribbon.Tabs[0].Groups.First(g => g.Name == "OpenRepository");
            Assert.True(open.Visible);
            Assert.All(open.Items, c => Assert.True(c.Enabled));
            foreach (string button in new[] { "btnCHooseModelPath", "btnCOnnectToServe", "CloudConnection", "btnProjectBrowser" })
                Assert.Contains(Lang("NOTIFY_INVALID_LICENSE"), Texts(() => Click(button)));
            Assert.Null(Session.Repository);
            Assert.Null(ribbon.myCustomTaskPane);
        }

        [Fact]
        public void ConnectingOpensTheModelEnablesTheRibbonAndShowsTheProjectBrowser()
        {
            // A path below the model file cannot exist, so this connection attempt leaves no
            // repository and the ribbon stays disabled.
            ribbon.ToOpenConnection(Path.Combine(model, "missing.qea"));
            Assert.Null(Session.Repository);
            Assert.False(Control("btnRefresh").Enabled);

            Connect();

            Assert.Equal(model, ((RibbonEditBox)Control("ModelNameTextBox")).Text);
            Assert.True(Control("btnRefresh").Enabled);
            Assert.Equal("Project Browser", ribbon.myCustomTaskPane.Title);
            Assert.True(ribbon.myCustomTaskPane.Visible);
            TreeNode requirements = Ui.Nodes(Ui.Find<TreeView>(ribbon.myUserControl1).Nodes).First(n => n.Text == "Requirements");
            // The diagram node comes before the elements; under Alpha come the attribute, the
            // method shown with "()" and the connector.
            Assert.Equal(new[] { "Overview", "Alpha", "Beta" }, requirements.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "size", "run()", "uses" }, requirements.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void TextOfAPackagesElementsGoesOnTheSlideLinkedToThePackage()
        {
            Connect();

            Insert("Requirements", Dialog("SELECT_ELEMENT_FROM_EA_REPOSITORY", "SELECT_TEXT_FROM_EA_REPOSITORY"));

            // Only the inserted text carries a link, so Single also checks that exactly one linked
            // shape was added.
            Shown text = Read().Single(s => s.Link != null);
            Assert.Equal(new[] { "Alpha", "Beta" }, text.Lines);
            // Links to text are E, the package GUID, the kind, the content and then two flags.
            Assert.Equal("E*" + package + "*package*element*False*False", text.Link);
        }

        [Fact]
        public void DiagramGoesOnTheSlideAsAPictureLinkedToTheDiagram()
        {
            Connect();

            Insert("Overview", Dialog("SELECT_DIAGRAM_FROM_EA_REPOSITORY", "SELECT_IMAGE_FROM_EA_REPOSITORY",
                f => Combo(f, "ImageFormatCombobox").SelectedItem = ".png"));

            Shown picture = Read().Single(s => s.Kind == "picture");
            Assert.Equal("DIAGRAM", picture.Name);
            Assert.Equal("D*" + diagram + "*.png", picture.Link);
            Assert.Equal(new[] { "image/png" }, picture.Lines);
        }

        [Fact]
        public void PropertyTableOfAnElementHasTheChosenColumnsAndACustomTag()
        {
            Connect();

            Insert("Alpha", Dialog("SELECT_ELEMENT_FROM_EA_REPOSITORY", "SELECT_TABLE_FROM_EA_REPOSITORY", f =>
            {
                Check(f, "Name", "Notes");
                // Adding a custom tag opens NewTaggedValue, which Dialog answers with Reviewer.
                // The header shows the bare tag name while the link records tag_Reviewer.
                Ui.Find<Button>(f, b => b.Name == "btnAddCustomTag").PerformClick();
            }));

            Shown table = Read().Single(s => s.Kind == "table");
            Assert.Equal(new[] { "Name|Notes|Reviewer", "Alpha|first|Ann" }, table.Lines);
            // Table links start with the project GUID, then the type TE, the element GUID, two
            // flags and the chosen columns in order.
            Assert.Equal(Session.Repository.ProjectGUID + "*TE*" + alpha + "*False*False*Name,Notes,tag_Reviewer", table.Link);
        }

        [Fact]
        public void RefreshFollowsARenameAndATagInTextTableAndEveryPicture()
        {
            Connect();
            Insert("Requirements", Dialog("SELECT_ELEMENT_FROM_EA_REPOSITORY", "SELECT_TEXT_FROM_EA_REPOSITORY"));
            Insert("Alpha", Dialog("SELECT_ELEMENT_FROM_EA_REPOSITORY", "SELECT_TABLE_FROM_EA_REPOSITORY", f => Check(f, "Name", "tag_Owner")));
            var png = Dialog("SELECT_DIAGRAM_FROM_EA_REPOSITORY", "SELECT_IMAGE_FROM_EA_REPOSITORY", f => Combo(f, "ImageFormatCombobox").SelectedItem = ".png");
            Insert("Overview", png);
            // The same diagram twice, so the refresh is checked on every picture and not just the
            // first.
            Insert("Overview", png);
            // Picture shape ids from before the refresh; each refreshed picture must be a new
            // shape.
            uint[] pictures = Read().Where(s => s.Kind == "picture").Select(s => s.Id).ToArray();
            EA.Element element = Session.Repository.GetElementByGuid(alpha);
            element.Name = "Alpha2";
            element.Update();
            EA.TaggedValue owner = element.TaggedValues.GetByName("Owner");
            owner.Value = "Carl";
            owner.Update();

            // Texts also closes whatever the refresh shows.
            Texts(() => Click("btnRefresh"));

            List<Shown> shown = Read();
            Assert.Equal(new[] { "Alpha2", "Beta" }, shown.Single(s => s.Kind == "text" && s.Link != null).Lines);
            Assert.Equal(new[] { "Name|Owner", "Alpha2|Carl" }, shown.Single(s => s.Kind == "table").Lines);
            Shown[] refreshed = shown.Where(s => s.Kind == "picture").ToArray();
            Assert.Equal(2, refreshed.Length);
            Assert.All(refreshed, p => Assert.Equal("D*" + diagram + "*.png", p.Link));
            // No old id survives: each picture was replaced rather than edited in place, and its
            // link was kept.
            Assert.Empty(refreshed.Select(p => p.Id).Intersect(pictures));
            // Saved being true means the refresh saved the deck, which is also why Read sees the
            // changes.
            Assert.Equal(Microsoft.Office.Core.MsoTriState.msoTrue, presentation.Saved);
            // No exported image of the diagram is left behind in PPTDiagPath.
            Assert.False(File.Exists(Path.Combine(EAWordImporter.Globals.PPTDiagPath, diagram + ".png")));
        }

        [Fact]
        public void AboutShowsTheRefusedLicence()
        {
            Assert.Contains("Invalid License", Texts(() => Click("btnAbout")));
        }

        [Fact]
        public void HelpOpensTheUserGuidesTopicsOfTheRibbonAndTheDialog()
        {
            // Ribbon help opens the guide's PPTPLugin topic; Opened returns what the desktop
            // opener was handed.
            Assert.Equal(Ui.GuideTopic("PPTPLugin"), Ui.Opened(() => Click("btnHelp")));

            Connect();
            string opened = Ui.Opened(() => Insert("Alpha", f =>
            {
                // Presses the "?" of the choice dialog; every form is then closed, so nothing is
                // inserted.
                if (f is ContextMenuForm) Ui.HelpButton(f);
                return Ui.Close(f);
            }));
            Assert.Equal(Ui.GuideTopic("PPTBrowser"), opened);
        }

        [Fact]
        public void LogSwitchWritesWhatGoesOnTheSlideAndIsRefreshedIntoThePowerPointLog()
        {
            Click("chkLogFile");
            Assert.True(Session.LogFile);
            Connect();
            Insert("Requirements", Dialog("SELECT_ELEMENT_FROM_EA_REPOSITORY", "SELECT_TEXT_FROM_EA_REPOSITORY"));
            // The log path is built with forward slashes, as the guide page is.
            string log = File.ReadAllText(EAWordImporter.Globals.PPTLogDirPath.Replace('\\', '/') + "PowerPointImportLog.log");
            Assert.Contains("Requirements (" + package + ") --> NAME put on the slide", log);
            // Inserting text logs both what was put on the slide and a refresh line with its link.
            Assert.Contains("Text refreshed --> E*" + package + "*package*element", log);
            // A second click turns the switch off again.
            Click("chkLogFile");
            Assert.False(Session.LogFile);
        }

        [Fact]
        public void ClosingThePresentationHidesTheProjectBrowser()
        {
            Connect();

            presentation.Close();

            Assert.False(ribbon.myCustomTaskPane.Visible);
        }

        [Fact]
        public void TableLinksOfEachTypeAreRebuiltFromTheirColumns()
        {
            Connect();
            string project = Session.Repository.ProjectGUID;
            var links = new[]
            {
                "T*" + package + "*False*False*Name", "TE*" + alpha + "*False*False*Name,Notes", "PR*" + package + "*False*False*Name,Source,Target",
                "ER*" + alpha + "*False*False*Name", "DR*" + diagram + "*False*False", "DRT*" + diagram + "*False*False*Name",
                "EAT*" + alpha + "*False*False*Name,Type", "AT*" + size + "*False*False*Name", "EMT*" + alpha + "*False*False*Name",
                "MT*" + run + "*False*False*Name,tag_Owner"
            };
            // First a table with a web link and one whose diagram is gone: the refresh passes them by.
            string gone = Guid.NewGuid().ToString("B");
            // Tables are added through PowerPoint and saved, so the refresh has only their links
            // to go on.
            Slide slide = presentation.Application.ActiveWindow.View.Slide;
            // Each link gets the project GUID as its first field, for example
            // "{project}*AT*{size}*False*False*Name".
            foreach (string link in new[] { "https://example.com/", project + "*DR*" + gone + "*False*False" }.Concat(links.Select(l => project + "*" + l)))
                slide.Shapes.AddTable(1, 1).ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address = link;
            presentation.Save();

            ribbon.ToRefreshTable();

            // The web table and the table for the missing diagram are filtered out before Type is
            // read. ToDictionary also needs each type to appear once.
            Dictionary<string, List<string>> tables = Read().Where(s => s.Kind == "table" && s.Link.Contains(project) && !s.Link.Contains(gone)).ToDictionary(s => s.Type, s => s.Lines);
            Assert.Equal(new[] { "Name", "Alpha", "Beta" }, tables["T"]);
            Assert.Equal(new[] { "Name|Notes", "Alpha|first" }, tables["TE"]);
            Assert.Equal(new[] { "Name|Source|Target", "uses|Alpha|Beta" }, tables["PR"]);
            Assert.Equal(new[] { "Name", "uses" }, tables["ER"]);
            // The DR link names no columns, yet the rebuilt table has Source and Target.
            Assert.Equal(new[] { "Source|Target", "Alpha|Beta" }, tables["DR"]);
            Assert.Equal(new[] { "Name", "Alpha", "Beta" }, tables["DRT"]);
            Assert.Equal(new[] { "Name|Type", "size|int" }, tables["EAT"]);
            Assert.Equal(new[] { "Name", "size" }, tables["AT"]);
            Assert.Equal(new[] { "Name", "run" }, tables["EMT"]);
            // The Owner tag is on Alpha, not on run, so its cell is empty.
            Assert.Equal(new[] { "Name|Owner", "run|" }, tables["MT"]);
        }

        [Fact]
        public void TextLinksOfEachKindAndColumnAreRebuilt()
        {
            Connect();
            var links = new[]
            {
                package + "*package*package", package + "*package*relationships", diagram + "*diagram*diagram", diagram + "*diagram*diagram objects",
                diagram + "*diagram*diagram links", alpha + "*elements*element", alpha + "*elements*relationships", alpha + "*elements*attribute",
                alpha + "*elements*method", size + "*attribute*", run + "*method*"
            };
            Slide slide = presentation.Application.ActiveWindow.View.Slide;
            // A web link, eleven links of the form E*{guid}*{kind}*{content}*False*False, and
            // "E*{beta}" with nothing after the GUID.
            foreach (string link in new[] { "https://example.com/" }.Concat(links.Select(l => "E*" + l + "*False*False")).Concat(new[] { "E*" + beta }))
            {
                TextRange text = slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 100, 50).TextFrame.TextRange;
                text.Text = "old";
                text.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address = link;
            }
            presentation.Save();

            ribbon.ToRefreshText();

            // The order follows the shape tree, and multi-paragraph text is joined with commas, so
            // the diagram objects box reads "Alpha,Beta". Methods show parameter types, as in
            // "run(int)", and the web box keeps "old".
            Assert.Equal(new[] { "old", "Requirements", "uses", "Overview", "Alpha,Beta", "uses", "Alpha", "uses", "size", "run(int)", "size", "run(int)", "Beta" },
                Read().Where(s => s.Link != null).Select(s => string.Join(",", s.Lines)));
            // The short link is kept as written while its text becomes Beta.
            Assert.Equal("E*" + beta, Read().Last().Link);
            Assert.Equal("https://example.com/", Read().First(s => s.Link != null).Link);
        }

        [Fact]
        public void ColumnsMoveInTheOrderShownAndRelationsOfferNoTags()
        {
            Connect();
            string[] relationColumns = null;
            // This answer reads the offered columns and closes the dialog without OK, so nothing
            // is inserted.
            Insert("Requirements", f =>
            {
                if (!(f is ContextMenuForm)) return Ui.Close(f);
                Combo(f, "ContentFormatComboBox").SelectedItem = Lang("SELECT_RELATION_FROM_EA_REPOSITORY");
                Combo(f, "StyleFormatComboBox").SelectedItem = Lang("SELECT_TABLE_FROM_EA_REPOSITORY");
                relationColumns = Columns(f).Items.Cast<object>().Select(i => i.ToString()).ToArray();
                return Ui.Close(f);
            });
            Assert.Contains("Source", relationColumns);
            Assert.DoesNotContain(relationColumns, c => c.StartsWith("tag_"));

            Insert("Alpha", Dialog("SELECT_ELEMENT_FROM_EA_REPOSITORY", "SELECT_TABLE_FROM_EA_REPOSITORY", f =>
            {
                Check(f, "Name", "Notes");
                Columns(f).SelectedItem = "Notes";
                // Selecting Notes and pressing btnUp moves it above Name. The table follows the
                // list's order, not the order of the names given to Check.
                Ui.Find<Button>(f, b => b.Name == "btnUp").PerformClick();
            }));

            Assert.Equal(new[] { "Notes|Name", "first|Alpha" }, Read().Single(s => s.Kind == "table").Lines);
        }
    }
}
