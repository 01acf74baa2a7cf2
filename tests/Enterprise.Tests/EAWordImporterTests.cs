using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using EAWordImporter;
using Xunit;

namespace Enterprise.Tests
{
    public class EAWordImporterTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "wordimporter-" + Guid.NewGuid() + ".qea");
        readonly EA.Repository repository;
        readonly List<string> written = new List<string>();

        public EAWordImporterTests()
        {
            repository = EAHost.Program.Open(file, "Requirements");
            Session.Repository = repository;
        }

        public void Dispose()
        {
            Session.Repository = null;
            repository.CloseFile();
            File.Delete(file);
            foreach (string f in written) File.Delete(f);
        }

        static string Data(string name)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "tests", "data"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "tests", "data", name);
        }

        [Fact]
        public void WordDocumentGivesItsStylesPropertiesAndTableHeaders()
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open(Data("requirements.docx"), false))
            {
                DataTable styles = OpenXmlUtilities.GetStylesFromDocument(doc);
                DataTable blocks = OpenXmlUtilities.WordDocumentToDataTable(doc, new List<string> { Globals.PARAGRAPH, Globals.TABLE });
                DataTable properties = OpenXmlUtilities.GetPropertiesFromText(blocks, ":");
                DataTable headers = OpenXmlUtilities.GetHeadersFromTable(blocks, "1", ":", true);

                Assert.Equal(new[] { "Heading1|heading 1", "Requirement|Requirement" },
                    styles.Rows.Cast<DataRow>().Select(r => r["DocumentStyleId"] + "|" + r["DocumentStyleName"]));
                // The empty paragraph is left out; the table is one block under the table style id.
                Assert.Equal(4, blocks.Rows.Count);
                Assert.Equal(Globals.AppDocumentStyleIdForTable, blocks.Rows[3]["DocumentStyleId"]);
                Assert.Equal(new[] { "Priority" }, properties.Rows.Cast<DataRow>().Select(r => r["DocumentPropertyName"].ToString()));
                Assert.Equal(new[] { "Name", "Notes" }, headers.Rows.Cast<DataRow>().Select(r => r["DocumentPropertyName"].ToString()));
            }
        }

        [Fact]
        public void WordProfileIsWrittenEncryptedAndReadBack()
        {
            Session.currentImport = Globals.ImportType.itWord;
            CommonUtilities.GetProfilesList();
            string name = "test-" + Guid.NewGuid();
            string path = Globals.UWProfileDirPath + name + Globals.ProfileFileExtension;
            written.Add(path);
            var profile = new EAWIProfile { name = name, description = "Requirements", type = "2", version = "1", appVersion = "1", profileType = "Word" };
            var document = new EAWIProfile.Document { sampleDocumentPath = Data("requirements.docx"), hasConnectors = "False", hasElementProperties = "True", hasElementDefinitionsTable = "True", elementPropertiesContainedIn = "1", propertyDelimiter = ":", elementPropertiesTableType = "-1", elementDefinitionsTableType = "1" };
            var styles = new List<EAWIProfile.Document.Style> { new EAWIProfile.Document.Style { name = "Requirement", elementType = "Requirement", parent = "", styleName = "Requirement" } };
            string xml = profile.Create(document, styles, new List<EAWIProfile.Document.Property>(), new List<EAWIProfile.Document.TableProperty>());

            Assert.True(CommonUtilities.CreateProfile(name, xml));

            Assert.DoesNotContain("Requirement", File.ReadAllText(path));
            string read = CommonUtilities.GetProfileMetaDeta(name);
            Assert.Equal("Requirement", new EAWIProfile.Document.Style().Read(read).Single().elementType);
            Assert.Contains(name, CommonUtilities.GetProfilesList().Rows.Cast<DataRow>().Select(r => r["ProfileName"].ToString()));
        }

        [Fact]
        public void AnEncryptedFileReadsBackAsItWasWritten()
        {
            // A text whose cipher Rijndael decrypted to garbage without an error.
            string path = Path.GetTempFileName();
            written.Add(path);

            Assert.True(FileSystem.WriteFile(path, "Row 1147"));

            Assert.NotEqual("Row 1147", File.ReadAllText(path));
            Assert.Equal("Row 1147", FileSystem.ReadFile(path));
        }

        [Fact]
        public void AFileThatCannotBeWrittenIsRefusedEvenWhenTheErrorLogCannotBeWrittenEither()
        {
            Session.currentImport = Globals.ImportType.itWord;
            string log = Globals.WLogDirPath + "Error.log";
            File.Delete(log);
            Directory.CreateDirectory(log);
            try
            {
                Assert.False(FileSystem.WriteFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "x.txt"), "x"));
            }
            finally
            {
                Directory.Delete(log);
            }
        }

        [Fact]
        public void AutoNumberingTakesTheModelsCounterAndCountsOn()
        {
            repository.Execute("INSERT INTO t_trxtypes (Description, TRX, Notes) VALUES ('Autocount', 'Requirement', 'active=1;prefix=REQ-;suffix=;counter=007;active_a=0;prefix_a=;suffix_a=;counter_a=0;basetype=;')");
            var autoNumbers = new AutoNumberData();

            Assert.Equal("REQ-007", autoNumbers.GetNextNameAuto("Requirement", "", "Login"));
            Assert.Equal("REQ-008", autoNumbers.GetNextNameAuto("Requirement", "", "Logout"));
            Assert.Equal("Logout", autoNumbers.GetNextNameAuto("Class", "", "Logout"));

            // A counter of zeros counts on in its last digits alone.
            repository.Execute("INSERT INTO t_trxtypes (Description, TRX, Notes) VALUES ('Autocount', 'Issue', 'active=1;prefix=ISS-;suffix=;counter=000;active_a=0;prefix_a=;suffix_a=;counter_a=0;basetype=;')");
            autoNumbers = new AutoNumberData();
            Assert.Equal("ISS-000", autoNumbers.GetNextNameAuto("Issue", "", "Crash"));
            Assert.Equal("ISS-001", autoNumbers.GetNextNameAuto("Issue", "", "Hang"));
        }

        [Fact]
        public void LanguageFileGivesTheTextOfAKeyAndNothingForAnUnknownKey()
        {
            Assert.Equal("&Next >", LanguageUtilities.GetStringValue("NEXT"));
            Assert.Equal("", LanguageUtilities.GetStringValue("NO_SUCH_KEY"));
        }

        [Fact]
        public void LicenceIsNotValidWhenTheToolRefusesIt()
        {
            Assert.True(EAWI.CheckLicense(repository) <= 0);
            Assert.False(EAWI.ValidLicense());
            Session.Repository = null;
            Assert.False(EAWI.ValidLicense());
        }
    }
}
