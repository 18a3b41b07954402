/*
 * Encrypts text into an uppercase hex string with TripleDES and reverses the process, using
 * built-in key and IV arrays unless the caller supplies its own. DesEncode puts a fixed marker in
 * front of the text before encrypting its UTF-16 bytes. DesDecode checks for that marker after
 * decrypting and throws when it is missing.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Caltenix.Security.Cryptography
{
    /// <remarks>
    /// Explain:
    ///     DES加密类
    /// </remarks>
    public class DES
    {
        public static string DesEncode(string Source)
        {
            return DesEncode(Source, null, null);
        }

        /// <summary>
        /// Each ciphertext byte becomes two uppercase hex digits, and TripleDES pads to 8-byte
        /// blocks, so the result length is a multiple of 16 characters. A null Source concatenates
        /// as empty, so only the marker is encrypted and DesDecode later returns an empty string.
        /// RegKey and RegIV replace the defaults independently of each other.
        /// </summary>
        public static string DesEncode(string Source, byte[] RegKey, byte[] RegIV)
        {
            string ByPassStr = "#$%!#^!#$^!@#%@#4234!@%!#45";
            Source = ByPassStr + Source;
            byte[] byt = Encoding.Unicode.GetBytes(Source);
            MemoryStream ms = new MemoryStream();

            byte[] _Key = new byte[] { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F, 0x20 };

            if (RegKey != null)
            {
                _Key = RegKey;
            }

            byte[] _IV = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 };

            if (RegIV != null)
            {
                _IV = RegIV;
            }

            // DES算法
            TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();

            using (CryptoStream cs = new CryptoStream(ms, desProvider.CreateEncryptor(_Key, _IV), CryptoStreamMode.Write))
            {
                cs.Write(byt, 0, byt.Length);
                cs.FlushFinalBlock();
            }

            byte[] ar = ms.ToArray();
            string ss = "";
            for (int i = 0; i < ar.Length; i++)
            {
                // ToString("X") drops leading zeros, so byte 0x0A gives "A"; the "0" prefix keeps
                // every byte at two digits.
                if (ar[i].ToString("X").Length == 1) ss += "0";
                ss += ar[i].ToString("X");
            }
            return ss;
        }

        public static string DesDecode(string Source)
        {
            return DesDecode(Source, null, null);
        }

        /// <summary>
        /// Source must hold an even number of hex digits, as produced by DesEncode with the same
        /// key and IV.
        /// </summary>
        public static string DesDecode(string Source, byte[] RegKey, byte[] RegIV)
        {
            string ByPassStr = "#$%!#^!#$^!@#%@#4234!@%!#45";
            byte[] _Key = new byte[] { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F, 0x20 };

            if (RegKey != null)
            {
                _Key = RegKey;
            }

            byte[] _IV = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 };

            if (RegIV != null)
            {
                _IV = RegIV;
            }

            int length = Source.Length / 2;

            byte[] byt = new byte[length];

            int p = 0;
            // Uri.HexUnescape returns the character at p and advances p by one when it is not a
            // '%' escape, and Uri.FromHex maps that character to 0..15. Each pass reads two digits
            // and increments i twice, so "0A" gives a = 0 * 16 + 10 = 10, stored at byt[1 / 2] =
            // byt[0]. A non-hex character makes FromHex throw.
            for (int i = 0; i < Source.Length; i++)
            {
                int a = Uri.FromHex(Uri.HexUnescape(Source, ref p));
                i++;
                a = a * 16 + Uri.FromHex(Uri.HexUnescape(Source, ref p));
                byt[i / 2] = Convert.ToByte(a);
            }
            MemoryStream ms = new MemoryStream(byt, 0, byt.Length);

            // DES算法解密
            TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();
            ICryptoTransform transform = desProvider.CreateDecryptor(_Key, _IV);
            CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Read);
            string RtnValue = new StreamReader(cs, new UnicodeEncoding()).ReadToEnd();
            ms.Close();
            cs.Close();

            // Rejects decrypted text that does not start with the marker, then strips the marker
            // so the caller gets back the original Source.
            if (!RtnValue.StartsWith(ByPassStr))
                throw new Exception("bad source");
            return RtnValue.Substring(ByPassStr.Length);
        }
    }
}
