/*
 * Builds the character string for an ITF barcode and computes a mod-10 check digit. Encode pads
 * the digits to an even count, turns each digit pair into one character and wraps the pairs in
 * start and stop characters. Mod10 works separately and returns an empty string on empty or
 * non-digit input.
 */
using EvteNix;
using System.Text;

namespace EvteNix
{
    // ITF numeric-only barcode

    internal class ITFF
    {
        //
        // Encode
        //

        private const char ITF_START = 'Í';
        private const char ITF_STOP = 'Î';

        public string Encode(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            StringBuilder sb = new StringBuilder();
            sb.Append(ITF_START);

            // must have even number of chars - prepend 0's as necessary
            if (input.Length % 2 != 0)
                input = "0" + input;

            int nLenSrc = input.Length;
            int i = 0;
            while (i < nLenSrc)
            {
                // The earlier padding makes the length even, so i + 1 stays in range.
                int tens = input[i] - '0';
                int ones = input[i + 1] - '0';

                // must both be between 0 and 9
                if (tens < 0 || tens > 9 || ones < 0 || ones > 9)
                    return "";

                // For "7", padded to "07", the value is 7 and maps to (char)39.
                int value = (10 * tens) + ones;
                int outputValue;
                // Zero maps outside the 32 + value run, so pair "00" becomes (char)232.
                if (value == 0) outputValue = 232;
                else if (value >= 1 && value <= 94) outputValue = 32 + value;
                else if (value >= 95 && value <= 99) outputValue = 100 + 32 + value;
                else if (value >= 100 && value <= 103) outputValue = 100 + value;
                else return "";

                sb.Append((char)outputValue);

                i = i + 2;
            }

            sb.Append(ITF_STOP);

            return sb.ToString();
        }

        //
        // Mod10()
        //

        public static string Mod10(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            int nLen = input.Length;
            int sum = 0;
            for (int i = nLen - 1; i >= 0; i--)
            {
                int nextDigit = input[i] - '0';

                // Check to ensure that its a valid number (ie between '0' and '9')
                if (nextDigit < 0 || nextDigit > 9)
                    return "";

                // Counting from the right, odd positions weigh 3 and even positions weigh 1.
                if ((nLen - i) % 2 == 0)
                    sum += nextDigit;
                else
                    sum += (3 * nextDigit);

                sum %= 10;
            }

            // For "123": 3*3=9, then 9+2=11→1, then 1+3*1=4, so the check digit is 10-4=6.
            int chkDgt = 10 - sum;

            if (chkDgt == 10)
                chkDgt = 0;

            return chkDgt.ToString();
        }
    }
}
