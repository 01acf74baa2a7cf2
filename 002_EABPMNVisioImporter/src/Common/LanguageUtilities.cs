/*
 * Looks up a localized string by key. It reads the file for the default language from the language
 * folder, parses it as XML and returns the value attribute of the first String element whose name
 * attribute equals the key. Any failure while reading, parsing or matching is logged and yields an
 * empty string.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using FileSystem = EAWordImporter.FileSystem;

namespace EABPMNVisioImporter.Common
{
    public static class LanguageUtilities
    {
        /// <summary>
        /// Gets the value of the language string based on the sepecified key from the valid language files in the Languages folder
        /// </summary>
        /// <param name="stringName"></param>
        /// <returns></returns>
        public static string GetStringValue(string stringName)
        {
            string appLanguage = string.Empty;
            string fileText = string.Empty;

            try
            {
                appLanguage = Session.AppLanguageDefault;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                appLanguage = Session.AppLanguageDefault;
            }

            try
            {
                try
                {
                    //Use utf-8 encoding file read
                    fileText = File.ReadAllText(Session.LanguageDirPath + appLanguage + Session.LanguageFileExtension);
                    // The path is built by plain concatenation, for example LanguageDirPath + "en"
                    // + ".lang". Loading into an XmlDocument only checks that the UTF-8 text is
                    // well-formed XML. If the read or this parse throws, the same file is read
                    // again through FileSystem.ReadFile.
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.LoadXml(fileText);
                }
                catch (Exception)
                {
                    fileText = FileSystem.ReadFile(Session.LanguageDirPath + appLanguage + Session.LanguageFileExtension, true);
                }

                // First throws when no String element carries the key, so a missing key is logged
                // by the outer catch and returns an empty string.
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
