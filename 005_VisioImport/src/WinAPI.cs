/*
 * Offers the same open-file picker and temp-folder lookup as Utils, as WinAPI members. Its
 * GetImportFileList takes no version and always filters to .vsd and .vdx. Unlike the Utils copy,
 * it shows an error box when the dialog is not confirmed with OK. No state is kept between calls.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace VisioImport
{
    class WinAPI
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

        public const int HH_DISPLAY_TOC = 0x0001;
        public const int HH_HELP_CONTEXT = 0x000F;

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
        /// Returns the selected paths, or null on cancel, on a failure to open the first selected
        /// file, or when no stream comes back. Each of these null results except the null-stream
        /// case first shows a message box.
        /// </summary>
        public static string[] GetImportFileList()
        {
            System.Windows.Forms.OpenFileDialog myOpenFileBox = new System.Windows.Forms.OpenFileDialog();

            // Set the parameters for the dialog box.
            myOpenFileBox.Filter = "Visio Drawing Files (*.vsd, *.vdx)|*.vsd;*.vdx";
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
                    // Opening and closing the stream only checks that the first selected file is
                    // readable; the other selections are returned unchecked.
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
            else
            {
                // Reached on Cancel or any other non-OK result, so dismissing the dialog also
                // reports an error before null is returned.
                MessageBox.Show("Error: Could not open files");
            }
            return null;
        }
        #endregion
    }
}
