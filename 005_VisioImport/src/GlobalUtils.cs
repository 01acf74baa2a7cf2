/*
 * Holds help context IDs and derives a shape's type name from the name of its Visio master.
 */
using System;
using Microsoft.Office.Interop.Visio;

namespace VisioImport
{
    class GlobalUtils
    {
        public enum EnumHelpContext
        {
            HLP_WELCOME = 1000,
            HLP_OVERVIEW = 2000,
            HLP_USINGIMPORT = 2010,
            HLP_IMPORTERRORS = 2020,
            HLP_XMIADDON = 3000
        }

        /// <summary>
        /// Returns the master name up to its first dot, so "Process.12" gives "Process". A name
        /// with no dot, or with its dot at position 0, is returned whole, and a shape without a
        /// master gives an empty string.
        /// </summary>
        public static string GetVisioShapeType(Shape shape)
        {
            var className = "";
            if (shape.Master == null) return (className);
            var nDotPos = shape.Master.Name.IndexOf(".");
            var sShortName = shape.Master.Name.Substring(nDotPos + 1);
            sShortName = sShortName.TrimStart(new[] { ' ' });
            sShortName = sShortName.TrimEnd(new[] { ' ' });
            className = nDotPos > 0 && sShortName.Length >= 0 ? shape.Master.Name.Substring(0, nDotPos) : shape.Master.Name;
            return (className);
        }
    }
}
