/*
 * Writes and reads a small per-user XML settings file that holds a language code; Create writes
 * the document and Read parses it back into languageCode.
 */
using System;
using System.Windows.Forms;
using EA;
using System.Xml.Linq;
using System.Resources;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;

namespace EAWordImporter
{
	internal class EAWIInfo
	{
		public bool Create(bool setDefault = true)
		{
			if (setDefault)
			{
				languageCode = "en";
			}

			// When setDefault is false, the current languageCode is written as it stands, and a
			// null value concatenates to an empty code attribute.
			string s = @"<?xml version=""1.0"" encoding=""UTF-8""?><EAWI><Language code=""" + languageCode + @""" /></EAWI>";
			return FileSystem.WriteFile(Globals.UserConfigFileName, s, false, true);
		}

		public EAWIInfo Read()
		{
			string s = FileSystem.ReadFile(Globals.UserConfigFileName);
			XElement x = XElement.Parse(s);
			languageCode = x.Element("Language").Attribute("code").Value;
			return this;
		}

		public string languageCode { get; set; }
	}
}
