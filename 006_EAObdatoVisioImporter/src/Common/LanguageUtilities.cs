/*
 * Looks up a display string by name in the default language file, an XML document of String
 * elements with name and value attributes. Any failure is logged and yields an empty string.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FileSystem = EAWordImporter.FileSystem;

namespace EAObdatoVisioImporter.Common
{
    public static class LanguageUtilities
    {
        /// <summary>
        /// The file is read and parsed again on every call. First throws when no String element has
        /// a matching name, and that error ends in the outer catch, which returns an empty string.
        /// </summary>
        public static string GetStringValue(string stringName)
        {
            string strLanguageName = string.Empty;
            string strData = string.Empty;
            try
            {
                strLanguageName = Session.AppLanguageDefault;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                strLanguageName = Session.AppLanguageDefault;
            }
            try
            {
                // If the plain text cannot be read or does not load as XML, the file is read again
                // through FileSystem.ReadFile with the flag true, and that text is used instead.
                try
                {
                    strData = File.ReadAllText(Session.LanguageDirPath + strLanguageName + Session.LanguageFileExtension);
                    var doc = new System.Xml.XmlDocument();
                    doc.LoadXml(strData);
                }
                catch (Exception)
                {
                    strData = FileSystem.ReadFile(Session.LanguageDirPath + strLanguageName + Session.LanguageFileExtension, true);
                }

                var languageStrings = XElement.Parse(strData);
                // Get the language string which matches the stringName send param
                return languageStrings.Descendants("String").First(x => x.Attribute("name").Value == stringName).Attribute("value").Value;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return string.Empty;
            }
        }
    }
}
