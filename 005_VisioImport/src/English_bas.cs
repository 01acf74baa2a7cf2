/*
 * Formats resource strings that hold up to three placeholders and mark line breaks with literal
 * backslash-n sequences.
 */
using System;
using System.Windows.Forms;

namespace VisioImport
{
    class English_bas
    {
        public string FormatString(string sFormat, Object[] Values)
        {
            return "";
        }
        public static string FormatRString(string ResourceString, 
            string Value1, string Value2, string Value3)
        {
            string[] Values = new string[3] { Value1, Value2, Value3 };
            string sFormat = "";
            sFormat = ResourceString;
            string sRes = "";
            sRes = sFormat;
            if (Values.Length > 0) {
                sRes = string.Format(sFormat, Values[0], Values[1], Values[2]);
            }
            // Each two-character backslash-n sequence becomes CRLF, so a resource text A\nB with a
            // real backslash turns into two lines.
            sRes = sRes.Replace("\\n", "\r\n");
            return sRes;
        }
    }
}
