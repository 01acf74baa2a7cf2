/*
 * Runs the Word import add-in on generated .docx files and checks the packages, elements,
 * connectors and terms it builds under the tree-selected package. Document writes the Word file
 * from short paragraph and table specifications. Profile writes a user Word profile, and Import
 * clicks the menu item and answers the file chooser, the profile chooser and the progress form.
 * Each instance uses one id for its repository, document and profile names, and every file it
 * makes goes into written for Dispose to delete. Session is static, so Dispose clears its
 * repository and Profile sets the import kind before listing profiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using EAWordImporter;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>001's "Import Word Document": a .docx and a Word profile into the selected package.</summary>
    public class WordImportTests : IDisposable
    {
        /// <summary>
        /// The 32-digit id without dashes names this test's repository, document and profile,
        /// keeping them apart from other runs.
        /// </summary>
        readonly string id = Guid.NewGuid().ToString("N");
        readonly string file, document;
        readonly EA.Repository repository;
        /// <summary>
        /// Every file the test creates, removed in Dispose; Profile adds its profile file here too.
        /// </summary>
        readonly List<string> written = new List<string>();
        readonly Addin addin = new Addin();

        public WordImportTests()
        {
            file = Path.Combine(Path.GetTempPath(), "wordimport-" + id + ".qea");
            document = Path.Combine(Path.GetTempPath(), "wordimport-" + id + ".docx");
            written.Add(file);
            written.Add(document);
            repository = EAHost.Program.Open(file, "Specification");
        }

        public void Dispose()
        {
            // Session is static and outlives this instance; clearing it keeps the next test from
            // finding this closed repository.
            Session.Repository = null;
            repository.CloseFile();
            // A path that was never written, such as an unused document, does not throw, since
            // File.Delete allows missing files.
            foreach (string f in written) File.Delete(f);
        }

        /// <summary>A Word profile of the user: styles to element types and parents, and the properties of the tables (Name: value):
        /// name and property, a third entry for a tagged value, or type and stereotype of the connectors a value's ","-split names link to.</summary>
        string Profile(string[][] styles, params string[][] properties)
        {
            // Listing the Word kind's profiles makes the user's profile folder before
            // CreateProfile writes into it.
            Session.currentImport = Globals.ImportType.itWord;
            CommonUtilities.GetProfilesList();
            string name = "wordimport-" + id;
            // The profile's file path is recorded so that Dispose removes it.
            written.Add(Globals.UWProfileDirPath + name + Globals.ProfileFileExtension);
            var profile = new EAWIProfile { name = name, description = "Word import test", type = "2", version = "1", appVersion = "1", profileType = "Word" };
            // The ":" delimiter matches the "Name:" cells that Document writes into its tables.
            var doc = new EAWIProfile.Document { sampleDocumentPath = document, hasConnectors = "False", hasElementProperties = "True", hasElementDefinitionsTable = "False", elementPropertiesContainedIn = "2", propertyDelimiter = ":", elementPropertiesTableType = "2", elementDefinitionsTableType = "-1" };
            // s[0] is both the Word style and the profile's style name, s[1] the element type and
            // s[2] the parent style ("" for none). A four-entry property maps to connectors:
            // {"Feeds","Connector","Dependency","flow"} links the ","-split names by Name with
            // type Dependency and stereotype flow. Otherwise p[1] is the element property, and a
            // third entry of any value, as in {"Owner","Owner","tag"}, makes it a tagged value.
            string xml = profile.Create(doc,
                styles.Select(s => new EAWIProfile.Document.Style { name = s[0], elementType = s[1], parent = s[2], styleName = s[0] }).ToList(),
                properties.Select(p => p.Length == 4
                    ? new EAWIProfile.Document.Property { name = p[0], elementProperty = "Connector", isPropertyFromOthers = true, connectorDirection = "Source to Desti", connectorType = p[2], TargetColumnType = "Name", connectorStereotype = p[3], connectorIndex = "", connectorTagValue = "", connectorDelimiter = "," }
                    : new EAWIProfile.Document.Property { name = p[0], elementProperty = p[1], isTaggedValue = p.Length > 2, connectorDirection = "", connectorType = "", TargetColumnType = "", connectorStereotype = "", connectorIndex = "", connectorTagValue = "", connectorDelimiter = "" }).ToList(),
                new List<EAWIProfile.Document.TableProperty>());
            // CreateProfile must report success, or the test stops here.
            Assert.True(CommonUtilities.CreateProfile(name, xml));
            return name;
        }

        /// <summary>Writes the document: a string is a paragraph "Style|text" (no style: plain text), a string[] a table of "Name:|value" rows.</summary>
        void Document(params object[] blocks)
        {
            // Create replaces a document already at the path, as happens when a test writes a
            // second document, and disposing at the end of the block saves it.
            using (var doc = WordprocessingDocument.Create(document, WordprocessingDocumentType.Document))
            {
                var body = new Body();
                // A string[] becomes a table with one row per entry and one cell per "|"-part:
                // "Priority:|High" gives the cells "Priority:" and "High".
                foreach (object block in blocks)
                {
                    if (block is string s)
                    {
                        // Only the last part is the text, and a first part, when present, is the
                        // style id: "Heading2|Close account" is styled, while "Users open an
                        // account online." is not.
                        string[] p = s.Split('|');
                        var para = new Paragraph(new Run(new Text(p.Last())));
                        if (p.Length > 1) para.PrependChild(new ParagraphProperties(new ParagraphStyleId { Val = p[0] }));
                        body.Append(para);
                    }
                    else
                        body.Append(new Table(((string[])block).Select(r => new TableRow(r.Split('|').Select(c => new TableCell(new Paragraph(new Run(new Text(c))))))).ToArray()));
                }
                // The body goes into a new main document part; no styles part is added, so the
                // paragraphs carry their style ids alone.
                doc.AddMainDocumentPart().Document = new DocumentFormat.OpenXml.Wordprocessing.Document(body);
            }
        }

        /// <summary>Clicks the menu item and answers as the user: the document, the profile, then the progress form's Close once the import ended.</summary>
        (string summary, string log) Import(string profile, string path)
        {
            string summary = null, log = null;
            Ui.Run(() => addin.EA_MenuClick(repository, "TreeView", CommonUtilities.MenuMicrosoftOffice, CommonUtilities.ImportWordDocument), f =>
            {
                // The first file chooser gets the document path.
                if (Ui.ChooseFiles(f, path)) return true;
                // The profile chooser is known by its localized title; the profile is picked in
                // its combo box and the accept button pressed.
                if (f.Text == LanguageUtilities.GetStringValue("NOTIFY_SELECT_PROFILE"))
                {
                    Ui.Find<ComboBox>(f).SelectedItem = profile;
                    return ((Button)f.AcceptButton).PerformClickAndTrue();
                }
                if (f is ProgressForm)
                {
                    // Close is found by its localized caption.
                    Button close = Ui.Find<Button>(f, b => b.Text == LanguageUtilities.GetStringValue("CLOSE"));
                    // The form is not answered until Close is enabled; only then are the summary
                    // and log read.
                    if (!close.Enabled) return false;
                    // The summary is the texts of the form's group box, which the tests split into
                    // lines.
                    summary = Ui.Texts(Ui.Find<GroupBox>(f));
                    log = Ui.Find<RichTextBox>(f).Text;
                    return close.PerformClickAndTrue();
                }
                // Any other window is closed unread.
                return Ui.Close(f);
            });
            return (summary, log);
        }

        /// <summary>
        /// Fetched anew on each use rather than held from before the import.
        /// </summary>
        EA.Package Selected => repository.GetTreeSelectedPackage();

        [Fact]
        public void ImportWithTheSystemProfileBuildsPackagesAndRequirementsUnderTheSelectedPackage()
        {
            // Two Heading1 packages hold three Heading2 requirements, each followed by a
            // Name:|value table; the plain paragraph becomes the notes of Open account.
            Document("Heading1|Accounts", "Heading2|Open account", "Users open an account online.", new[] { "Priority:|High", "Status:|Approved" },
                "Heading2|Close account", new[] { "Priority:|Low", "Status:|Proposed" },
                "Heading1|Billing", "Heading2|Send invoice", new[] { "Priority:|Medium", "Status:|Approved" });
            // The notes' link, whose text Word split over two runs.
            using (var doc = WordprocessingDocument.Open(document, true))
            {
                // An external relationship to a relative target; its Id ties the Hyperlink below
                // to guide.html.
                string link = doc.MainDocumentPart.AddHyperlinkRelationship(new Uri("guide.html", UriKind.Relative), true).Id;
                Paragraph notes = doc.MainDocumentPart.Document.Body.Elements<Paragraph>().Single(p => p.InnerText == "Users open an account online.");
                // Space is preserved so that " See " and "the " keep their spaces when read back.
                notes.Append(new Run(new Text(" See ") { Space = SpaceProcessingModeValues.Preserve }),
                    new Hyperlink(new[] { "the ", "guide" }.Select(t => new Run(new RunProperties(new RunStyle { Val = "Hyperlink" }), new Text(t) { Space = SpaceProcessingModeValues.Preserve }))) { Id = link });
            }

            // Requirements is the shipped profile, not one written by Profile.
            var (summary, log) = Import("Requirements", document);

            // Packages and elements come out in document order.
            Assert.Equal(new[] { "Accounts", "Billing" }, Selected.Packages.Cast<EA.Package>().Select(p => p.Name));
            EA.Package accounts = Selected.Packages.GetByName("Accounts");
            Assert.Equal(new[] { "Open account", "Close account" }, accounts.Elements.Cast<EA.Element>().Select(e => e.Name));
            EA.Element open = accounts.Elements.GetByName("Open account");
            Assert.Equal("Requirement", open.Type);
            Assert.Equal("Users open an account online. See <a href=\"guide.html\">the </a>guide", open.Notes);
            Assert.Equal("High", open.Priority);
            Assert.Equal("Approved", open.Status);
            Assert.Equal("Medium", Selected.Packages.GetByName("Billing").Elements.GetByName("Send invoice").Priority);
            // In the document, processed, imported, failed.
            Assert.Equal(new[] { "5", "5", "5", "0" }, summary.Split('\n').Where(t => t.All(char.IsDigit) && t != ""));
            Assert.Contains("(Send invoice) - Success", log);
        }

        [Fact]
        public void TableEntriesBecomeTheStereotypeAndTaggedValues()
        {
            // A single requirement whose table gives a stereotype and an owner.
            Document("Requirement|Open account", new[] { "Stereotype:|functional", "Owner:|Ann" });
            // The profile maps the "Requirement" style with no parent, maps Stereotype to the
            // stereotype property, and through its third entry maps Owner to a tagged value.
            string profile = Profile(new[] { new[] { "Requirement", "Requirement", "" } }, new[] { "Stereotype", "Stereotype" }, new[] { "Owner", "Owner", "tag" });

            Import(profile, document);

            EA.Element open = Selected.Elements.GetByName("Open account");
            Assert.Equal("functional", open.Stereotype);
            Assert.Equal("Ann", ((EA.TaggedValue)open.TaggedValues.GetByName("Owner")).Value);

            // A later import in the session, with a profile that maps no tag, adds none of the earlier profile's.
            Document("Heading1|Accounts", "Heading2|Close account", new[] { "Priority:|Low", "Status:|Proposed" });
            Import("Requirements", document);
            Assert.Equal(0, Selected.Packages.GetByName("Accounts").Elements.GetByName("Close account").TaggedValues.Count);
        }

        [Fact]
        public void AValueMappedToConnectorsJoinsTheElementToEachElementItNames()
        {
            // After the "," split Order names two targets, Pay and Ship; Invoice has no table and
            // so no outgoing link.
            Document("Step|Order", new[] { "Feeds:|Pay, Ship" }, "Step|Pay", new[] { "Feeds:|Ship" }, "Step|Ship", new[] { "Feeds:|Invoice" }, "Step|Invoice");
            // The four entries make Feeds a connector property with type Dependency and stereotype
            // flow.
            string profile = Profile(new[] { new[] { "Step", "Class", "" } }, new[] { "Feeds", "Connector", "Dependency", "flow" });

            Import(profile, document);

            // Only connectors the element is client of are taken, so each link is counted once,
            // from its source.
            var links = Selected.Elements.Cast<EA.Element>().SelectMany(e => e.Connectors.Cast<EA.Connector>().Where(c => c.ClientID == e.ElementID)
                .Select(c => e.Name + ">" + repository.GetElementByID(c.SupplierID).Name + " " + c.Type + " " + c.Stereotype));
            // Sorted so that element and connector order does not matter; " Ship" after the comma
            // still reaches Ship.
            Assert.Equal(new[] { "Order>Pay Dependency flow", "Order>Ship Dependency flow", "Pay>Ship Dependency flow", "Ship>Invoice Dependency flow" }, links.OrderBy(l => l));
            // Mapping to connectors adds no tagged values.
            Assert.All(Selected.Elements.Cast<EA.Element>(), e => Assert.Equal(0, e.TaggedValues.Count));
        }

        [Fact]
        public void AttributesOperationsParametersAndGlossaryTermsGoToTheirParentsAndARowWithoutParentFails()
        {
            // Seven styled paragraphs; the Glossary paragraph carries the term table.
            Document("Field|orphan", "Check|orphan check", "Class|Invoice", "Attribute|amount", "Operation|pay", "Parameter|account",
                "Glossary|Dunning", new[] { "Term:|Dunning", "Meaning:|Reminding a customer to pay." });
            // Attribute and Operation go under Class and Parameter under Operation, while Field
            // (an Attribute style) and Check (a TestScript style) have no parent style. Term and
            // Meaning fill the glossary entry.
            string profile = Profile(new[] { new[] { "Class", "Class", "" }, new[] { "Attribute", "Attribute", "Class" }, new[] { "Operation", "Operation", "Class" }, new[] { "Parameter", "MethodParameter", "Operation" }, new[] { "Glossary", "Glossary", "" }, new[] { "Field", "Attribute", "" }, new[] { "Check", "TestScript", "" } },
                new[] { "Term", "Glossary_Term" }, new[] { "Meaning", "Glossary_Meaning" });

            var (summary, log) = Import(profile, document);

            EA.Element invoice = Selected.Elements.GetByName("Invoice");
            Assert.Equal(new[] { "amount" }, invoice.Attributes.Cast<EA.Attribute>().Select(a => a.Name));
            EA.Method pay = invoice.Methods.GetByName("pay");
            Assert.Equal(new[] { "account" }, pay.Parameters.Cast<EA.Parameter>().Select(p => p.Name));
            // The glossary term is looked up in the repository's glossary, not in the package.
            EA.Term term = repository.Terms.Cast<EA.Term>().Single(t => t.Term == "Dunning");
            Assert.Equal("Reminding a customer to pay.", term.Meaning);
            // The attribute and the test without a parent fail.
            Assert.Equal(new[] { "7", "7", "5", "2" }, summary.Split('\n').Where(t => t.All(char.IsDigit) && t != ""));
            Assert.Contains("Fail", log);
        }

        [Fact]
        public void NoDocumentOrADocumentThatDoesNotExistGivesTheMessageAndImportsNothing()
        {
            var messages = new List<string>();
            // Two runs: an empty path cancels the Open dialog, and document is a path this test
            // never writes.
            foreach (string path in new[] { "", document })
                Ui.Run(() => addin.EA_MenuClick(repository, "TreeView", CommonUtilities.MenuMicrosoftOffice, CommonUtilities.ImportWordDocument), f =>
                {
                    // With no path, the Open dialog is cancelled by its Cancel button.
                    if (path == "" && f.Text == "Open") return Ui.Find<Button>(f, b => b.Text == "Cancel").PerformClickAndTrue();
                    if (path != "" && Ui.ChooseFiles(f, path)) return true;
                    // messages[0] then comes from the first run and messages[1] from the second.
                    messages.Add(Ui.Texts(f));
                    return Ui.Close(f);
                });

            Assert.Contains(LanguageUtilities.GetStringValue("NOTIFY_SELECT_WORD_DOCUMENT"), messages[0]);
            Assert.Contains(LanguageUtilities.GetStringValue("NOTIFY_DOCUMENT_DOES_NOT_EXIST"), messages[1]);
            // Neither run adds a package or an element to the selected package.
            Assert.Equal(0, Selected.Packages.Count + Selected.Elements.Count);
        }
    }
}
