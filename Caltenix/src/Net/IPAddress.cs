/*
 * Turns a dotted IPv4 address into a number that keeps the order of addresses, for range checks.
 */
using System;

namespace Caltenix.Net
{
    public class IPAddress
    {
        /// <summary>
        /// "a.b.c.d" gives a*2^24 + b*2^16 + c*2^8 + d, so 10.0.0.2 &lt; 10.0.1.1. Missing and empty
        /// parts count as 0, so "192.168" is 192.168.0.0 and "" is 0. A part that is not a number
        /// (an IPv6 address, "unknown") gives -1, below every IPv4 address, so it is in no range.
        /// </summary>
        public static long EncodeIP(string IP)
        {
            string[] Parts = IP.Trim().Split('.');
            long Value = 0;
            for (int i = 0; i < 4; i++)
            {
                long Part = 0;
                if (i < Parts.Length)
                {
                    if (!long.TryParse(Parts[i], out Part) && Parts[i].Length > 0) return -1;
                }
                Value = Value * 256 + Part;
            }
            return Value;
        }
    }
}
