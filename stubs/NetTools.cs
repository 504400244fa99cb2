// Stand-in for the maker's NetTools library: only the members that this program calls.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using NetTools.Cryptography;

namespace NetTools
{
    public class Tools
    {
        public static bool IsLangKorean()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko";
        }
    }

    public class ObjectValue
    {
        public static string ToString(object o) { return Convert.ToString(o); }
        public static byte[] ToByteArray(object o) { return (byte[])o; }
        public static int ToInt(object o) { return Convert.ToInt32(o); }
        public static short ToShort(object o) { return Convert.ToInt16(o); }
        public static uint ToUint(object o) { return Convert.ToUInt32(o); }
        public static ushort ToUshort(object o) { return Convert.ToUInt16(o); }
        public static sbyte ToSbyte(object o) { return Convert.ToSByte(o); }
        public static double ToDouble(object o) { return Convert.ToDouble(o); }
    }

    /// <summary>
    /// Collects lines and writes them encrypted, all at once, on Close.
    /// </summary>
    public class CryptoTextWriter
    {
        /// <summary>
        /// The list file's own cipher, with a fixed key of the file format.
        /// </summary>
        internal static ClassCrypto pCC = new ClassCrypto() { bUseEncryption = true, sKey = "NetTools.CryptoText" };

        string sFile;
        StringBuilder sb = new StringBuilder();

        public CryptoTextWriter(string file)
        {
            sFile = file;
        }

        public void WriteLine(string s)
        {
            sb.Append(s).Append('\n');
        }

        public void Close()
        {
            File.WriteAllBytes(sFile, pCC.Encrypt(Encoding.UTF8.GetBytes(sb.ToString())));
        }
    }

    /// <summary>
    /// Decrypts the whole file when made, so nothing is left open.
    /// </summary>
    public class CryptoTextReader
    {
        string[] arrayLine;
        int nPos = 0;

        public CryptoTextReader(string file)
        {
            arrayLine = Encoding.UTF8.GetString(CryptoTextWriter.pCC.Decrypt(File.ReadAllBytes(file))).Split('\n');
        }

        /// <summary>
        /// The next line, or null after the last one.
        /// </summary>
        public string ReadLine()
        {
            // Every line ends with '\n', so the last piece of the split is empty.
            if (nPos >= arrayLine.Length - 1) return null;
            return arrayLine[nPos++];
        }
    }
}

namespace NetTools.Cryptography
{
    /// <summary>
    /// AES with the key taken from the SHA-256 of sKey; a random IV stands in front of the cipher
    /// text.
    /// </summary>
    public class ClassCrypto
    {
        public bool bUseEncryption = false;
        public string sEngine = "AES";
        public string sKey = "";

        Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(sKey));
            return aes;
        }

        public byte[] Encrypt(byte[] data)
        {
            using (Aes aes = CreateAes())
            {
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return result;
            }
        }

        public byte[] Decrypt(byte[] data)
        {
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[aes.IV.Length];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                return aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
            }
        }
    }
}
