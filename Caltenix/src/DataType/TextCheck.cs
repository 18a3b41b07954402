/*
 * Checks and cleans text input. SafeFilter applies a 7-character safe-level mask and a length
 * window; IsEmail tests an address; HtmlClean strips markup from a title; CutString shortens a
 * title for a list.
 *
 * Safe-level mask: position N switches rule N on ('1') or off ('0'); the levels used are
 *   1000000  text without potentially dangerous characters (search words, comment bodies, URLs)
 *   1100000  ... and without script
 *   1111000  rich HTML text (bodies, descriptions, excerpts)
 *   1111100  text that may hold ordinary hypertext formatting (titles, link names, URLs)
 *   1111110  plain text (names, tags, passwords, file names)
 *   1111111  plain ASCII name usable in a URL (blog names, login names)
 * Positions:
 *   1  dangerous characters: control characters other than tab, CR and LF, and invisible
 *      direction/zero-width marks
 *   2  script: script elements, on... event attributes, javascript:/vbscript: URLs, CSS expression()
 *   3  embedded objects and frames: iframe, frame(set), object, embed, applet, param
 *   4  page and form tags: html, head, body, title, meta, link, base, style, form, input,
 *      textarea, select, option, button
 *   5  any tag other than ordinary formatting (a, b, i, u, s, em, strong, font, span, br, p,
 *      sub, sup, strike, small, big)
 *   6  any tag at all
 *   7  any character other than ASCII letters, digits, '_' and '-'
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Caltenix.DataType
{
    public class TextCheck
    {
        static readonly Regex[] Rules = new Regex[]
        {
            new Regex(@"[\x00-\x08\x0B\x0C\x0E-\x1F\x7F\u200B-\u200F\u202A-\u202E\uFEFF]"),
            new Regex(@"<script\b[\s\S]*?(</script\s*>|$)|</script\s*>|(?<=<[^>]*)\son\w+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]*)|(java|vb)script\s*:|expression\s*\(", RegexOptions.IgnoreCase),
            new Regex(@"</?(iframe|frameset|frame|object|embed|applet|param)\b[^>]*>", RegexOptions.IgnoreCase),
            new Regex(@"<style\b[\s\S]*?</style\s*>|</?(html|head|body|title|meta|link|base|style|form|input|textarea|select|option|button)\b[^>]*>", RegexOptions.IgnoreCase),
            new Regex(@"<!--[\s\S]*?-->|</?(?!(a|b|i|u|s|em|strong|font|span|br|p|sub|sup|strike|small|big)\b)[a-z!][^>]*>", RegexOptions.IgnoreCase),
            new Regex(@"<!--[\s\S]*?-->|</?[a-z!][^>]*>", RegexOptions.IgnoreCase),
            new Regex(@"[^A-Za-z0-9_\-]")
        };

        /// <summary>
        /// Same as the 8-argument form with RejectUnsafe true.
        /// </summary>
        public static string SafeFilter(string Value, string DefaultValue, int MinLength, int MaxLength, string SafeLevel, bool CutLength, out bool Reject)
        {
            return SafeFilter(Value, DefaultValue, MinLength, MaxLength, SafeLevel, CutLength, true, out Reject);
        }

        /// <summary>
        /// Removes what the safe-level mask forbids and checks the length of the result. A null or
        /// empty Value becomes DefaultValue. Reject is true when the value is refused: when it is
        /// shorter than MinLength, longer than MaxLength (unless CutLength, which cuts it to
        /// MaxLength instead), or held forbidden content and RejectUnsafe is set (otherwise the
        /// content is removed silently). Returns the cleaned text.
        /// </summary>
        public static string SafeFilter(string Value, string DefaultValue, int MinLength, int MaxLength, string SafeLevel, bool CutLength, bool RejectUnsafe, out bool Reject)
        {
            Reject = false;
            if (string.IsNullOrEmpty(Value))
            {
                Value = DefaultValue ?? string.Empty;
            }
            for (int i = 0; i < Rules.Length && i < SafeLevel.Length; i++)
            {
                if (SafeLevel[i] == '1' && Rules[i].IsMatch(Value))
                {
                    Value = Rules[i].Replace(Value, string.Empty);
                    Reject = Reject || RejectUnsafe;
                }
            }
            if (Value.Length > MaxLength)
            {
                if (CutLength)
                {
                    Value = Value.Substring(0, MaxLength);
                }
                else
                {
                    Reject = true;
                }
            }
            if (Value.Length < MinLength)
            {
                Reject = true;
            }
            return Value;
        }

        public static bool IsEmail(string Email)
        {
            return Email != null && Regex.IsMatch(Email, @"^[\w.+\-]+@[\w\-]+(\.[\w\-]+)+$");
        }

        /// <summary>
        /// Strips tags and comments, leaving the text (for page titles and feed titles).
        /// </summary>
        public static string HtmlClean(string Html)
        {
            return Html == null ? string.Empty : Rules[5].Replace(Html, string.Empty);
        }

        /// <summary>
        /// Cuts the text to Length display columns (a character above U+00FF counts two) and adds
        /// "..." when anything was cut.
        /// </summary>
        public static string CutString(string Text, int Length)
        {
            int Width = 0;
            for (int i = 0; i < Text.Length; i++)
            {
                Width += Text[i] > 0xFF ? 2 : 1;
                if (Width > Length)
                {
                    return Text.Substring(0, i) + "...";
                }
            }
            return Text;
        }
    }
}
