using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Enterprise.Tests
{
    public class VisioImportTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "visio-" + Guid.NewGuid() + ".qea");
        readonly EA.Repository repository;
        readonly VisioImport.Addin addin = new VisioImport.Addin();

        public VisioImportTests()
        {
            repository = EAHost.Program.Open(file, "Imports");
            addin.EA_Connect(repository);
        }

        public void Dispose()
        {
            repository.CloseFile();
            File.Delete(file);
        }

        [Fact]
        public void MenuShowsItsItemsAndTheRefusedLicenceLeavesOnlyHelpAndAbout()
        {
            string root = (string)addin.EA_GetMenuItems(repository, "TreeView", "");
            var items = (string[])addin.EA_GetMenuItems(repository, "TreeView", root);

            Assert.StartsWith("-", root);
            Assert.Equal(new[] { "-", "&Help", "&About" }, items.Skip(1));
            var enabled = items.Where(i => i != "-").Where(i => EAHost.Program.IsEnabled(addin, repository, root, i));
            Assert.Equal(new[] { "&Help", "&About" }, enabled);
        }

        [Fact]
        public void AboutShowsTheAssemblysCompanyAndVersion()
        {
            string text = null;
            Ui.Run(() => addin.EA_MenuClick(repository, "TreeView", "-&Visio Importer", "&About"),
                f => { text = Ui.Texts(f); return Ui.Close(f); });

            Assert.Contains("Enterprise applications", text);
            Assert.Contains("1.0.0.0", text);
        }
    }
}
