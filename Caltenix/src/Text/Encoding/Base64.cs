/*
 * Base64 of a text's bytes in a named code page (used for MIME bodies).
 */
using System;

namespace Caltenix.Text.Encoding
{
	public class Base64
	{
		/// <summary>
		/// Encodes the text's bytes in the named encoding ("gb2312", "utf-8", ...) as base64.
		/// </summary>
		public static string Encode(string text, string encodingName)
		{
			return System.Convert.ToBase64String(System.Text.Encoding.GetEncoding(encodingName).GetBytes(text));
		}
	}
}
