/*
 * Hashes a string with the FormsAuthentication helper, which returns the hash as upper-case
 * hexadecimal. Any type name other than md5 is passed through unchanged, so the helper itself
 * rejects names it does not support by throwing.
 */
using System;
using System.Web.Security;
namespace Braletro.Common.Helper
{
    public class Security
    {
        public static string HashEncrypt(string SourceData, string EncryptType)
        {
            string encryptedHash = SourceData;
            switch (EncryptType.ToLower())
            {
                case "md5":
                    encryptedHash = FormsAuthentication.HashPasswordForStoringInConfigFile(SourceData, "md5");
                    break;
                default:
                    encryptedHash = FormsAuthentication.HashPasswordForStoringInConfigFile(SourceData, EncryptType);
                    break;
            }
            return encryptedHash;
        }
    }
}
