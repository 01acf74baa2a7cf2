using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace EAWordImporter
{
    /// <summary>
    /// Looks up interface strings in the XML language file named after the language code
    /// (&lt;String name="KEY" value="…"/&gt;), under the suite's languages folder.
    /// </summary>
    public static class LanguageUtilities
    {
        /// <summary>
        /// The text of a key in the language file; an empty string (and a log entry) when the file
        /// or the key is missing.
        /// </summary>
        public static string GetStringValue(string stringName)
        {
            string appLanguage = Globals.AppLanguageDefault;
            string fileName = Globals.LanguageDirPath + appLanguage + Globals.LanguageFileExtension;
            string fileText = string.Empty;

            try
            {
                try
                {
                    //Use utf-8 encoding file read
                    fileText = File.ReadAllText(fileName);
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.LoadXml(fileText);
                }
                catch (Exception)
                {
                    // A file that is not plain XML is read again decrypted.
                    fileText = FileSystem.ReadFile(fileName);
                }

                return XElement.Parse(fileText)
                    .Descendants("String")
                    .First(x => x.Attribute("name").Value == stringName)
                    .Attribute("value").Value;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return string.Empty;
            }
        }
    }
}
