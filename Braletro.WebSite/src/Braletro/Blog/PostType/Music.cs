/*
 * Holds the metadata of one audio post and moves it between three forms: an XML fragment, a Music
 * object and an HTML block for display. GetXml writes a Music element with one child per property,
 * each text value run through Caltenix.Text.XmlContent.Encode. GetEntity reads the same paths back
 * through the matching Decode, so the element names in the two methods must agree. GetHtml fills
 * empty fields with placeholder text on the passed object itself, then builds a two-column layout
 * with an embedded player. The nested Dictionary class holds static tables from stored keys to
 * display labels, built once by its static constructor.
 */
#region Using Namespaces

using System;
using Caltenix.DataType;
using Braletro.Common;

#endregion

namespace Braletro.Blog.PostType
{
    /// <summary>
    /// 音乐信息
    /// </summary>
    public class Music
    {
        #region 字典

        /// <summary>
        ///  字典
        /// </summary>
        public class Dictionary
        {
            #region MimeType
            /// <summary>
            /// Backing table, null until the static constructor runs. The runtime runs that
            /// constructor before any static member of Dictionary is first used, so callers of
            /// MimeType always see it filled.
            /// </summary>
            private static System.Collections.Hashtable _MimeType;
            /// <summary>
            /// 媒体类型
            /// </summary>
            public static System.Collections.Hashtable MimeType
            {
                // Returns the shared table itself rather than a new one, so an Add or Remove by
                // any caller changes what every later caller in the process sees.
                get { return Dictionary._MimeType; }
            }

            /// <summary>
            /// 媒体类型初始化
            /// </summary>
            private static void MimeTypeInit()
            {
                // Keys are extension-style codes and values are the labels shown for them.
                // Hashtable.Add throws ArgumentException on a repeated key, so every key here must
                // stay distinct; otherwise the static constructor fails and any later use of
                // Dictionary throws TypeInitializationException.
                _MimeType = new System.Collections.Hashtable();
                _MimeType.Add("midi", "MIDI");
                _MimeType.Add("wav", "Wav");
                _MimeType.Add("mp3", "MP3");
                _MimeType.Add("ra", "RA/RM");
                _MimeType.Add("wma", "WMA/WMV");
                _MimeType.Add("ogg", "OGG");
                _MimeType.Add("aac", "AAc");
            }
            #endregion

            #region Genre
            private static System.Collections.Hashtable _Genre;
            /// <summary>
            /// 音乐类型
            /// </summary>
            public static System.Collections.Hashtable Genre
            {
                get { return Dictionary._Genre; }
            }

            /// <summary>
            /// 音乐类型初始化
            /// </summary>
            private static void GenreInit()
            {
                // Lookups on a default Hashtable are case-sensitive, so the casing of each key
                // matters. For example, Genre["Rock"] yields 摇滚 while Genre["rock"] yields null,
                // and Genre["punk"] matches while Genre["Punk"] does not.
                _Genre = new System.Collections.Hashtable();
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
            #endregion

            #region Feel
            private static System.Collections.Hashtable _Feel;
            /// <summary>
            /// Feel
            /// </summary>
            public static System.Collections.Hashtable Feel
            {
                get { return Dictionary._Feel; }
            }

            /// <summary>
            /// Feel初始化
            /// </summary>
            private static void FeelInit()
            {
                _Feel = new System.Collections.Hashtable();
                // Keys are lowercase English words and values are the Chinese labels. The same
                // distinct-key rule as the other tables applies.
                _Feel.Add("happy", "快乐");
                _Feel.Add("serenity", "平静");
            }
            #endregion

            #region Encode
            private static System.Collections.Hashtable _Encode;
            /// <summary>
            /// 编码格式
            /// </summary>
            public static System.Collections.Hashtable Encode
            {
                get { return Dictionary._Encode; }
            }

            /// <summary>
            /// 编码格式初始化
            /// </summary>
            private static void EncodeInit()
            {
                _Encode = new System.Collections.Hashtable();
                _Encode.Add("mpeg1.0", "MPEG1.0");
            }
            #endregion

            #region Kbit
            private static System.Collections.Hashtable _Kbit;
            /// <summary>
            /// Kbit
            /// </summary>
            public static System.Collections.Hashtable Kbit
            {
                get { return Dictionary._Kbit; }
            }

            /// <summary>
            /// Kbit初始化
            /// </summary>
            private static void KbitInit()
            {
                _Kbit = new System.Collections.Hashtable();
                // The key is the bare number and the value carries the unit: 128 maps to 128Kbit.
                // GetHtml appends its own unit after the stored Kbit property, which therefore
                // reads as the bare key.
                _Kbit.Add("128", "128Kbit");
            }
            #endregion

            #region Hz
            private static System.Collections.Hashtable _Hz;
            /// <summary>
            /// Hz
            /// </summary>
            public static System.Collections.Hashtable Hz
            {
                get { return Dictionary._Hz; }
            }

            /// <summary>
            /// Hz初始化
            /// </summary>
            private static void HzInit()
            {
                _Hz = new System.Collections.Hashtable();
                // Same pattern as Kbit: the key 44100 maps to the label 44100Hz, and GetHtml adds
                // " Hz" itself.
                _Hz.Add("44100", "44100Hz");
            }
            #endregion

            #region Sound
            private static System.Collections.Hashtable _Sound;
            /// <summary>
            /// Sound
            /// </summary>
            public static System.Collections.Hashtable Sound
            {
                get { return Dictionary._Sound; }
            }

            /// <summary>
            /// Sound初始化
            /// </summary>
            private static void SoundInit()
            {
                _Sound = new System.Collections.Hashtable();
                // GetHtml converts stereo to this same label using its own literal rather than
                // this table. Editing this entry therefore does not change the rendered page.
                _Sound.Add("stereo", "立体声");
            }
            #endregion

            /// <summary>
            /// Runs once per application domain, before first access to any static member. The
            /// seven calls fill independent tables, so their order does not matter, but an
            /// exception in any of them leaves the whole class unusable for the life of the
            /// process.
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

        #region 私有变量

        /// <summary>
        /// A new Music has every string null and Rating 0 until set. GetEntity, GetXml and GetHtml
        /// read and write these only through the public properties.
        /// </summary>
        private string m_Name; //文件名称
        private string m_Url; //相对路径名
        private string m_MimeType;//文件媒体类型
        private string m_PlayTime; // 播放时长
        private string m_Pictorial; //插图
        private string m_Artist; // 艺术家
        private string m_Composer; // 作曲
        private string m_WriteWord;//作词
        /// <summary>
        /// Stored as a 16-bit number; GetHtml builds an image file name from it, so 4 becomes
        /// level4.gif.
        /// </summary>
        private Int16 m_Rating; // 星级评定
        private string m_Album; //专辑
        private string m_IssueYear; // 发行年代
        private string m_Genre; // 流派
        private string m_Feel; //feel
        private string m_USLT; // 歌词摘余
        private string m_Encoded; // 编码器
        private string m_Encode; // 编码格式
        private string m_Kbit; // Kbit/s
        private string m_Hz; // Hz
        private string m_Sound; // 声道
        #endregion

        #region 公共属性
        ///<summary>
        ///文件名称
        ///<summary>
        public string Name
        {
            // Every accessor here is a plain pass-through with no checks, so any value, including
            // null or an empty string, is accepted as given.
            get { return m_Name; }
            set { m_Name = value; }
        }

        ///<summary>
        ///相对路径名
        ///<summary>
        public string Url
        {
            get { return m_Url; }
            set { m_Url = value; }
        }

        ///<summary>
        ///文件媒体类型
        ///<summary>
        public string MimeType
        {
            get { return m_MimeType; }
            set { m_MimeType = value; }
        }

        ///<summary>
        ///播放时长
        ///<summary>
        public string PlayTime
        {
            get { return m_PlayTime; }
            set { m_PlayTime = value; }
        }

        ///<summary>
        ///插图
        ///<summary>
        public string Pictorial
        {
            get { return m_Pictorial; }
            set { m_Pictorial = value; }
        }

        ///<summary>
        ///艺术家
        ///<summary>
        public string Artist
        {
            get { return m_Artist; }
            set { m_Artist = value; }
        }

        ///<summary>
        ///作曲
        ///<summary>
        public string Composer
        {
            get { return m_Composer; }
            set { m_Composer = value; }
        }

        ///<summary>
        ///作词
        ///<summary>
        public string WriteWord
        {
            get { return m_WriteWord; }
            set { m_WriteWord = value; }
        }

        ///<summary>
        ///星级评定
        ///<summary>
        public Int16 Rating
        {
            // Any Int16 is accepted here, including negatives. GetHtml puts the number straight
            // into the image name, so -1 would request level-1.gif.
            get { return m_Rating; }
            set { m_Rating = value; }
        }

        ///<summary>
        ///专辑
        ///<summary>
        public string Album
        {
            get { return m_Album; }
            set { m_Album = value; }
        }

        ///<summary>
        ///发行年代
        ///<summary>
        public string IssueYear
        {
            get { return m_IssueYear; }
            set { m_IssueYear = value; }
        }

        ///<summary>
        ///流派
        ///<summary>
        public string Genre
        {
            get { return m_Genre; }
            set { m_Genre = value; }
        }

        ///<summary>
        ///feel
        ///<summary>
        public string Feel
        {
            get { return m_Feel; }
            set { m_Feel = value; }
        }

        ///<summary>
        ///歌词摘余
        ///<summary>
        public string USLT
        {
            get { return m_USLT; }
            set { m_USLT = value; }
        }

        ///<summary>
        ///编码器
        ///<summary>
        public string Encoded
        {
            get { return m_Encoded; }
            set { m_Encoded = value; }
        }

        ///<summary>
        ///编码格式
        ///<summary>
        public string Encode
        {
            get { return m_Encode; }
            set { m_Encode = value; }
        }

        ///<summary>
        ///Kbit
        ///<summary>
        public string Kbit
        {
            get { return m_Kbit; }
            set { m_Kbit = value; }
        }

        ///<summary>
        ///Hz
        ///<summary>
        public string Hz
        {
            get { return m_Hz; }
            set { m_Hz = value; }
        }

        ///<summary>
        ///声道
        ///<summary>
        public string Sound
        {
            get { return m_Sound; }
            set { m_Sound = value; }
        }
        #endregion

        /// <summary>
        /// 加载一个实例
        /// </summary>
        /// <param name="Xml">XML</param>
        /// <returns>实例</returns>
        public static Music GetEntity(string Xml)
        {
            Music Entity = new Music();
            // LoadXml throws XmlException on malformed input before any property is set, so a bad
            // string never yields a half-filled entity.
            System.Xml.XmlDocument XmlDoc = new System.Xml.XmlDocument();
            XmlDoc.LoadXml(Xml);
            // SelectSingleNode returns null when a path has no match, and reading InnerXml on null
            // throws NullReferenceException. The root must therefore be Music, and all nineteen
            // child elements must exist, even if empty; an empty element gives an empty string.
            // InnerXml returns the child's content still in escaped form, which is why each value
            // goes through Decode.
            Entity.Name = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Name").InnerXml);
            Entity.Url = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Url").InnerXml);
            Entity.MimeType = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/MimeType").InnerXml);
            Entity.PlayTime = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/PlayTime").InnerXml);
            Entity.Pictorial = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Pictorial").InnerXml);
            Entity.Artist = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Artist").InnerXml);
            Entity.Composer = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Composer").InnerXml);
            Entity.WriteWord = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/WriteWord").InnerXml);
            // Rating is the only field converted from text. The decoded text and the extra
            // arguments 0, 5 and 0 go to the library converter as given, and the resulting number
            // later picks the rating image in GetHtml.
            Entity.Rating = Caltenix.DataType.Convert.ToInt16(Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Rating").InnerXml), 0, 5, 0);
            Entity.Album = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Album").InnerXml);
            Entity.IssueYear = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/IssueYear").InnerXml);
            Entity.Genre = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Genre").InnerXml);
            Entity.Feel = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Feel").InnerXml);
            Entity.USLT = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/USLT").InnerXml);
            Entity.Encoded = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Encoded").InnerXml);
            Entity.Encode = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Encode").InnerXml);
            Entity.Kbit = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Kbit").InnerXml);
            Entity.Hz = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Hz").InnerXml);
            Entity.Sound = Caltenix.Text.XmlContent.Decode(XmlDoc.SelectSingleNode("/Music/Sound").InnerXml);
            return Entity;
        }

        /// <summary>
        /// 获取音乐XML
        /// </summary>
        /// <param name="Entity">实体</param>
        /// <returns>XML</returns>
        public static string GetXml(Music Entity)
        {
            // Elements are written in a fixed order with no XML declaration and no attributes.
            // GetEntity finds each by its path, so order does not matter on read, but the names
            // here and there must match.
            System.Text.StringBuilder Xml = new System.Text.StringBuilder();
            Xml.Append("<Music>");
            Xml.Append("<Name>");
            // Each string value is escaped by XmlContent.Encode, so characters such as < or & in a
            // title cannot break the fragment. Entity must not be null, since its properties are
            // read directly.
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Name));
            Xml.Append("</Name>");
            Xml.Append("<Url>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Url));
            Xml.Append("</Url>");
            Xml.Append("<MimeType>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.MimeType));
            Xml.Append("</MimeType>");
            Xml.Append("<PlayTime>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.PlayTime));
            Xml.Append("</PlayTime>");
            Xml.Append("<Pictorial>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Pictorial));
            Xml.Append("</Pictorial>");
            Xml.Append("<Artist>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Artist));
            Xml.Append("</Artist>");
            Xml.Append("<Composer>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Composer));
            Xml.Append("</Composer>");
            Xml.Append("<WriteWord>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.WriteWord));
            Xml.Append("</WriteWord>");
            Xml.Append("<Rating>");
            // Rating is appended as a number with no encoding: 3 gives <Rating>3</Rating>, and
            // digits need no escaping.
            Xml.Append(Entity.Rating);
            Xml.Append("</Rating>");
            Xml.Append("<Album>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Album));
            Xml.Append("</Album>");
            Xml.Append("<IssueYear>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.IssueYear));
            Xml.Append("</IssueYear>");
            Xml.Append("<Genre>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Genre));
            Xml.Append("</Genre>");
            Xml.Append("<Feel>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Feel));
            Xml.Append("</Feel>");
            Xml.Append("<USLT>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.USLT));
            Xml.Append("</USLT>");
            Xml.Append("<Encoded>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Encoded));
            Xml.Append("</Encoded>");
            Xml.Append("<Encode>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Encode));
            Xml.Append("</Encode>");
            Xml.Append("<Kbit>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Kbit));
            Xml.Append("</Kbit>");
            Xml.Append("<Hz>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Hz));
            Xml.Append("</Hz>");
            Xml.Append("<Sound>");
            Xml.Append(Caltenix.Text.XmlContent.Encode(Entity.Sound));
            Xml.Append("</Sound>");
            // The result has exactly one root element, which lets GetEntity load it as a whole
            // document with LoadXml.
            Xml.Append("</Music>");
            return Xml.ToString();
        }

        /// <summary>
        /// 获取HTML
        /// </summary>
        /// <param name="MusicData">实体</param>
        /// <returns>html</returns>
        public static string GetHtml(Music MusicData)
        {
            // These defaults are written into the passed object, not into a new one, so after this
            // call the instance holds the placeholder text. Saving that instance with GetXml
            // afterwards would store 未知 as if it were real data. Name, Url, Encode, Kbit and Hz
            // get no placeholder here.
            if (string.IsNullOrEmpty(MusicData.PlayTime)) { MusicData.PlayTime = "未知"; }
            // An empty picture falls back to a site image whose address is AppSetting.AppUrl with
            // the path appended directly.
            if (string.IsNullOrEmpty(MusicData.Pictorial)) { MusicData.Pictorial = AppSetting.AppUrl + "/Common/Images/music_pictorial.png"; }
            if (string.IsNullOrEmpty(MusicData.Artist)) { MusicData.Artist = "未知"; }
            if (string.IsNullOrEmpty(MusicData.Composer)) { MusicData.Composer = "未知"; }
            if (string.IsNullOrEmpty(MusicData.WriteWord)) { MusicData.WriteWord = "未知"; }
            if (string.IsNullOrEmpty(MusicData.Album)) { MusicData.Album = "未知"; }
            if (string.IsNullOrEmpty(MusicData.IssueYear)) { MusicData.IssueYear = "未知"; }
            if (string.IsNullOrEmpty(MusicData.Genre)) { MusicData.Genre = "未知"; }
            if (string.IsNullOrEmpty(MusicData.Feel)) { MusicData.Feel = "未知"; }
            // Lyrics get their own placeholder text instead of the 未知 used for the other fields.
            if (string.IsNullOrEmpty(MusicData.USLT)) { MusicData.USLT = "无歌词信息"; }
            if (string.IsNullOrEmpty(MusicData.Encoded)) { MusicData.Encoded = "未知"; }
            if (string.IsNullOrEmpty(MusicData.Sound)) { MusicData.Sound = "未知"; }
            // This runs after the empty check, so only a stored value of exactly stereo is
            // replaced by its label. Any other value, including a different casing, is shown as
            // stored.
            if (MusicData.Sound == "stereo") { MusicData.Sound = "立体声"; }
            // Builds the embedded player as an object element with a fixed classid. Its width of
            // 245 matches the picture placed above it, so the left column lines up.
            string s_Music = "<object id=\"mplayer\" width=\"245\" height=\"45\" classid=\"CLSID:22d6f312-b0f6-11d0-94ab-0080c74c7e95\" align=\"baseline\" border=\"0\" standby=\"Loading Microsoft Windows Media Player components...\" type=\"application/x-oleobject\">";
            // The file address is HTML-encoded, so a quote or angle bracket in Url cannot end the
            // value attribute early.
            s_Music += "<param name=\"FileName\" value=\"" + System.Net.WebUtility.HtmlEncode(MusicData.Url) + "\">";
            s_Music += "<param name=\"ShowControls\" value=\"1\">";
            s_Music += "<param name=\"ShowPositionControls\" value=\"0\">";
            s_Music += "<param name=\"ShowAudioControls\" value=\"1\">";
            s_Music += "<param name=\"ShowTracker\" value=\"1\">";
            s_Music += "<param name=\"ShowDisplay\" value=\"0\">";
            s_Music += "<param name=\"ShowStatusBar\" value=\"0\">";
            s_Music += "<param name=\"AutoSize\" value=\"0\">";
            s_Music += "<param name=\"ShowGotoBar\" value=\"0\">";
            s_Music += "<param name=\"ShowCaptioning\" value=\"0\">";
            // AutoStart is set to 1, so the player is asked to begin playing as soon as the page
            // loads. The other parameters are fixed literals that no property can change.
            s_Music += "<param name=\"AutoStart\" value=\"1\">";
            s_Music += "<param name=\"PlayCount\" value=\"0\">";
            s_Music += "<param name=\"AnimationAtStart\" value=\"0\">";
            s_Music += "<param name=\"TransparentAtStart\" value=\"0\">";
            s_Music += "<param name=\"AllowScan\" value=\"0\">";
            s_Music += "<param name=\"EnableContextMenu\" value=\"1\">";
            s_Music += "<param name=\"ClickToPlay\" value=\"0\">";
            s_Music += "<param name=\"InvokeURLs\" value=\"1\">";
            s_Music += "<param name=\"DefaultFrame\" value=\"datawindow\">";
            s_Music += "</object>";
            System.Text.StringBuilder S_Music = new System.Text.StringBuilder();
            // The outer box is 580px wide. It holds a left column with the picture and player and
            // a 320px right column with the text fields; overflow:hidden clips anything wider than
            // each box.
            S_Music.Append("<div style=\"width:580px;float:left;clear:left;overflow:hidden\">");
            S_Music.Append("<div style=\"width:245;float:left;clear:left;overflow:hidden\">");
            S_Music.Append("<img src=\"" + System.Net.WebUtility.HtmlEncode(MusicData.Pictorial) + "\" alt=\"\" width=\"245\" height=\"350\" /><br />" + s_Music + "");
            S_Music.Append("</div>");
            S_Music.Append("<div style=\"width:320px;float:right;clear:right;overflow:hidden\">");
            // Each stored value goes through WebUtility.HtmlEncode, so markup in the metadata is
            // shown as text. A null value, such as an unset Name, ends up as empty text, since
            // string concatenation treats null as empty.
            S_Music.Append("歌曲名称：" + System.Net.WebUtility.HtmlEncode(MusicData.Name) + "<br />");
            S_Music.Append("播放时长：" + System.Net.WebUtility.HtmlEncode(MusicData.PlayTime) + "<br />");
            S_Music.Append("艺术家：" + System.Net.WebUtility.HtmlEncode(MusicData.Artist) + "<br />");
            S_Music.Append("作曲：" + System.Net.WebUtility.HtmlEncode(MusicData.Composer) + "<br />");
            S_Music.Append("作词：" + System.Net.WebUtility.HtmlEncode(MusicData.WriteWord) + "<br />");
            // Rating is not encoded because it is a number. With Rating 2 this gives AppUrl +
            // /Common/Images/level2.gif and the alt text 2星级.
            S_Music.Append("评级：<img src=\"" + AppSetting.AppUrl + "/Common/Images/level" + MusicData.Rating + ".gif\" alt=\"" + MusicData.Rating + "星级\" /><br />");
            S_Music.Append("专缉：" + System.Net.WebUtility.HtmlEncode(MusicData.Album) + "<br />");
            S_Music.Append("发行年代：" + System.Net.WebUtility.HtmlEncode(MusicData.IssueYear) + "<br />");
            S_Music.Append("流派：" + System.Net.WebUtility.HtmlEncode(MusicData.Genre) + "<br />");
            S_Music.Append("适合收听的心情：" + System.Net.WebUtility.HtmlEncode(MusicData.Feel) + "<br />");
            S_Music.Append("编码器：" + System.Net.WebUtility.HtmlEncode(MusicData.Encoded) + "<br />");
            S_Music.Append("编码格式：" + System.Net.WebUtility.HtmlEncode(MusicData.Encode) + "<br />");
            // The unit is added here, so Kbit is read as the bare number. 128 renders as 128 Kbit,
            // whereas the Dictionary label 128Kbit would render as 128Kbit Kbit.
            S_Music.Append("比特率：" + System.Net.WebUtility.HtmlEncode(MusicData.Kbit) + " Kbit<br />");
            // Same rule as the line above: 44100 renders as 44100 Hz, while the stored label
            // 44100Hz would show the unit twice.
            S_Music.Append("采样率：" + System.Net.WebUtility.HtmlEncode(MusicData.Hz) + " Hz<br />");
            S_Music.Append("声道：" + System.Net.WebUtility.HtmlEncode(MusicData.Sound) + "<br />");
            // Lyrics go inside a textarea after encoding, so text such as a closing textarea tag
            // in the lyrics stays inside the box instead of ending it.
            S_Music.Append("歌词：<br /><textarea id=\"TextArea1\" style=\"width: 280px; height: 80px\">" + System.Net.WebUtility.HtmlEncode(MusicData.USLT) + "</textarea><br />");
            S_Music.Append("</div>");
            S_Music.Append("</div>");
            return S_Music.ToString();
        }
    }
}
