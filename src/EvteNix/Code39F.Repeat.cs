/*
 * Checks that a string uses only the 43 Code 39 characters and frames it for a font. Input wrapped
 * in ':' keeps ':' framing, and anything else gets '/' on both ends. Code39Check first appends a
 * modulo-43 check character. Null, empty or invalid input returns "".
 */
using System;

namespace EvteNix
{
    internal static class Code39F
    {
        private const string CharsCode39 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        /// <returns>s with appended checksum and start and end character. Or an empty string if s is not valid</returns>
        public static string Code39Check(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }

            bool surrounded = false;
            // A length above 2 means at least one character remains after the colons are removed.
            if (s.StartsWith(":") && s.EndsWith(":") && s.Length > 2)
            {
                s = s.Substring(1, s.Length - 2);
                surrounded = true;
            }
            long sum = 0;
            for (int i = 0; i < s.Length; i++)
            {
                // A character's index in CharsCode39 is its value. "AB" gives 10 + 11 = 21, which
                // selects 'L', so the result is "/ABL/".
                int n = CharsCode39.IndexOf(s.Substring(i, 1), StringComparison.InvariantCulture);
                if (n == -1)
                    return ""; // err
                sum += n;
            }
            s += CharsCode39.Substring((int)(sum % 43), 1);

            return surrounded
                ? ":" + s.Replace(":", "::") + ":"
                : "/" + s.Replace(":", "::") + "/";
        }

        /// <returns>s with start and end character. Or an empty string if s is not valid</returns>
        public static string Code39(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }

            bool surrounded = false;
            if (s.StartsWith(":") && s.EndsWith(":") && s.Length > 2)
            {
                s = s.Substring(1, s.Length - 2);
                surrounded = true;
            }
            for (int i = 0; i < s.Length; i++)
            {
                if (!CharsCode39.Contains(s.Substring(i, 1)))
                    return "";
            }

            return surrounded
                ? ":" + s.Replace(":", "::") + ":"
                : "/" + s.Replace(":", "::") + "/";
        }
    }
}
