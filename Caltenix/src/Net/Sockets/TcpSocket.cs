/*
 * A line-oriented TCP client for text protocols such as SMTP: Connect returns the server's
 * greeting and SendCommand writes one command and returns the server's reply. A reply is read
 * line by line while a line continues it ("250-..."), and is returned without the final CRLF.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Caltenix.Net.Sockets
{
	public class TcpSocket
	{
		TcpClient _Client = new TcpClient();
		NetworkStream _Stream;
		StreamReader _Reader;
		System.Text.Encoding _Encoding = System.Text.Encoding.Default;

		public System.Text.Encoding Encoding
		{
			get { return _Encoding; }
			set { _Encoding = value; }
		}

		public int ReceiveBufferSize
		{
			set { _Client.ReceiveBufferSize = value; }
		}

		public int SendBufferSize
		{
			set { _Client.SendBufferSize = value; }
		}

		public int ReceiveTimeout
		{
			set { _Client.ReceiveTimeout = value; }
		}

		public int SendTimeout
		{
			set { _Client.SendTimeout = value; }
		}

		public string Connect(System.Net.IPAddress address, int port)
		{
			_Client.Connect(address, port);
			return Open();
		}

		public string Connect(string host, int port)
		{
			_Client.Connect(host, port);
			return Open();
		}

		string Open()
		{
			_Stream = _Client.GetStream();
			_Reader = new StreamReader(_Stream, _Encoding);
			return ReadReply();
		}

		/// <summary>
		/// Sends the text as given (the caller adds the CRLF) and returns the reply.
		/// </summary>
		public string SendCommand(string command)
		{
			byte[] data = _Encoding.GetBytes(command);
			_Stream.Write(data, 0, data.Length);
			_Stream.Flush();
			return ReadReply();
		}

		string ReadReply()
		{
			// ReceiveTimeout is read here because it may change between commands.
			_Stream.ReadTimeout = _Client.ReceiveTimeout > 0 ? _Client.ReceiveTimeout : System.Threading.Timeout.Infinite;
			StringBuilder reply = new StringBuilder();
			string line;
			while ((line = _Reader.ReadLine()) != null)
			{
				if (reply.Length > 0)
				{
					reply.Append("\r\n");
				}
				reply.Append(line);
				if (line.Length < 4 || line[3] != '-')
				{
					break;
				}
			}
			return reply.ToString();
		}

		public void Close()
		{
			if (_Stream != null)
			{
				_Stream.Close();
			}
			_Client.Close();
		}
	}
}
