/*
 * Reads and writes text files whose contents are normally stored encrypted as Base64 text.
 * ReadFile passes the raw file text to Decrypt, which tries DES first and then Rijndael. WriteFile
 * encrypts through Encrypt, which always produces DES output, and either appends to the file or
 * overwrites it. Both ciphers derive their keys from one fixed passphrase with no salt, so text
 * written here can be read back by ReadFile with decryption on. When neither cipher can decode the
 * text the result is an empty string, but file access errors in ReadFile reach the caller.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EAWordImporter
{
    public static class FileSystem
    {
        /// <summary>
        /// This function reads the contents of the file given as a parameter,
        /// decrypts the contents using builtin class and returns the same.
        /// </summary>
        public static string ReadFile(string FilePath)
        {
            var data = File.ReadAllText(FilePath);
            return DecryptData(data);
        }

        /// <summary>
        /// Reads the file given as a parameter; decrypts its contents only when asked to.
        /// </summary>
        public static string ReadFile(string FilePath, bool DecryptDataAfterRead)
        {
            var data = File.ReadAllText(FilePath);
            // Passing false returns the text unchanged, which matches files written by WriteFile
            // with EncryptDataBeforeSave set to false, as the log writers do.
            return DecryptDataAfterRead ? DecryptData(data) : data;
        }

        /// <summary>
        /// This function writes the contents of the file given in the paramter to the path of the file, after encrypting its contents.
        /// </summary>
		public static bool WriteFile
        (string FilePath, string FileContent, bool AppendMode = false, bool EncryptDataBeforeSave = true)
        {
            var bRetVal = false;

            try
            {
                var iFileSize = FileContent.Length;
                // With AppendMode true the text goes at the end of an existing file, or a new file
                // is created; false replaces any existing content.
                using (var strmWriter = new StreamWriter(FilePath, AppendMode))
                {
                    if (EncryptDataBeforeSave)
                    {
                        // EncryptFIPS swallows its own errors and returns an empty string, so in
                        // that case an empty string is written and the call still counts as a
                        // success.
                        strmWriter.Write(EncryptData(FileContent));
                    }
                    else
                    {
                        strmWriter.Write(FileContent);
                    }
                    bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                // Logging the exception may itself write a file through WriteFile; the flag stops
                // that nested failure from logging again, so a failing log write cannot recurse
                // without end. Being ThreadStatic, it never silences errors on other threads, and
                // the finally clears it even when logging throws.
                if (!bLoggingWriteError)
                {
                    bLoggingWriteError = true;
                    try
                    {
                        ErrorLogs.LogException(ex);
                    }
                    finally
                    {
                        bLoggingWriteError = false;
                    }
                }
            }
            return bRetVal;
        }

        [ThreadStatic]
        private static bool bLoggingWriteError;

        private static string DecryptData(string data)
        {
            string strRetVal = FileSystem.StringCipher.Decrypt(data);
            return strRetVal;
        }

        private static string EncryptData(string data)
        {
            string strRetVal = FileSystem.StringCipher.Encrypt(data);
            return strRetVal;
        }

        public static class StringCipher
        {
            // This constant is used to determine the keysize of the encryption algorithm in bits.
            // We divide this by 8 within the code below to get the equivalent number of bytes.
            private static readonly string initVector = "<IV-PLACEHOLDER>";
            /// <summary>
            /// Each PasswordDeriveBytes below is built fresh from this passphrase with a null salt,
            /// so every call derives the same key bytes; a shared instance would return later bytes
            /// of its stream on each GetBytes call.
            /// </summary>
            private static readonly string passPhrase = "<PASSPHRASE>";        // Can be any string
            private const int keysize = 256;
            private const int DESkeysize = 64;

            public static string Encrypt(string plainText)
            {
                string cipherText = StringCipher.EncryptFIPS(plainText);
                return cipherText;
            }

            public static string Decrypt(string cipherText)
            {
                // Encrypt writes with DES, so DES reads first: Rijndael can turn DES output into
                // garbage without an error. Rijndael reads only what DES cannot.
                string fipsText = FileSystem.StringCipher.DecryptFIPS(cipherText);
                // An empty plaintext also comes back from DES as an empty string, so it too falls
                // through to the Rijndael attempt.
                if (fipsText != "")
                    return fipsText;
                try
                {

                    // Rijndael path: the IV is the ASCII bytes of initVector, the key is 256 / 8 =
                    // 32 derived bytes, and the mode is CBC; bad Base64, a wrong key or bad
                    // padding all end in the catch.
                    byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
                    byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
                    var password = new PasswordDeriveBytes(passPhrase, (byte[])null);
                    byte[] keyBytes = password.GetBytes(keysize / 8);
                    var symmetricKey = new RijndaelManaged();
                    var hasher = new HMACSHA1(keyBytes);
                    symmetricKey.Mode = CipherMode.CBC;
                    ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
                    var memoryStream = new MemoryStream(cipherTextBytes);
                    var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
                    // Padding removal only shrinks the data, so a buffer the size of the
                    // ciphertext always holds the plaintext, and decryptedByteCount trims the
                    // unused tail before UTF-8 decoding.
                    byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                    int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                    memoryStream.Close();
                    cryptoStream.Close();
                    string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                    return plainText;
                }
                catch (Exception)
                {
                    return fipsText;
                }
            }


            /// <summary>
            /// DES with its default CBC mode and PKCS7 padding and an 8-byte derived key: 20 UTF-8
            /// bytes pad to 24 bytes, three 8-byte blocks, and encode to 32 Base64 characters. Any
            /// exception gives an empty string.
            /// </summary>
            public static string EncryptFIPS(string originalString)
            {
                string sReturn = "";
                try
                {
                    byte[] IV = Encoding.UTF8.GetBytes(initVector);
                    byte[] myData = Encoding.UTF8.GetBytes(originalString);

                    var password = new PasswordDeriveBytes(passPhrase, (byte[])null);
                    byte[] keyBytes = password.GetBytes(8);
                    var cryptic = new DESCryptoServiceProvider();
                    ICryptoTransform encryptor = cryptic.CreateEncryptor(keyBytes, IV);
                    var memoryStream = new MemoryStream();
                    var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                    cryptoStream.Write(myData, 0, myData.Length);
                    // FlushFinalBlock writes the padded last block, so it must run before the
                    // MemoryStream contents are read.
                    cryptoStream.FlushFinalBlock();

                    byte[] myRetVal = memoryStream.ToArray();
                    memoryStream.Close();
                    cryptoStream.Close();

                    sReturn = Convert.ToBase64String(myRetVal);
                }
                catch (Exception)
                {
                    sReturn = "";
                }
                return sReturn;
            }

            /// <summary>
            /// Reverses EncryptFIPS with the same 8-byte key; invalid Base64, a wrong key or bad
            /// padding throw and become an empty string, which Decrypt takes to mean the text is
            /// not DES output.
            /// </summary>
            public static string DecryptFIPS(string cryptedString)
            {
                string sReturn;
                try
                {
                    byte[] IV = Encoding.ASCII.GetBytes(initVector);
                    byte[] myEncryptedData = Convert.FromBase64String(cryptedString);

                    var password = new PasswordDeriveBytes(passPhrase, (byte[])null);
                    byte[] keyBytes = password.GetBytes(8);
                    var cryptic = new DESCryptoServiceProvider();

                    ICryptoTransform decryptor = cryptic.CreateDecryptor(keyBytes, IV);
                    var memoryStream = new MemoryStream(myEncryptedData);
                    var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
                    byte[] myPlainData = new byte[myEncryptedData.Length];
                    int decryptedByteCount = cryptoStream.Read(myPlainData, 0, myPlainData.Length);
                    memoryStream.Close();
                    cryptoStream.Close();

                    sReturn = Encoding.UTF8.GetString(myPlainData, 0, decryptedByteCount);
                }
                catch (Exception)
                {
                    sReturn = "";
                }
                return sReturn;
            }
        }
    }
}
