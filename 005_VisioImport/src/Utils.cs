/*
 * Helper routines for a Visio import. GetImportFileList shows a multi-select open-file dialog and
 * returns the chosen paths. FormatRString fills "%s" placeholders in a message string from an
 * array, in order. GetTempDirectory returns the system temporary folder. The methods share no
 * state; GetImportFileList and FormatRString are static, while GetTempDirectory needs a Utils
 * instance.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace VisioImport
{
    class Utils
    {
        #region DllImport's

        const int OFN_ALLOWMULTISELECT = 0x200;
        const int OFN_CREATEPROMPT = 0x2000;
        const int OFN_ENABLEHOOK = 0x20;
        const int OFN_ENABLETEMPLATE = 0x40;
        const int OFN_ENABLETEMPLATEHANDLE = 0x80;
        const int OFN_EXPLORER = 0x80000;
        const int OFN_EXTENSIONDIFFERENT = 0x400;
        const int OFN_FILEMUSTEXIST = 0x1000;
        const int OFN_HIDEREADONLY = 0x4;
        const int OFN_LONGNAMES = 0x200000;
        const int OFN_NOCHANGEDIR = 0x8;
        const int OFN_NODEREFERENCELINKS = 0x100000;
        const int OFN_NOLONGNAMES = 0x40000;
        const int OFN_NONETWORKBUTTON = 0x20000;
        const int OFN_NOREADONLYRETURN = 0x8000;
        const int OFN_NOTESTFILECREATE = 0x10000;
        const int OFN_NOVALIDATE = 0x100;
        const int OFN_OVERWRITEPROMPT = 0x2;
        const int OFN_PATHMUSTEXIST = 0x800;
        const int OFN_READONLY = 0x1;
        const int OFN_SHAREAWARE = 0x4000;
        const int OFN_SHAREFALLTHROUGH = 2;
        const int OFN_SHARENOWARN = 1;
        const int OFN_SHAREWARN = 0;
        const int OFN_SHOWHELP = 0x10;
        const int OFS_MAXPATHNAME = 128;
        const int MAX_LENGTH = 0x200;

        /// <summary>
        /// Get the temporary directory (platform-independent)
        /// </summary>
        /// <returns></returns>
        public string GetTempDirectory()
        {
            // Path.GetTempPath returns the current user's temporary folder, ending in a directory
            // separator.
            return Path.GetTempPath();
        }

        public static int fOFNHookProc(int hwnd, int uiMsg, int wParam, int lParam)
        {
            if (uiMsg == 0x4E)
            {
            }

            return 0;
        }

        /// <summary>
        /// Returns the full paths of every selected file, or null when the user cancels, when
        /// opening the first selection throws (after the error text is shown), or when no stream is
        /// obtained. Callers must check for null before iterating.
        /// </summary>
        public static string[] GetImportFileList(int iVersion)
        {
            System.Windows.Forms.OpenFileDialog myOpenFileBox = new System.Windows.Forms.OpenFileDialog();

            // Set the parameters for the dialog box.
            myOpenFileBox.Filter = "Visio Drawing Files (*.vsd, *.vdx)|*.vsd;*.vdx";
            // With iVersion 15 or above the filter also accepts .vsdx; for 14 or below only .vsd
            // and .vdx are offered.
            if (iVersion >= 15) myOpenFileBox.Filter = "Visio Drawing Files (*.vsd, *.vdx, *.vsdx)|*.vsd;*.vdx;*.vsdx";

            myOpenFileBox.FilterIndex = 1;
            myOpenFileBox.RestoreDirectory = true;
            myOpenFileBox.Multiselect = true;
            myOpenFileBox.Title = "Please select one or more Visio files for import";
            myOpenFileBox.InitialDirectory = "";

            if (myOpenFileBox.ShowDialog() == DialogResult.OK) // Open the dialog box
            {
                try
                {
                    Stream myStream;
                    // OpenFile opens the file named by FileName, the first selection, read-only.
                    // The stream is closed at once, so this only proves that this one file can be
                    // opened, not the other selections.
                    if ((myStream = myOpenFileBox.OpenFile()) != null)    // and check that we got a stream
                    {
                        myStream.Close();
                        return myOpenFileBox.FileNames;
                    }
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show("Error: Could not read file from disk. Original error: " + e.Message);
                }
            }
            return null;
        }

        public const int HH_DISPLAY_TOC = 0x0001;
        public const int HH_HELP_CONTEXT = 0x000F;

        /// <summary>
        /// Scans from the start of the string after every replacement, so a value that itself
        /// contains "%s" is replaced by the next value. Example: "Copy %s to %s" with {"a","b"}
        /// gives "Copy a to b". With {"a"} the second "%s" stays. Values past the last placeholder
        /// are ignored.
        /// </summary>
        public static string FormatRString(string ResourceString, string[] values)
        {
            // Every occurrence of the string '%s' is replaced with the 
            // appropriate value in the supplied string array.

            // Get a writable copy of the resource string.
            String Format = ResourceString;
            String Start_Format_Specifier = "%s";

            // Find the first occurrence of the Start_Format_Specifier string.
            int start_idx = Format.IndexOf(Start_Format_Specifier);

            // Interate through the string updating it each time.
            string FirstPart = Format;
            string SecondPart = "";
            int valIndex = 0;
            while (start_idx >= 0 && valIndex < values.Length)
            {
                // Skips the two characters of "%s" so that only the text after the placeholder is
                // kept.
                SecondPart = FirstPart.Substring(start_idx + 2);
                FirstPart = FirstPart.Substring(0, start_idx) + values[valIndex] + SecondPart;
                valIndex++;
                start_idx = FirstPart.IndexOf(Start_Format_Specifier);
            }

            return FirstPart;
        }
        #endregion
    }
}
