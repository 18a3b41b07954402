/*
 * Hashes a string through FormsAuthentication.HashPasswordForStoringInConfigFile and returns the
 * framework's hex digest text.
 */
using System;
using System.Web;
using System.Web.Security;

namespace Braletro.Common.Helper
{
    /// <summary>
    /// Security 的摘要说明
    /// </summary>
    public class Security
    {
        /// <summary>
        /// 哈稀加密
        /// </summary>
        /// <param name="SourceData">需要加密的原字符串</param>
        /// <param name="EncryptType">加密方式</param>
        /// <returns>加密后的字符串</returns>
        public static string HashEncrypt(string SourceData, string EncryptType)
        {
            string strResult = SourceData;

            // EncryptType is lower-cased only to choose the case, and a null type throws here. Any
            // name other than md5 goes to the framework unchanged, which accepts only md5 or sha1
            // and throws for anything else.
            switch (EncryptType.ToLower())
            {
                default:
                    strResult = FormsAuthentication.HashPasswordForStoringInConfigFile(SourceData, EncryptType);
                    break;
                case "md5":
                    strResult = FormsAuthentication.HashPasswordForStoringInConfigFile(SourceData, "md5");
                    break;
            }
            return strResult;
        }
    }
}
