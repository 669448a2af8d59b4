using System;
using System.Linq;

namespace EvteNix
{
    static class Code39F
    {
        private const string Code39Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        public static string Code39Check(string s)
        {
            if (string.IsNullOrEmpty(s))
                return "";

            // if the string is already enclosed in * remove it
            bool surrounded = false;
            if (s.StartsWith("*") && s.EndsWith("*") && s.Length > 2)
            {
                s = s.Substring(1, s.Length - 2);
                surrounded = true;
            }

            // make sure that all the characters are valid
            long sum = 0;
            for (int i = 0; i < s.Length; i++)
            {
                var weight = Code39Chars.IndexOf(s.Substring(i, 1), StringComparison.InvariantCulture);
                if (weight == -1)
                    return "";
                sum += weight;
            }

            // Add the checksum
            s = s + Code39Chars.Substring((int)(sum%43), 1);

            if (surrounded)
                return "*" + s.Replace(" ", "'%'") + "*";
            else
                return "á" + s.Replace(" ", "'%'") + "ú";
        }

        public static string Code39(string s)
        {
            if (String.IsNullOrEmpty(s))
                return "";

            // if the string is already enclosed in * remove it
            bool surrounded = false;
            if (s.StartsWith("*") && s.EndsWith("*") && s.Length > 2)
            {
                s = s.Substring(1, s.Length - 2);
                surrounded = true;
            }

            // Check for any characters not supported by Code 39
            for (int i = 0; i < s.Length; i++)
                if (!Code39Chars.Contains(s.Substring(i, 1)))
                    return "";

            // Add in the leading and trailing asterisks
            if (surrounded)
                return "*" + s.Replace(" ", "'%'") + "*";
            else
                return "á" + s.Replace(" ", "'%'") + "ú";
        }
    }
}
