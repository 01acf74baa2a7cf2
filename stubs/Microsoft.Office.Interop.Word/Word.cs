// Stand-in for Word's automation library (Microsoft.Office.Interop.Word): only the members the
// suite calls. A document is the file it was opened from; nothing is rendered or converted.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatDocument = 0,
        wdFormatRTF = 6,
        wdFormatDocumentDefault = 16
    }

    public interface _Document
    {
        string FullName { get; }
        void Save();
    }

    public class Document : _Document
    {
        public string FullName { get; internal set; }

        /// <summary>The document is kept in its file; with no change made there is nothing to write.</summary>
        public void Save() { }

        /// <summary>Writes the document under another name (its content as it is: the format is not converted).</summary>
        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            File.Copy(FullName, FileName.ToString(), true);
            FullName = FileName.ToString();
        }
    }

    public class Documents
    {
        internal readonly List<Document> Opened = new List<Document>();

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog)
        {
            string path = FileName.ToString();
            if (!File.Exists(path)) throw new FileNotFoundException("The document does not exist.", path);
            var doc = new Document { FullName = Path.GetFullPath(path) };
            Opened.Add(doc);
            return doc;
        }
    }

    public class Template
    {
        public bool Saved { get; set; }
    }

    public class Application
    {
        public Documents Documents { get; } = new Documents();
        public Template NormalTemplate { get; } = new Template();
        public Document ActiveDocument => Documents.Opened.Count == 0 ? null : Documents.Opened[Documents.Opened.Count - 1];

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Documents.Opened.Clear();
        }
    }
}
