/*
 * Holds the metadata of one music item and converts it between three forms: an XML string, the
 * object, and an HTML panel. GetXml writes each property as a child element of a Music root, and
 * GetEntity reads the same elements back by XPath, so both must use the same names. GetHtml fills
 * empty fields with display placeholders on the passed object itself, then builds a Windows Media
 * Player object and a two-column block of picture, player and labelled fields. The nested
 * Dictionary class exposes fixed code-to-label tables that its static constructor builds once.
 */
using System;
using System.Collections;
using System.Xml;
using Braletro.Common;
using Caltenix.DataType;
using Caltenix.Text;

namespace Braletro.Blog.PostType
{
	/// <summary>
	/// Music 的摘要说明
	/// </summary>
	public class Music
	{
		#region 属性

		private string m_Name;
		/// <summary> 
		/// 音乐名称
		/// </summary> 
		public string Name
		{
			set { m_Name = value; }
			get { return m_Name; }
		}

		private string m_Url;
		/// <summary> 
		/// 音频地址
		/// </summary> 
		public string Url
		{
			set { m_Url = value; }
			get { return m_Url; }
		}

		private string m_MimeType;
		/// <summary> 
		/// 音频类型
		/// </summary> 
		public string MimeType
		{
			set { m_MimeType = value; }
			get { return m_MimeType; }
		}

		/// <summary>
		/// Kept as text rather than a number. GetHtml prints it unchanged, and uses the unknown
		/// placeholder when it is empty.
		/// </summary>
		private string m_PlayTime;
		/// <summary> 
		/// 播放时间
		/// </summary> 
		public string PlayTime
		{
			set { m_PlayTime = value; }
			get { return m_PlayTime; }
		}

        /// <summary>
        /// Image shown above the player. When it is empty, GetHtml replaces it with the site's
        /// default music picture under AppSetting.AppUrl.
        /// </summary>
        private string m_Pictorial;
		/// <summary> 
		/// 配图
		/// </summary> 
		public string Pictorial
		{
			set { m_Pictorial = value; }
			get { return m_Pictorial; }
		}

		private string m_Artist;
		/// <summary> 
		/// 艺术家
		/// </summary> 
		public string Artist
		{
			set { m_Artist = value; }
			get { return m_Artist; }
		}

		private string m_Composer;
		/// <summary> 
		/// 作曲
		/// </summary> 
		public string Composer
		{
			set { m_Composer = value; }
			get { return m_Composer; }
		}

		private string m_WriteWord;
		/// <summary> 
		/// 作词
		/// </summary> 
		public string WriteWord
		{
			set { m_WriteWord = value; }
			get { return m_WriteWord; }
		}

		/// <summary>
		/// Stored as a short so that GetHtml can build the star image name from it, as level3.gif
		/// for a rating of 3.
		/// </summary>
		private short m_Rating;
		/// <summary> 
		/// 评级
		/// </summary> 
		public short Rating
		{
			set { m_Rating = value; }
			get { return m_Rating; }
		}

		private string m_Album;
		/// <summary> 
		/// 专辑名称
		/// </summary> 
		public string Album
		{
			set { m_Album = value; }
			get { return m_Album; }
		}

		private string m_IssueYear;
		/// <summary> 
		/// 发行年代
		/// </summary> 
		public string IssueYear
		{
			set { m_IssueYear = value; }
			get { return m_IssueYear; }
		}

		/// <summary>
		/// Free text in the object. GetHtml prints it as stored, so a code such as Jazz is not
		/// mapped through Dictionary.Genre.
		/// </summary>
		private string m_Genre;
		/// <summary> 
		/// 风格类型
		/// </summary> 
		public string Genre
		{
			set { m_Genre = value; }
			get { return m_Genre; }
		}

		private string m_Feel;
		/// <summary> 
		/// 感觉
		/// </summary> 
		public string Feel
		{
			set { m_Feel = value; }
			get { return m_Feel; }
		}

		/// <summary>
		/// Lyrics text. GetHtml shows it encoded inside a textarea and substitutes a no-lyrics
		/// message when it is empty.
		/// </summary>
		private string m_USLT;
		/// <summary> 
		/// 歌词
		/// </summary> 
		public string USLT
		{
			set { m_USLT = value; }
			get { return m_USLT; }
		}

		private string m_Encoded;
		/// <summary> 
		/// 编码器
		/// </summary> 
		public string Encoded
		{
			set { m_Encoded = value; }
			get { return m_Encoded; }
		}

		private string m_Encode;
		/// <summary> 
		/// 编码格式
		/// </summary> 
		public string Encode
		{
			set { m_Encode = value; }
			get { return m_Encode; }
		}

		private string m_Kbit;
		/// <summary> 
		/// 比特率
		/// </summary> 
		public string Kbit
		{
			set { m_Kbit = value; }
			get { return m_Kbit; }
		}

		private string m_Hz;
		/// <summary> 
		/// 采样数
		/// </summary> 
		public string Hz
		{
			set { m_Hz = value; }
			get { return m_Hz; }
		}

		/// <summary>
		/// Channel description. GetHtml turns the code stereo into its Chinese label, which matches
		/// the only entry of Dictionary.Sound.
		/// </summary>
		private string m_Sound;
		/// <summary> 
		/// 声道数
		/// </summary> 
		public string Sound
		{
			set { m_Sound = value; }
			get { return m_Sound; }
		}

		#endregion

        #region 字典

        /// <summary>
        /// Seven static lookup tables that map stored codes to display labels; none of the Music
        /// methods here read them. The public getters return the live Hashtable instances, so code
        /// that adds or removes entries changes them for every caller in the application domain.
        /// </summary>
        public class Dictionary
        {
            private static Hashtable _MimeType;
            /// <summary>
            /// 文件类型
            /// </summary>
            public static Hashtable MimeType
            {
                get { return Music.Dictionary._MimeType; }
            }
            private static void MimeTypeInit()
            {
                // Each Init method builds a new Hashtable with Add, which throws ArgumentException
                // on a repeated key, so every key in one table must be distinct. Lookups use the
                // default comparer and are case-sensitive, so a genre lookup for Punk misses the
                // punk entry.
                _MimeType = new Hashtable();
                _MimeType.Add("midi", "MIDI");
                _MimeType.Add("wav", "Wav");
                _MimeType.Add("mp3", "MP3");
                _MimeType.Add("ra", "RA/RM");
                _MimeType.Add("wma", "WMA/WMV");
                _MimeType.Add("ogg", "OGG");
                _MimeType.Add("aac", "AAc");
            }

            private static Hashtable _Genre;
            /// <summary>
            /// 流派
            /// </summary>
            public static Hashtable Genre
            {
                get { return Music.Dictionary._Genre; }
            }
            private static void GenreInit()
            {
                _Genre = new Hashtable();
                _Genre.Add("Jazz", "爵士");
                _Genre.Add("Blues", "蓝调");
                _Genre.Add("Folk", "民谣");
                _Genre.Add("Pop", "流行音乐");
                _Genre.Add("Country", "乡村音乐");
                _Genre.Add("Rock", "摇滚");
                _Genre.Add("Heavy", "重金属");
                _Genre.Add("R&B", "节奏蓝调");
                _Genre.Add("Funk", "疯克");
                _Genre.Add("Hip-hop", "Hip-hop");
                _Genre.Add("Rap", "饶舌");
                _Genre.Add("Dance&DJ", "舞曲");
                _Genre.Add("Raggae", "雷鬼");
                _Genre.Add("Fushion", "融合风格");
                _Genre.Add("punk", "朋克");
            }

            private static Hashtable _Feel;
            /// <summary>
            /// 心情
            /// </summary>
            public static Hashtable Feel
            {
                get { return Music.Dictionary._Feel; }
            }
            private static void FeelInit()
            {
                _Feel = new Hashtable();
                _Feel.Add("happy", "快乐");
                _Feel.Add("serenity", "平静");
            }

            private static Hashtable _Encode;
            /// <summary>
            /// 编码格式
            /// </summary>
            public static Hashtable Encode
            {
                get { return Music.Dictionary._Encode; }
            }
            private static void EncodeInit()
            {
                _Encode = new Hashtable();
                _Encode.Add("mpeg1.0", "MPEG1.0");
            }

            private static Hashtable _Kbit;
            /// <summary>
            /// 比特率
            /// </summary>
            public static Hashtable Kbit
            {
                get { return Music.Dictionary._Kbit; }
            }
            private static void KbitInit()
            {
                _Kbit = new Hashtable();
                _Kbit.Add("128", "128Kbit");
            }

            private static Hashtable _Hz;
            /// <summary>
            /// 采样数
            /// </summary>
            public static Hashtable Hz
            {
                get { return Music.Dictionary._Hz; }
            }
            private static void HzInit()
            {
                _Hz = new Hashtable();
                _Hz.Add("44100", "44100Hz");
            }

            private static Hashtable _Sound;
            /// <summary>
            /// 声道数
            /// </summary>
            public static Hashtable Sound
            {
                get { return Music.Dictionary._Sound; }
            }
            private static void SoundInit()
            {
                _Sound = new Hashtable();
                _Sound.Add("stereo", "立体声");
            }

            /// <summary>
            /// The runtime runs this static constructor once, before the first access to any static
            /// member, so all seven tables exist before any getter returns and a getter never
            /// yields null. If one Init throws, the type fails to initialize and every later access
            /// throws TypeInitializationException.
            /// </summary>
            static Dictionary()
            {
                MimeTypeInit();
                GenreInit();
                FeelInit();
                EncodeInit();
                KbitInit();
                HzInit();
                SoundInit();
            }
        }
        #endregion

        #region 数据方法

        /// <summary>
		/// 实体化对象
		/// </summary>
		/// <param name="Xml">数据</param>
		/// <returns>实体化对象</returns>
		public static Music GetEntity(string Xml)
		{
			// Parses a string produced by GetXml. LoadXml throws XmlException on malformed input,
			// and every element read below must exist: SelectSingleNode returns null for a missing
			// one, and reading InnerXml then throws NullReferenceException, so XML that lacks,
			// say, the Pictorial element cannot be loaded.
			Music _Entity = new Music();
			XmlDocument _XmlDocument = new XmlDocument();
			_XmlDocument.LoadXml(Xml);

			// InnerXml returns the content still in its escaped markup form. Each value then goes
			// through XmlContent.Decode, paired with the XmlContent.Encode that GetXml applies to
			// the same field.
			_Entity.Name = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Name").InnerXml);
			_Entity.Url = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Url").InnerXml);
			_Entity.MimeType = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/MimeType").InnerXml);
			_Entity.PlayTime = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/PlayTime").InnerXml);
            _Entity.Pictorial = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Pictorial").InnerXml);
			_Entity.Artist = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Artist").InnerXml);
			_Entity.Composer = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Composer").InnerXml);
			_Entity.WriteWord = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/WriteWord").InnerXml);
			// Rating is the only field converted from text here, through the Caltenix ranged
			// ToInt16 with the arguments 0, 5 and 0. GetXml writes it back as plain digits.
			_Entity.Rating = Caltenix.DataType.Convert.ToInt16(XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Rating").InnerXml), 0, 5, 0);
			_Entity.Album = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Album").InnerXml);
			_Entity.IssueYear = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/IssueYear").InnerXml);
			_Entity.Genre = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Genre").InnerXml);
			_Entity.Feel = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Feel").InnerXml);
			_Entity.USLT = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/USLT").InnerXml);
			_Entity.Encoded = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Encoded").InnerXml);
			_Entity.Encode = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Encode").InnerXml);
			_Entity.Kbit = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Kbit").InnerXml);
			_Entity.Hz = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Hz").InnerXml);
			_Entity.Sound = XmlContent.Decode(_XmlDocument.SelectSingleNode("/Music/Sound").InnerXml);
			return _Entity;
		}

		/// <summary>
		/// 生成XML数据
		/// </summary>
		/// <param name="Entity">实体对象</param>
		/// <returns>数据</returns>
		public static string GetXml(Music Entity)
		{
			// Builds the XML by concatenation rather than through an XmlWriter, so well-formed
			// output rests on XmlContent.Encode escaping each string value. The element order
			// matches GetEntity, although GetEntity finds elements by path and does not depend on
			// order.
			System.Text.StringBuilder _StringBuilder = new System.Text.StringBuilder();
			_StringBuilder.Append("<Music>");
			_StringBuilder.Append("<Name>"); _StringBuilder.Append(XmlContent.Encode(Entity.Name)); _StringBuilder.Append("</Name>");
			_StringBuilder.Append("<Url>"); _StringBuilder.Append(XmlContent.Encode(Entity.Url)); _StringBuilder.Append("</Url>");
			_StringBuilder.Append("<MimeType>"); _StringBuilder.Append(XmlContent.Encode(Entity.MimeType)); _StringBuilder.Append("</MimeType>");
			_StringBuilder.Append("<PlayTime>"); _StringBuilder.Append(XmlContent.Encode(Entity.PlayTime)); _StringBuilder.Append("</PlayTime>");
            _StringBuilder.Append("<Pictorial>"); _StringBuilder.Append(XmlContent.Encode(Entity.Pictorial)); _StringBuilder.Append("</Pictorial>");
			_StringBuilder.Append("<Artist>"); _StringBuilder.Append(XmlContent.Encode(Entity.Artist)); _StringBuilder.Append("</Artist>");
			_StringBuilder.Append("<Composer>"); _StringBuilder.Append(XmlContent.Encode(Entity.Composer)); _StringBuilder.Append("</Composer>");
			_StringBuilder.Append("<WriteWord>"); _StringBuilder.Append(XmlContent.Encode(Entity.WriteWord)); _StringBuilder.Append("</WriteWord>");
			// Rating is appended as a number through StringBuilder.Append(short). This gives plain
			// decimal digits, such as 4, that need no escaping.
			_StringBuilder.Append("<Rating>"); _StringBuilder.Append(Entity.Rating); _StringBuilder.Append("</Rating>");
			_StringBuilder.Append("<Album>"); _StringBuilder.Append(XmlContent.Encode(Entity.Album)); _StringBuilder.Append("</Album>");
			_StringBuilder.Append("<IssueYear>"); _StringBuilder.Append(XmlContent.Encode(Entity.IssueYear)); _StringBuilder.Append("</IssueYear>");
			_StringBuilder.Append("<Genre>"); _StringBuilder.Append(XmlContent.Encode(Entity.Genre)); _StringBuilder.Append("</Genre>");
			_StringBuilder.Append("<Feel>"); _StringBuilder.Append(XmlContent.Encode(Entity.Feel)); _StringBuilder.Append("</Feel>");
			_StringBuilder.Append("<USLT>"); _StringBuilder.Append(XmlContent.Encode(Entity.USLT)); _StringBuilder.Append("</USLT>");
			_StringBuilder.Append("<Encoded>"); _StringBuilder.Append(XmlContent.Encode(Entity.Encoded)); _StringBuilder.Append("</Encoded>");
			_StringBuilder.Append("<Encode>"); _StringBuilder.Append(XmlContent.Encode(Entity.Encode)); _StringBuilder.Append("</Encode>");
			_StringBuilder.Append("<Kbit>"); _StringBuilder.Append(XmlContent.Encode(Entity.Kbit)); _StringBuilder.Append("</Kbit>");
			_StringBuilder.Append("<Hz>"); _StringBuilder.Append(XmlContent.Encode(Entity.Hz)); _StringBuilder.Append("</Hz>");
			_StringBuilder.Append("<Sound>"); _StringBuilder.Append(XmlContent.Encode(Entity.Sound)); _StringBuilder.Append("</Sound>");
			_StringBuilder.Append("</Music>");
			return _StringBuilder.ToString();
		}


        /// <summary>
        /// Escapes the five characters that are special in HTML text and quoted attributes, and
        /// turns null into an empty string. The ampersand must be replaced first: if it were
        /// replaced later, the &amp; of an entity already produced, as in &amp;lt;, would be
        /// escaped again into &amp;amp;lt;. For example, Tom &amp; "Jerry" becomes Tom &amp;amp;
        /// &amp;quot;Jerry&amp;quot;.
        /// </summary>
        private static string HtmlEncode(string Value)
        {
            if (Value == null) return "";
            return Value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
        }

        /// <summary>
        /// 生成音乐HTML
        /// </summary>
        /// <param name="MusicData">实体对象</param>
        /// <returns>HTML</returns>
        public static string GetHtml(Music MusicData)
        {
            // The defaults are written into the caller's object, so after this call the
            // placeholders stay on MusicData. They would be saved if that object were passed to
            // GetXml afterwards.
            if (string.IsNullOrEmpty(MusicData.PlayTime)) MusicData.PlayTime = "未知";
            if (string.IsNullOrEmpty(MusicData.Pictorial)) MusicData.Pictorial = AppSetting.AppUrl + "/Common/Images/music_pictorial.png";
            if (string.IsNullOrEmpty(MusicData.Artist)) MusicData.Artist = "未知";
            if (string.IsNullOrEmpty(MusicData.Composer)) MusicData.Composer = "未知";
            if (string.IsNullOrEmpty(MusicData.WriteWord)) MusicData.WriteWord = "未知";
            if (string.IsNullOrEmpty(MusicData.Album)) MusicData.Album = "未知";
            if (string.IsNullOrEmpty(MusicData.IssueYear)) MusicData.IssueYear = "未知";
            if (string.IsNullOrEmpty(MusicData.Genre)) MusicData.Genre = "未知";
            if (string.IsNullOrEmpty(MusicData.Feel)) MusicData.Feel = "未知";
            if (string.IsNullOrEmpty(MusicData.USLT)) MusicData.USLT = "无歌词信息";
            if (string.IsNullOrEmpty(MusicData.Encoded)) MusicData.Encoded = "未知";
            if (string.IsNullOrEmpty(MusicData.Sound)) MusicData.Sound = "未知";
            // Runs after the empty check, so an empty Sound becomes the unknown placeholder, and
            // only the exact lowercase code stereo is translated.
            if (MusicData.Sound == "stereo") MusicData.Sound = "立体声";

            #region MediaPlayer

            // The player takes the track location from the FileName parameter. The Url is
            // HTML-encoded so that quotes in it cannot end the value attribute early. The control
            // is identified by its ActiveX class id and sized 245 by 45 to fit under the
            // 245-pixel-wide picture.
            string _string = "<object id=\"mplayer\" width=\"245\" height=\"45\" classid=\"CLSID:22d6f312-b0f6-11d0-94ab-0080c74c7e95\" align=\"baseline\" border=\"0\" standby=\"Loading Microsoft Windows Media Player components...\" type=\"application/x-oleobject\">"
                + "<param name=\"FileName\" value=\"" + HtmlEncode(MusicData.Url) + "\">"
                + "<param name=\"ShowControls\" value=\"1\">"
                + "<param name=\"ShowPositionControls\" value=\"0\">"
                + "<param name=\"ShowAudioControls\" value=\"1\">"
                + "<param name=\"ShowTracker\" value=\"1\">"
                + "<param name=\"ShowDisplay\" value=\"0\">"
                + "<param name=\"ShowStatusBar\" value=\"0\">"
                + "<param name=\"AutoSize\" value=\"0\">"
                + "<param name=\"ShowGotoBar\" value=\"0\">"
                + "<param name=\"ShowCaptioning\" value=\"0\">"
                + "<param name=\"AutoStart\" value=\"1\">"
                + "<param name=\"PlayCount\" value=\"0\">"
                + "<param name=\"AnimationAtStart\" value=\"0\">"
                + "<param name=\"TransparentAtStart\" value=\"0\">"
                + "<param name=\"AllowScan\" value=\"0\">"
                + "<param name=\"EnableContextMenu\" value=\"1\">"
                + "<param name=\"ClickToPlay\" value=\"0\">"
                + "<param name=\"InvokeURLs\" value=\"1\">"
                + "<param name=\"DefaultFrame\" value=\"datawindow\">"
                + "</object>";
            #endregion

            #region 代码拼接

            System.Text.StringBuilder _StringBuilder = new System.Text.StringBuilder();
            // The layout is a 580-pixel outer box. It holds a left column with the picture and
            // player, and a 320-pixel right column of labelled fields.
            _StringBuilder.Append("<div style=\"width:580px;float:left;clear:left;overflow:hidden\">");
            _StringBuilder.Append("<div style=\"width:245;float:left;clear:left;overflow:hidden\">");
            _StringBuilder.Append("<img src=\"" + HtmlEncode(MusicData.Pictorial) + "\" alt=\"\" width=\"245\" height=\"350\" /><br />" + _string + "");
            _StringBuilder.Append("</div>");
            _StringBuilder.Append("<div style=\"width:320px;float:right;clear:right;overflow:hidden\">");
            _StringBuilder.Append("歌曲名称："+HtmlEncode(MusicData.Name)+"<br />");
            _StringBuilder.Append("播放时长："+HtmlEncode(MusicData.PlayTime)+"<br />");
            _StringBuilder.Append("艺术家：" + HtmlEncode(MusicData.Artist) + "<br />");
            _StringBuilder.Append("作曲：" + HtmlEncode(MusicData.Composer) + "<br />");
            _StringBuilder.Append("作词：" + HtmlEncode(MusicData.WriteWord) + "<br />");
            // Rating goes into the image path and alt text without HtmlEncode. As a short it can
            // only render as digits and an optional minus sign, so with a rating of 4 the src ends
            // in level4.gif and the alt reads 4 followed by the star-level label.
            _StringBuilder.Append("评级：<img src=\"" + AppSetting.AppUrl + "/Common/Images/level" + MusicData.Rating + ".gif\" alt=\"" + MusicData.Rating + "星级\" /><br />");
            _StringBuilder.Append("专缉：" + HtmlEncode(MusicData.Album) + "<br />");
            _StringBuilder.Append("发行年代："+HtmlEncode(MusicData.IssueYear)+"<br />");
            _StringBuilder.Append("流派：" + HtmlEncode(MusicData.Genre) + "<br />");
            _StringBuilder.Append("适合收听的心情：" + HtmlEncode(MusicData.Feel) + "<br />");
            _StringBuilder.Append("编码器：" + HtmlEncode(MusicData.Encoded) + "<br />");
            _StringBuilder.Append("编码格式：" + HtmlEncode(MusicData.Encode) + "<br />");
            // Kbit and Hz are printed with a unit appended, so a value of 128 shows as 128 Kbit.
            _StringBuilder.Append("比特率：" + HtmlEncode(MusicData.Kbit) + " Kbit<br />");
            _StringBuilder.Append("采样率：" + HtmlEncode(MusicData.Hz) + " Hz<br />");
            _StringBuilder.Append("声道："+HtmlEncode(MusicData.Sound)+"<br />");
            // Lyrics go inside a textarea and are encoded, so text such as a closing textarea tag
            // in the lyrics is shown literally instead of ending the element.
            _StringBuilder.Append("歌词：<br /><textarea id=\"TextArea1\" style=\"width: 280px; height: 80px\">"+HtmlEncode(MusicData.USLT)+"</textarea><br />");
            _StringBuilder.Append("</div>");
            _StringBuilder.Append("</div>");
            #endregion

            // Returns only the fragment of nested div blocks, without any surrounding page markup.
            return _StringBuilder.ToString();
        }
		#endregion
	}
}
