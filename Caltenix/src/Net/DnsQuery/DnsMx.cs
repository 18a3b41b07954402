/*
 * Looks up the mail exchangers of a domain with one DNS MX query over UDP to the first
 * nameserver named in /etc/resolv.conf (127.0.0.1 when none is named).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Caltenix.Net.DnsQuery
{
	public class DnsMx
	{
		/// <summary>
		/// MX host names of the domain, lowest preference first; { "" } when the domain has none.
		/// </summary>
		public static string[] GetMXRecords(string domain)
		{
			byte[] query = BuildQuery(domain);
			byte[] reply;
			using (UdpClient udp = new UdpClient())
			{
				udp.Client.ReceiveTimeout = 5000;
				udp.Connect(GetNameServer(), 53);
				udp.Send(query, query.Length);
				System.Net.IPEndPoint from = null;
				reply = udp.Receive(ref from);
			}
			List<KeyValuePair<int, string>> records = new List<KeyValuePair<int, string>>();
			int qd = (reply[4] << 8) | reply[5];
			int an = (reply[6] << 8) | reply[7];
			int pos = 12;
			for (int i = 0; i < qd; i++)
			{
				ReadName(reply, ref pos);
				pos += 4;
			}
			for (int i = 0; i < an; i++)
			{
				ReadName(reply, ref pos);
				int type = (reply[pos] << 8) | reply[pos + 1];
				int length = (reply[pos + 8] << 8) | reply[pos + 9];
				pos += 10;
				if (type == 15)
				{
					int p = pos + 2;
					records.Add(new KeyValuePair<int, string>((reply[pos] << 8) | reply[pos + 1], ReadName(reply, ref p)));
				}
				pos += length;
			}
			if (records.Count == 0)
			{
				return new string[] { string.Empty };
			}
			records.Sort(delegate(KeyValuePair<int, string> a, KeyValuePair<int, string> b) { return a.Key.CompareTo(b.Key); });
			string[] hosts = new string[records.Count];
			for (int i = 0; i < hosts.Length; i++)
			{
				hosts[i] = records[i].Value;
			}
			return hosts;
		}

		static string GetNameServer()
		{
			if (File.Exists("/etc/resolv.conf"))
			{
				foreach (string line in File.ReadAllLines("/etc/resolv.conf"))
				{
					string[] parts = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length >= 2 && parts[0] == "nameserver")
					{
						return parts[1];
					}
				}
			}
			return "127.0.0.1";
		}

		static byte[] BuildQuery(string domain)
		{
			MemoryStream ms = new MemoryStream();
			int id = new Random().Next(0xFFFF);
			// header: id, recursion desired, one question
			ms.Write(new byte[] { (byte)(id >> 8), (byte)id, 1, 0, 0, 1, 0, 0, 0, 0, 0, 0 }, 0, 12);
			foreach (string label in domain.Trim('.').Split('.'))
			{
				byte[] b = Encoding.ASCII.GetBytes(label);
				ms.WriteByte((byte)b.Length);
				ms.Write(b, 0, b.Length);
			}
			// end of name, QTYPE MX (15), QCLASS IN (1)
			ms.Write(new byte[] { 0, 0, 15, 0, 1 }, 0, 5);
			return ms.ToArray();
		}

		static string ReadName(byte[] data, ref int pos)
		{
			StringBuilder name = new StringBuilder();
			int p = pos;
			bool jumped = false;
			while (data[p] != 0)
			{
				if ((data[p] & 0xC0) == 0xC0)
				{
					if (!jumped)
					{
						pos = p + 2;
					}
					jumped = true;
					p = ((data[p] & 0x3F) << 8) | data[p + 1];
					continue;
				}
				if (name.Length > 0)
				{
					name.Append('.');
				}
				name.Append(Encoding.ASCII.GetString(data, p + 1, data[p]));
				p += data[p] + 1;
			}
			if (!jumped)
			{
				pos = p + 1;
			}
			return name.ToString();
		}
	}
}
