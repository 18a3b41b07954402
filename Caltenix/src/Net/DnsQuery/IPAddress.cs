/*
 * Tells whether a string is a literal dotted IPv4 address rather than a host name.
 */
using System;

namespace Caltenix.Net.DnsQuery
{
	public class IPAddress
	{
		/// <summary>
		/// True for four dot-separated decimal parts of 0-255, such as "10.0.0.1".
		/// </summary>
		public static bool IsValidIP(string ip)
		{
			if (ip == null)
			{
				return false;
			}
			string[] parts = ip.Split('.');
			if (parts.Length != 4)
			{
				return false;
			}
			foreach (string part in parts)
			{
				int value;
				if (part.Length == 0 || part.Length > 3 || !int.TryParse(part, System.Globalization.NumberStyles.None, null, out value) || value > 255)
				{
					return false;
				}
			}
			return true;
		}
	}
}
