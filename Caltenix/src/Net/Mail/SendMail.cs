/*
 * Delivers one message straight to the mail exchanger of the recipient's domain over SMTP. Callers
 * set the sender, recipient, host identity, subject and body properties and then call Send. Send
 * takes the domain from the recipient address, looks up its MX host, connects, and runs HELO, MAIL
 * FROM, RCPT TO, DATA and QUIT, checking each reply code before the next step. The message goes
 * out as MIME multipart text, with base64 bodies in LanguageEncoding. Every command and reply is
 * added to Log, and any failure stops the exchange, fills ErrorMessage and makes Send return
 * false.
 */
using System;
using System.Web;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Caltenix.Text.Encoding;
using Caltenix.Net.DnsQuery;
using Caltenix.Net.Sockets;
using System.Collections;
using System.Globalization;

namespace Caltenix.Net.Mail
{
	/// <summary>
	/// One instance holds the settings for one message; each Send reads them all and rewrites Log
	/// and MessageID, and rewrites ServerName too when AutoGetServerName is set.
	/// </summary>
	public class SendMail 
	{
		/// <summary>
		/// Holds the reason for the last failed Send, in Chinese and including the server's reply
		/// or the exception text; a successful Send never clears it.
		/// </summary>
		string  _ErrorMessage = string.Empty;
        /// <summary>
        /// When true, Send replaces ServerName with the part of Recipient after '@', so a
        /// ServerName set by the caller is ignored.
        /// </summary>
        bool _AutoGetServerName=true;
        string  _ServerName = string.Empty;
        string  _MxAddress = string.Empty;
        /// <summary>
        /// Port used for the connection; 25 is the standard SMTP transfer port.
        /// </summary>
        int     _ServerPort = 25;
        string  _FromMail="";
		string  fromName="";
        string  _Recipient="";
        string  _RecipientName="";
        string  _ReplyMail = "";
		string 	subject = "";
        string 	body = "";
        /// <summary>
        /// Sent only when IsHtml is true, as the text/plain alternative placed before the HTML
        /// Body.
        /// </summary>
        string  _BodySwap = "";//文本类邮件内容
		bool	isHtml = false;
		/// <summary>
		/// Code page name that Send uses three ways: as the socket's text encoding, as the
		/// lowercased charset label of each body part, and as the encoding handed to Base64.Encode
		/// for the body text.
		/// </summary>
		string	languageEncoding = "GB2312";
		string  _MailEncoding="8bit";//邮件编码：7bit/8bit/base64/binary
		string  priority = "Normal";
		/// <summary>
		/// Send looks only at Count, choosing multipart/mixed when it is non-zero and
		/// multipart/alternative otherwise.
		/// </summary>
		IList   _Attachments=new ArrayList();
        /// <summary>
        /// Replaced by a new GUID string at the start of every Send, and written into the
        /// Message-ID header as the GUID, '@', then HostName.
        /// </summary>
        string  _MessageID = string.Empty;
        /// <summary>
        /// Protocol transcript rebuilt by each Send: the MessageID, server name, MX host, encoding,
        /// every command sent with its reply, and any exception text.
        /// </summary>
        public  string _Log;
        //发件人主机IP及HOST
        public  string _HostName;
        /// <summary>
        /// Written into the X-Originating-IP header with line breaks removed.
        /// </summary>
        public  string _HostIPAddress;
        public string _HostMXAddress;
        /// <summary>
        /// Goes into the Received header as the ESMTP id.
        /// </summary>
        public string _Mark;

        #region 公共属性
        /// <summary>
        /// Read-only view of _Log; it is null until the first Send and then holds only the latest
        /// call's transcript.
        /// </summary>
        public string Log
        {
            get
            {
                return _Log;
            }
        }
        //发件人主机IP及HOST
        public string HostName
        {
            // HostName is the HELO argument and also appears in the Received and Message-ID
            // headers, each time with line breaks removed.
            get
            {
                return _HostName;
            }
            set
            {
                _HostName=value;
            }
        }
        public string HostIPAddress
        {
            get
            {
                return _HostIPAddress;
            }
            set
            {
                _HostIPAddress=value;
            }
        }
        public string HostMXAddress
        {
            get
            {
                return _HostMXAddress;
            }
            set
            {
                _HostMXAddress = value;
            }
        }
        public string Mark
        {
            set
            {
                _Mark = value;
            }
            get
            {
                return _Mark;
            }
        }

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }
        public bool AutoGetServerName
        {
            get { return _AutoGetServerName;}
            set
            {
                if (value != _AutoGetServerName) _AutoGetServerName = value;
            }
        }
        public string ServerName
        {
            get { return _ServerName; }
            set { _ServerName = value; }
        }
        public string MxAddress
        {
            get { return _MxAddress; }
            set { _MxAddress = value; }
        }
        public int ServerPort
        {
            get { return _ServerPort; }
            set { _ServerPort = value; }
        } 
		public string FromMail
		{
            get { return _FromMail; }
			set 
			{
                if (value != _FromMail)_FromMail = value;
			}
		}
        public string FromName
		{
            get { return fromName; }
			set 
			{
                if (value != fromName) fromName = value;
			}
		}
        public string Recipient
		{
            get { return _Recipient; }
			set 
			{
                if (value != _Recipient) _Recipient = value;
			}
		}
        public string RecipientName
        {
            get { return _RecipientName; }
            set
            {
                if (value != _RecipientName) _RecipientName = value;
            }
        }
        public string ReplyMail
		{
            get { return _ReplyMail; }
			set 
			{
                if (value != _ReplyMail) _ReplyMail=value;
			}
		}
		public string Subject
		{
			get { return subject;}
			set 
			{
				if(value != subject)subject=value;
			}
		}
	    public string Body
	    {
            get { return body; }
		    set 
		    {
                if (value != body) body = value;
		    }
        }
        public string BodySwap
        {
            get { return _BodySwap;}
            set 
            {
                if (value != _BodySwap) _BodySwap = value;
            }
        }
        public bool IsHtml
        {
            get { return isHtml;}
            set 
            {
                if (value != isHtml)isHtml=value;
            }
        }
		public string LanguageEncoding
		{
            get { return languageEncoding; }
			set 
			{
                if (value != languageEncoding) languageEncoding = value;
			}
		}
        //邮件编码：7bit/8bit/base64/binary
		public string MailEncoding
		{
            get { return _MailEncoding; }
			set 
			{
                if (value != _MailEncoding) _MailEncoding = value;
			}
		}

		/// <summary>
		/// Write-only. The value is lowercased and mapped so that high or 1 become High, low or 5
		/// become Low, and anything else, including normal, 3 or an unknown word, becomes Normal.
		/// Send writes the result into both X-Priority and X-Importance. A null value throws at
		/// ToLower before any mapping.
		/// </summary>
		public string Priority
		{
			set 
			{
                priority = value.ToLower();
                switch (priority)
                {
                    case "high":
                        priority = "High";
                        break;
                    case "1":
                        priority = "High";
                        break;
                    case "normal":
                        priority = "Normal";
                        break;
                    case "3":
                        priority = "Normal";
                        break;
                    case "low":
                        priority = "Low";
                        break;
                    case "5":
                        priority = "Low";
                        break;
                    default:
                        priority = "Normal";
                        break;
                }
				
			}
		}
		/// <summary>
		/// Returns the live list rather than a copy, so callers add items through this reference.
		/// </summary>
		public IList Attachments
		{
            get { return _Attachments; }
		}
        public string MessageID
        {
            set
            {
                _MessageID = value;
            }
            get 
            {
                return _MessageID;
            }
        }
        #endregion
        #region 协议方法
        //发送SMTP命令
        void SendCommand(NetworkStream netStream, string sendString)
        {
            //判断网络连接是否可供写入数据
            if (!netStream.CanWrite)
                return;
            // Bytes are produced with the system default code page rather than LanguageEncoding,
            // and if the stream cannot be written the method returns without sending anything.
            byte[] sendBytes = Encoding.Default.GetBytes(sendString);
            try
            {
                //发送数据
                netStream.Write(sendBytes, 0, sendBytes.Length);
            }
            catch (System.IO.IOException IOe)
            {
                // An IOException from the write is unwrapped and its inner SocketException is
                // rethrown, so callers see the socket error itself.
                SocketException SocketE = IOe.InnerException as SocketException;
                throw (SocketE);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
        //读取SMTP响应
        string RecvResponse(NetworkStream netStream)
        {
            if (!netStream.CanRead)
                return null;//判断网络连接是否可读取

            // Reads once, at most 1460 bytes, so the result is whatever arrived in that single
            // read; null means the stream was not readable or the peer closed the connection,
            // which shows up as a zero-byte read.
            byte[] recvBytes = new byte[1460];
            string recvString = "";
          
            try
            {
                int bytesRead = netStream.Read(recvBytes, 0, 1460);
                if (bytesRead == 0)
                    return null;
                recvString = Encoding.Default.GetString(recvBytes, 0, bytesRead);
            }
            catch (System.IO.IOException IOe)
            {
                SocketException SocketE = IOe.InnerException as SocketException;
                throw (SocketE);
            }
            catch (Exception e)
            {
                throw (e);
            }
            return recvString;
        }
        /// <summary>
        /// Takes the three-digit SMTP reply code from the start of a reply, for example 250 from
        /// "250 OK". A reply shorter than three characters comes back whole, so it fails every code
        /// comparison in Send.
        /// </summary>
        private string GetCommandHead(string ReceiveData)
        {
            if (ReceiveData.Length < 3)
            {
                return ReceiveData;
            }
            else
            {
                return ReceiveData.Substring(0, 3);
            }
            
        }
        //去除命令行及邮件头字段中的回车换行符
        private static string RemoveLineBreaks(string value)
        {
            // Null passes through unchanged; otherwise every CR and LF is dropped, so an address,
            // name or subject stays on its own single command or header line.
            if (value == null)
            {
                return value;
            }
            return value.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }
        #endregion
        /// <summary>
        /// Returns true only when every reply code matched and QUIT was acknowledged. On false,
        /// ErrorMessage names the failed step and Log holds the transcript up to that point. The
        /// outer catch covers steps before the connection, such as the address split, MX lookup and
        /// encoding lookup, while the inner catch also writes the exception into Log.
        /// </summary>
        public bool Send()
        {
           
            try
            {
                //初始化Log值
                _Log = string.Empty;
                //创建MessageID值
                MessageID = Guid.NewGuid().ToString();
                _Log = _Log+"Create MessageID:"+MessageID+"\r\n";
                if (AutoGetServerName)
                {
                    //自动获取收件人主机地址
                    ServerName = Recipient.Substring(Recipient.IndexOf("@") + 1);
                }
                // Only an empty result stops here, for example when Recipient ends in '@'.
                if (ServerName ==string.Empty)
                {
                    ErrorMessage="发送失败，主机地址有误，错误的主机名称为：<"+ServerName+">";
                    return false;
                }
                _Log = _Log + "GetServerNameByMailAddress:" + ServerName + "\r\n";
                //获取收件人邮件服务器MX地址
                string[] MxStrArray = DnsMx.GetMXRecords(ServerName);
                // Only the first entry returned by DnsMx.GetMXRecords is used. An empty string
                // there ends Send with false, and an empty array throws an index exception, which
                // the outer catch turns into false.
                MxAddress=MxStrArray[0];
                if (MxAddress == string.Empty)
                {
                    ErrorMessage = "发送失败，MX地址获取失败，错误的MX地址为：<" + MxAddress + ">";
                    return false;
                }
                _Log = _Log + "GetMxAddress:" + MxAddress + "\r\n";
                #region Socket初始化
                // The socket is configured before Connect with 128-byte buffers and 10-second send
                // and receive timeouts for the command exchange.
                TcpSocket client = new TcpSocket();
                //查看是否可以获得语系信息
                if (System.Text.Encoding.GetEncoding(LanguageEncoding) != null)
                {
                    // Encoding.GetEncoding throws for an unknown name instead of returning null,
                    // so a bad LanguageEncoding reaches the outer catch and Send returns false
                    // before any connection is made.
                    client.Encoding = System.Text.Encoding.GetEncoding(LanguageEncoding);
                }
                _Log = _Log + "GetEncoding:" + client.Encoding.EncodingName + "\r\n";
                client.ReceiveBufferSize = 128;
                client.SendBufferSize = 128;
                client.ReceiveTimeout = 10000;
                client.SendTimeout = 10000;
                #endregion
               
                // From here on the socket exists, so exceptions are recorded in Log as well as
                // ErrorMessage. The send time is built once from invariant day and month names,
                // the day, month and year, then the UTC time and a +0000 zone, and it is
                // reused in the Received and Date headers.
                try
                {
                    //生成发送时间
                    string DateFormat =DateTime.UtcNow.ToString("ddd, dd MMM yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo) + " +0000";//生成时间格式
                    
                    _Log = _Log + "Connect Server:" + MxAddress + ":" + ServerPort + "\r\n";

                    string RecvString;
                    // A literal IP address is parsed and passed as an IPAddress; anything else
                    // goes to Connect as a host name. The string Connect returns is treated as the
                    // server greeting.
                    if (Caltenix.Net.DnsQuery.IPAddress.IsValidIP(MxAddress))
                    {
                        RecvString = client.Connect(System.Net.IPAddress.Parse(MxAddress), ServerPort);
                    }
                    else
                    {
                        RecvString = client.Connect(MxAddress, ServerPort);
                    }
                    
                    _Log = _Log + RecvString + "\r\n";
                    string RecvCommandHead = GetCommandHead(RecvString);
                    // 220 is the normal greeting; 250 and 251 are accepted here as well.
                    if (RecvCommandHead !="220" && RecvCommandHead !="250" && RecvCommandHead !="251")
                    {
                        ErrorMessage = "连接MX主机时发生错误，MX主机返回的信息为：<" + RecvString + ">";
                        return false;
                    }
                    #region 发送HELO命令
                    // HELO identifies this host by HostName. Each step logs the command, sends it,
                    // logs the reply and compares the reply's first three characters, and the
                    // steps that follow repeat this pattern.
                    string sendCommand = string.Format("HELO {0}\r\n", RemoveLineBreaks(HostName));
                    _Log = _Log + "SendCommand:" + sendCommand;
                    RecvString = client.SendCommand(sendCommand);
                    _Log = _Log + RecvString + "\r\n";
                    RecvCommandHead = GetCommandHead(RecvString);
                    if (RecvCommandHead != "250")
                    {
                        ErrorMessage = "发送HELO指令时出错，MX主机返回的信息为：<" + RecvString + ">";
                        return false;
                    }
                    #endregion
                    #region 发送FROM指令
                    sendCommand = string.Format("MAIL FROM: <{0}>\r\n", RemoveLineBreaks(FromMail));
                    _Log = _Log + "SendCommand:" + sendCommand;
                    RecvString = client.SendCommand(sendCommand);
                    _Log = _Log + RecvString + "\r\n";
                    RecvCommandHead = GetCommandHead(RecvString);
                    if (RecvCommandHead != "250")
                    {
                        ErrorMessage = "发送MAIL FROM指令时出错，MX主机返回的信息为：<" + RecvString + ">";
                        return false;
                    }
                    #endregion
                    #region 发送To指令
                    // Exactly one recipient is sent, and only a 250 reply counts as success; 251
                    // is rejected at this step.
                    sendCommand = string.Format("RCPT TO: <{0}>\r\n",RemoveLineBreaks(Recipient));
                    _Log = _Log + "SendCommand:" + sendCommand;
                    RecvString = client.SendCommand(sendCommand);
                    _Log =_Log+ RecvString + "\r\n";
                    RecvCommandHead = GetCommandHead(RecvString);
                    if (RecvCommandHead != "250")
                    {
                        ErrorMessage = "发送RCPT TO指令时出错，MX主机返回的信息为：<"+RecvString+">";
                        return false;
                    }
                    #endregion
                    #region 发送Data指令
                    sendCommand = "Data\r\n";
                    _Log = _Log + "SendCommand:" + sendCommand;
                    RecvString = client.SendCommand(sendCommand);
                    _Log = _Log + RecvString + "\r\n";
                    RecvCommandHead = GetCommandHead(RecvString);
                    // 354 means the server is ready to receive the message text; any other code
                    // ends Send before headers are built.
                    if (RecvCommandHead != "354")
                    {
                        ErrorMessage = "发送Data指令时出错，MX主机返回的信息为：<" + RecvString + ">";
                        return false;
                    }
                    #endregion
                    #region 组织邮件头和信件内容
                    // Headers and body are gathered into one string and sent with a single
                    // SendCommand once DATA has been acknowledged.
                    sendCommand = string.Empty;

                    //若Reply－To地方不为空
                    if (ReplyMail != string.Empty)
                    {
                        sendCommand = sendCommand + string.Format("Reply-To: <{0}>\r\n", RemoveLineBreaks(ReplyMail));
                    }
                    // HostName, Mark, Recipient and the send time fill this Received line, with
                    // Mark serving as the ESMTP id.
                    sendCommand = sendCommand + string.Format("Received: from webserver by {0}(Coremail) with ESMTP id {2} for <{3}>; {4}\r\n", RemoveLineBreaks(HostName), RemoveLineBreaks(HostIPAddress), RemoveLineBreaks(Mark), RemoveLineBreaks(Recipient), DateFormat);
                    sendCommand = sendCommand + "X-Originating-IP: [" + RemoveLineBreaks(HostIPAddress) + "]\r\n";
                    // Without a FromName the address appears twice, once quoted as the display
                    // name and once in angle brackets; the To header below follows the same rule
                    // with RecipientName.
                    if (FromName != string.Empty)
                    {
                        sendCommand = sendCommand + "From: " + RemoveLineBreaks(FromName) + " <" + RemoveLineBreaks(FromMail) + ">\r\n";
                    }
                    else
                    {
                        sendCommand = sendCommand + "From: \"" + RemoveLineBreaks(FromMail) + "\" <" + RemoveLineBreaks(FromMail) + ">\r\n";
                    }
                    if (RecipientName != string.Empty)
                    {
                        sendCommand = sendCommand + "To: " + RemoveLineBreaks(RecipientName) + " <" + RemoveLineBreaks(Recipient) + ">\r\n";
                    }
                    else
                    {
                        sendCommand = sendCommand + "To: \"" + RemoveLineBreaks(Recipient) + "\" <" + RemoveLineBreaks(Recipient) + ">\r\n";
                    }
                    sendCommand = sendCommand + "Subject: " + RemoveLineBreaks(Subject) + "\r\n";
                    sendCommand = sendCommand + "Date: " + DateFormat + "\r\n";
                    sendCommand = sendCommand + "Message-ID: <"+RemoveLineBreaks(MessageID)+"@"+RemoveLineBreaks(HostName)+">\r\n";
                    sendCommand = sendCommand + "MIME-Version: 1.0\r\n";
                    // The multipart type depends only on whether Attachments has items, and the
                    // boundary declared next is the same fixed string used by every part separator
                    // below.
                    if (Attachments.Count > 0)
                    {
                        sendCommand = sendCommand + "Content-type:multipart/mixed;";
                    }
                    else
                    {
                        sendCommand = sendCommand + "Content-type:multipart/alternative;";
                    }
                    sendCommand = sendCommand + "\r\n\tBoundary=\"----=_NextPart_000_0043_01C5FF37.803A8490\"\r\n";
                    sendCommand=sendCommand+"X-mailer: Caltenix.SendMail\r\n";
                    sendCommand=sendCommand+"";
                    sendCommand = sendCommand + "X-Priority:" + priority + "\r\n";
                    sendCommand = sendCommand + "X-Importance:" + priority + "\r\n";
                    // This blank line ends the header block; everything after it is the message
                    // body.
                    sendCommand=sendCommand+"\r\n";
                    // HTML mail carries two parts: the plain text from BodySwap first and the HTML
                    // from Body second, each labelled with the LanguageEncoding charset and
                    // base64-encoded in it. Plain mail carries only Body, as text/plain.
                    if (IsHtml)
                    {
                        sendCommand=sendCommand+"This is a multi-part message in MIME format.\r\n\r\n";
                        // Each part begins with two hyphens followed by the declared boundary,
                        // which is why these lines have two more hyphens than the Boundary
                        // parameter.
                        sendCommand=sendCommand+"------=_NextPart_000_0043_01C5FF37.803A8490\r\n";
                        sendCommand = sendCommand + "Content-Type: text/plain;\r\n";
                        sendCommand = sendCommand + "\tcharset=\"" + LanguageEncoding.ToLower() + "\"\r\n";
                        sendCommand = sendCommand + "Content-Transfer-Encoding: base64\r\n\r\n\r\n";
                        sendCommand = sendCommand + Base64.Encode(BodySwap, LanguageEncoding) + "\r\n";
                        sendCommand = sendCommand + "------=_NextPart_000_0043_01C5FF37.803A8490\r\n";
                        sendCommand = sendCommand + "Content-Type: text/html;\r\n";
                        sendCommand = sendCommand + "\tcharset=\"" + LanguageEncoding.ToLower() + "\"\r\n";
                        sendCommand = sendCommand + "Content-Transfer-Encoding: base64\r\n\r\n\r\n";
                        sendCommand = sendCommand + Base64.Encode(Body, LanguageEncoding) + "\r\n";
                    }
                    else
                    {
                        sendCommand = sendCommand + "------=_NextPart_000_0043_01C5FF37.803A8490\r\n";
                        sendCommand = sendCommand + "Content-Type: text/plain;\r\n";
                        sendCommand = sendCommand + "\tcharset=\"" + LanguageEncoding.ToLower() + "\"\r\n";
                        sendCommand = sendCommand + "Content-Transfer-Encoding: base64\r\n\r\n\r\n";
                        sendCommand = sendCommand + Base64.Encode(Body, LanguageEncoding) + "\r\n";
                    }
                    // The two trailing hyphens close the multipart body, and the line holding a
                    // single dot then ends the DATA section as SMTP requires.
                    sendCommand = sendCommand + "------=_NextPart_000_0043_01C5FF37.803A8490--\r\n";
                    //信件结束标志
                    sendCommand = sendCommand + "\r\n.\r\n";
                    #endregion
                    #region 发送邮件内容
                    //增加超时时间
                    client.ReceiveTimeout=60000;
                    // Sixty seconds allows for sending the whole body and for the server to
                    // process it before replying, which can take longer than a command reply.
                    client.SendTimeout=60000;

                    _Log = _Log + "SendMailData:" + sendCommand;
                    RecvString = client.SendCommand(sendCommand);
                    _Log = _Log + RecvString + "\r\n";
                    RecvCommandHead = GetCommandHead(RecvString);
                    //暂时复位超时时间
                    client.ReceiveTimeout=10000;
                    // Timeouts return to 10 seconds before the reply code is checked, so this also
                    // happens when the message was rejected.
                    client.SendTimeout=10000;
                    #endregion
                    #region 判断返回信息
                    // 250 after the terminating dot means the server accepted the message.
                    if (RecvCommandHead != "250")
                    {
                        ErrorMessage = "发送邮件主体数据时出错，MX主机返回的信息为：<" + RecvString + ">";
                        return false;
                    }
                    #endregion
                    #region 发送Quit指令
                    sendCommand = "Quit\r\n";
                    _Log = _Log + "SendCommand:" + sendCommand;
                    RecvString = client.SendCommand(sendCommand);
                    _Log = _Log + RecvString + "\r\n";
                    RecvCommandHead = GetCommandHead(RecvString);
                    // 221 is the standard closing reply; 250 is accepted too.
                    if (RecvCommandHead != "221" && RecvCommandHead != "250")
                    {
                        ErrorMessage = "发送Quit指令时出错，MX主机返回的信息为：<" + RecvString + ">";
                        return false;
                    }
                    #endregion
                }
                catch (Exception Err)
                {
                    // Err.ToString includes the stack trace, and the full text goes into both Log
                    // and ErrorMessage.
                    _Log = _Log + "Error:" + Err.ToString()+ "\r\n";
                    ErrorMessage = "邮件发送任务出现异常错误，错误信息为：<" + Err.ToString() + ">";
                    return false;
                }
                finally
                {
                    //结束发送
                    client.Close();
                }
                //Send 成功
            }
            catch (Exception Err)
            {
                // Only failures from the steps before the socket try block land here, and Log gets
                // no entry for them.
                ErrorMessage = "连接主机失败：" + Err.ToString();
                return false;
            }
            // Reached only after QUIT was acknowledged and the socket was closed.
            return true;
        }

	}
}
