/*
 * Text helpers for posted content: replaces the configured bad words, lists the links of a post
 * (trackback targets), counts key words and links in a comment, and fills the #variables of
 * configured link URLs.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Braletro.Common.Helper
{
    public class Text
    {
        /// <summary>
        /// Replaces the words of the BadWord setting, one per line, written "word" (replaced by as
        /// many '*' as it has characters) or "word=replacement".
        /// </summary>
        public static string BadWordReplace(string Value)
        {
            string BadWords = Config.Get("BadWord");
            if (string.IsNullOrEmpty(Value) || string.IsNullOrEmpty(BadWords))
            {
                return Value;
            }
            foreach (string Line in BadWords.Split('\n'))
            {
                string Word = Line.Trim();
                string Replacement = null;
                int Index = Word.IndexOf('=');
                if (Index > 0)
                {
                    Replacement = Word.Substring(Index + 1).Trim();
                    Word = Word.Substring(0, Index).Trim();
                }
                if (Word.Length > 0)
                {
                    Value = Value.Replace(Word, Replacement ?? new string('*', Word.Length));
                }
            }
            return Value;
        }

        /// <summary>
        /// The distinct http(s) targets of the &lt;a href&gt; links in the text, in order.
        /// </summary>
        public static List<string> GetHyperlinkList(string Value)
        {
            List<string> Links = new List<string>();
            if (string.IsNullOrEmpty(Value))
            {
                return Links;
            }
            foreach (Match Link in Regex.Matches(Value, @"<a\s[^>]*?href\s*=\s*[""']?(https?://[^""'\s>]+)", RegexOptions.IgnoreCase))
            {
                if (!Links.Contains(Link.Groups[1].Value))
                {
                    Links.Add(Link.Groups[1].Value);
                }
            }
            return Links;
        }

        /// <summary>
        /// How many times the keys (trimmed, empty ones skipped) occur in the text, ignoring case.
        /// </summary>
        public static int CheckCharCount(string Value, string[] Keys)
        {
            int Count = 0;
            if (string.IsNullOrEmpty(Value))
            {
                return 0;
            }
            foreach (string Key in Keys)
            {
                string Word = Key.Trim();
                if (Word.Length == 0)
                {
                    continue;
                }
                for (int i = Value.IndexOf(Word, StringComparison.OrdinalIgnoreCase); i > -1; i = Value.IndexOf(Word, i + Word.Length, StringComparison.OrdinalIgnoreCase))
                {
                    Count++;
                }
            }
            return Count;
        }

        /// <summary>
        /// How many links the text holds: every "http://", "https://" or "ftp://" counts once.
        /// </summary>
        public static int CheckHyperlinkCount(string Value)
        {
            return string.IsNullOrEmpty(Value) ? 0 : Regex.Matches(Value, @"(https?|ftp)://", RegexOptions.IgnoreCase).Count;
        }

        /// <summary>
        /// Fills the variables of a configured URL: #AppUrl (site address), #BloggerUrl (root of
        /// the blogs: the site address plus BloggerPath) and #ExtensionName (page extension).
        /// </summary>
        public static string VariableReplace(string Value)
        {
            string BloggerPath = Config.Get("BloggerPath");
            string BloggerUrl = string.IsNullOrEmpty(BloggerPath) ? AppSetting.AppUrl : AppSetting.AppUrl + "/" + BloggerPath;
            return Value.Replace("#BloggerUrl", BloggerUrl).Replace("#AppUrl", AppSetting.AppUrl).Replace("#ExtensionName", AppSetting.ExtensionName);
        }
    }
}
