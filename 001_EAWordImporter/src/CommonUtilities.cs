/*
 * Static helpers for an add-in that connects an EA repository with Excel workbooks: menu caption
 * constants, XML escaping, fixed column-name lists, last-used-cell lookups on worksheets, and DES
 * string encryption. WriteCredential ties the pieces together. It encrypts the current Session
 * repository connection string and package GUID, writes them into a worksheet, and then hides that
 * sheet. DecryptCipherTextToPlainText reverses EncryptPlainTextToCipherText only because both
 * derive the same key and IV from the shared constants.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using EA;
using Microsoft.Office.Interop.Excel;
using DataTable = System.Data.DataTable;
using System.Security.Cryptography;
using System.IO;


namespace EAWordImporter
{
    public static partial class CommonUtilities
    {
        private const string initVector = "tu89geji340t89u2";
        private const int DESkeysize = 64;
        public const string SecurityKey = "#SYSMLREQEA";
        public const string ExcelEASync = "SysML Requirements on Excel";
        public const string ExcelEASyncConfiguration = "Configure";
        public const string ExcelEASyncOpeninExcel = "Open in Excel";
        public const string MenuMicrosoftOffice = "-&Microsoft Office";
        public const string ImportWordDocument = "Import Word Document";
        public const string ImportExcelDocument = "Import Excel Document";
        public const string ExporttoExcel = "Export to Excel";
        public const string Help = "Help";
        public const string About = "About";
        public const string ProfileManagers = "-&Profile Manager";
        public const string WordProfiles = "Word Profiles";
        public const string ExcelProfiles = "Excel Profiles";
        public const string ExportExcelProfiles = "Export Excel Profiles";
        /// <summary>
        /// One shared instance for the whole process, created when the class is first used.
        /// </summary>
        public static CloudConnection CloudCredentialsEA = new CloudConnection();

        /// <summary>
        /// The Win32 call returns the id of the thread that created the window and writes that
        /// window's process id to lpdwProcessId.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]

        public static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);

        /// <summary>
        /// Reading Repository.Models throws when no project is loaded, so the catch turns that
        /// failure into false. The value read is not used.
        /// </summary>
        public static bool IsProjectOpen(EA.Repository Repository)
        {
            try
            {
                var models = Repository.Models;

                return true;

            }
            catch
            {

                return false;

            }
        }

        /// <summary>
        /// Ampersands are replaced first so that the ampersands inside the entities added by later
        /// replacements are not escaped again.
        /// </summary>
        public static string EscapeXmlSpecialCharacters(string data)
        {
            return data
                .Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("\"", "&quot;")
                .Replace("'", "&apos;");
        }

        public static string UnEscapeXmlSpecialCharacters(string data)
        {
            return data
                .Replace("&amp;", "&")
                .Replace("&lt;", "<")
                .Replace("&gt;", ">")
                .Replace("&quot;", "\"")
                .Replace("&apos;", "'");
        }

        /// <summary>
        /// Each call builds a new list, so a caller can change the result without affecting other
        /// callers.
        /// </summary>
        public static List<string> PredefinedProperty()
        {
            return new List<string> { "ea_guid", CName, CNote, CStatus, CVersion };
        }
        public static List<string> NoSysMLPredefinedProperty()
        {
            return new List<string> { CRGuid, CName, CNote, CStatus, CVersion, CId, CText, CDGuid, CDName, CDNote, CDStatus ,CDVersion};
        }

        public static List<string> NoBPMNPredefinedProperty()
        {
            return new List<string> { BPguid, BAction_ID, BAction_Name, BAction_Type, BNext_Action_IDs, BConnector_Names, BConnector_Types, BParent };
        }

        /// <summary>
        /// Holds the same entries as NoBPMNPredefinedProperty, in the same order, followed by
        /// BTarget and BSheetName.
        /// </summary>
        public static List<string> emptyFullBPMNTable()
        {
            return new List<string> { BPguid, BAction_ID, BAction_Name, BAction_Type, BNext_Action_IDs, BConnector_Names, BConnector_Types, BParent, BTarget, BSheetName };
        }

        public static List<string> PredefinedTag()
        {
            return new List<string> { "source", "risk", "verifyMethod" };
        }

        /// <summary>
        /// Searching for "*" backwards by columns from the first cell wraps to the last non-empty
        /// column. On a sheet with no values, Find returns null and reading Column throws.
        /// </summary>
        public static int GetColumnRange(Worksheet xlWorksheet)
        {
            return xlWorksheet.Cells.Find("*", System.Type.Missing, System.Type.Missing, System.Type.Missing, XlSearchOrder.xlByColumns, XlSearchDirection.xlPrevious, false, System.Type.Missing, System.Type.Missing).Column;
        }

        /// <summary>
        /// Works like GetColumnRange but searches by rows, so it returns the number of the last
        /// non-empty row.
        /// </summary>
        public static int GetRowRange(Worksheet xlWorksheet)
        {
            return xlWorksheet.Cells.Find("*", System.Type.Missing, System.Type.Missing, System.Type.Missing, XlSearchOrder.xlByRows, XlSearchDirection.xlPrevious, false, System.Type.Missing, System.Type.Missing).Row;
        }

        /// <summary>
        /// Relies on Session.Repository and Session.Package being set. Any exception is logged and
        /// swallowed, and the closing log line is still written.
        /// </summary>
        public static void WriteCredential(Worksheet CredentialsSheet, Worksheet xlsheet)
        {
            ErrorLogs.ImportLog("Creating Credentials Started --> WriteCredential");
            try
            {
                if (CredentialsSheet != null)
                {
                    ErrorLogs.ImportLog("Credentials Created");
                    // Each value is stored as a label, a '*' separator, and the Base64 cipher text
                    // in column B, so a reader can split the cell on the '*'.
                    CredentialsSheet.Cells[1, 2] = "ConnectionString*" + EncryptPlainTextToCipherText(Session.Repository.ConnectionString);
                    CredentialsSheet.Cells[2, 2] = "PackageGUID*" + EncryptPlainTextToCipherText(Session.Package.PackageGUID);
                    // If the diagram is null the below code is ignored
                    if (Session.diagram != null)
                    {
                        // Cell C3 accumulates one "sheet_diagramId*" entry per call. For example,
                        // sheet "Reqs" with diagram 42 appends "Reqs_42*" to whatever the cell
                        // already holds.
                        dynamic func = CredentialsSheet.Cells[3, 3];
                        func.Value +=  xlsheet.Name + "_" + Session.diagram.DiagramID.ToString() + "*";
                    }
                    // The sheet is hidden rather than very hidden, so a user can still unhide it
                    // from Excel.
                    CredentialsSheet.Visible = XlSheetVisibility.xlSheetHidden;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            ErrorLogs.ImportLog("Creating Credentials ended --> WriteCredential");
        }
        /// <summary>
        /// The input is encrypted with DES in the provider's default CBC mode with PKCS7 padding
        /// and then Base64-encoded. A 5-byte input pads to one 8-byte block, which gives 12 Base64
        /// characters. On any exception the error is logged and an empty string is returned.
        /// </summary>
        public static string EncryptPlainTextToCipherText(string PlainText)
        {
            try
            {
                byte[] initVectorBytes = Encoding.UTF8.GetBytes(initVector);
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(PlainText);

                var passwordBytes = new PasswordDeriveBytes(SecurityKey, null);
                // DES takes an 8-byte key, so only the first 8 derived bytes are used. With no
                // salt, every call derives the same key.
                byte[] key = passwordBytes.GetBytes(8);

                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                {
                    using (ICryptoTransform encryptor = des.CreateEncryptor(key, initVectorBytes))
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // FlushFinalBlock writes the padded last block, so the stream has
                                // to be flushed before the array is read.
                                cryptoStream.FlushFinalBlock();
                                byte[] cipherTextBytes = memoryStream.ToArray();
                                return Convert.ToBase64String(cipherTextBytes);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return "";
            }
        }

        /// <summary>
        /// Must use the same key derivation and IV bytes as EncryptPlainTextToCipherText. Invalid
        /// Base64 or bad padding throws, and that exception is logged and turned into an empty
        /// string.
        /// </summary>
        public static string DecryptCipherTextToPlainText(string CipherText)
        {
            try
            {
                byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
                byte[] cipherTextBytes = Convert.FromBase64String(CipherText);

                var passwordBytes = new PasswordDeriveBytes(SecurityKey, null);
                byte[] key = passwordBytes.GetBytes(8);

                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                {
                    using (ICryptoTransform decryptor = des.CreateDecryptor(key, initVectorBytes))
                    {
                        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {
                            // Padding makes the plaintext no longer than the cipher text, so a
                            // buffer of that length is large enough. decryptedLength then trims
                            // the result to the bytes that were actually read.
                            byte[] decryptedBytes = new byte[cipherTextBytes.Length];
                            int decryptedLength = cryptoStream.Read(decryptedBytes, 0, decryptedBytes.Length);
                            return Encoding.UTF8.GetString(decryptedBytes, 0, decryptedLength);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return "";
            }
        }

    }
}
