using System.Text;

namespace EvteNix
{
    internal class ITFF
    {
        const char ItfStart = (char) 205;
        const char ItfStop = (char) 206;

        public string Encode(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }
            // create stringbuilder to store building string
            var encode = new StringBuilder();
            encode.Append(ItfStart);

            // Make sure the string is even in length by pre appending a 0
            while (input.Length%2 > 0)
            {
                input = "0" + input;
            }
            int tLen = input.Length;

            // Cycle through string two chars at a time, convert these into its barcode font equivalent
            for (int i = 0; i < tLen; i += 2)
            {
                int digit1 = input[i] - '0';
                int digit2 = input[i + 1] - '0';

                if (digit1 < 0 || digit1 > 9 || digit2 < 0 || digit2 > 9)
                    return "";
                int digit = 10 * digit1 + digit2;
                int c;
                if (digit == 0)
                    c = 0xe8;
                else if (digit >= 1 && digit <= 94)
                    c = 32 + digit;
                else if (digit >= 95 && digit <= 99)
                    c = 0x84 + digit;
                else if (digit >= 100 && digit <= 103)
                    c = 100 + digit;
                else
                    return "";

                encode.Append((char)c);
            }
            // then add stop character
            encode.Append(ItfStop);

            // return the final string
            return encode.ToString();
        }

        public static string Mod10(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }
            int tLen = input.Length;
            int sum = 0;

            // Cycle through string testing each digit to ensure its valid numbers and multiple by 3 each odd digit
            for (int i = tLen - 1; i >= 0; i--)
            {
                int d = input[i] - '0';
                if (d < 0 || d > 9)
                    return "";

                if ((tLen - i) % 2 == 0)
                    sum += d;
                else
                    sum += 3*d;

                sum %= 10;
            }

            // create the substring value
            int checksum = 10 - sum;

            if (checksum == 10)
                checksum = 0;

            // return the substring
            return checksum.ToString();
        }
    }
}
