/*
 * Turns a dotted IPv4 address into a number that keeps the order of addresses, for range checks.
 */
using System;

namespace Caltenix.Net
{
    public class IPAddress
    {
        /// <summary>
        /// "a.b.c.d" gives a*2^24 + b*2^16 + c*2^8 + d, so 10.0.0.2 &lt; 10.0.1.1. Missing parts
        /// and parts that are not numbers (an empty line of a block list, an IPv6 address) count as 0,
        /// so "192.168" is 192.168.0.0 and "" is 0.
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
                    long.TryParse(Parts[i], out Part);
                }
                Value = Value * 256 + Part;
            }
            return Value;
        }
    }
}
