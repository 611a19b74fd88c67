using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace Common.Utilities
{
    public static class StringExtensions
    {
        public static bool HasValue(this string value, bool ignoreWhiteSpace = true)
        {
            return ignoreWhiteSpace ? !string.IsNullOrWhiteSpace(value) : !string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrWhitespace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// The value as JSON, with Persian and other non-ASCII text written as it is.
        /// </summary>
        public static string JsonUtf8(this object value)
        {
            return JsonSerializer.Serialize(value, new JsonSerializerOptions { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) });
        }

        /// <summary>
        /// Persian and Arabic-Indic digits become ASCII digits.
        /// </summary>
        public static string Fa2En(this string str)
        {
            if (str == null)
                return null;
            var chars = str.ToCharArray();
            for (var i = 0; i < chars.Length; i++)
            {
                if (chars[i] is >= '۰' and <= '۹')
                    chars[i] = (char)('0' + chars[i] - '۰');
                else if (chars[i] is >= '٠' and <= '٩')
                    chars[i] = (char)('0' + chars[i] - '٠');
            }
            return new string(chars);
        }

        /// <summary>
        /// Arabic ye and ke become their Persian forms.
        /// </summary>
        public static string FixPersianChars(this string str)
        {
            return str?.Replace('ي', 'ی').Replace('ى', 'ی').Replace('ك', 'ک');
        }

        /// <summary>
        /// Trimmed, with ASCII digits and Persian ye and ke; an all-blank value becomes null.
        /// </summary>
        public static string CleanString(this string str)
        {
            return str.HasValue() ? str.Trim().Fa2En().FixPersianChars() : null;
        }

        /// <summary>
        /// The first length characters (all of a shorter value).
        /// </summary>
        public static string Left(this string str, int length)
        {
            return str.Length <= length ? str : str.Substring(0, length);
        }

        /// <summary>
        /// The last length characters (all of a shorter value).
        /// </summary>
        public static string Right(this string str, int length)
        {
            return str.Length <= length ? str : str.Substring(str.Length - length);
        }

        /// <summary>
        /// A random id of this many letters and digits (the prefix of an uploaded file's name).
        /// </summary>
        public static string GenerateId(int length)
        {
            return System.Security.Cryptography.RandomNumberGenerator.GetString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", length);
        }
    }
}
