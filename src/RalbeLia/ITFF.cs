using System.Linq;
using System.Text;

namespace RalbeLia
{
    /// <summary>
    /// Encodes an ITF-14 digit string into start, pair and stop characters for a font.
    /// </summary>
    class ITFF
    {
        private const char START = 'Í';
        private const char STOP = 'Î';

        public string Encode(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            StringBuilder str = new StringBuilder();
            str.Append(START);

            // An odd-length input gets a leading 0 because the digits are encoded in pairs.
            if (input.Length % 2 != 0)
            {
                input = "0" + input;
            }

            for(int i = 0; i < input.Length; i += 2)
            {
                int tens = input[i] - '0';
                int ones = input[i + 1] - '0';

                if(tens < 0 || tens > 9 || ones < 0 || ones > 9)
                {
                    return "";
                }

                int value = 10 * tens + ones;
                int ch;

                // Pair values map to font code points as follows: 00 becomes 232, 01-94 become
                // 33-126, and 95-99 become 227-231. For example, 12 becomes char 44, which is ','.
                if(value == 0)
                {
                    ch = 232;
                }
                else if(value >= 1 && value <= 94)
                {
                    ch = 32 + value;
                }
                else if(value >= 95 && value <= 99)
                {
                    ch = 132 + value;
                }
                else if (value >= 100 && value <= 103)
                {
                    ch = 100 + value;
                }
                else
                {
                    return "";
                }

                str.Append((char)ch);
            }

            str.Append(STOP);
            return str.ToString();
        }

        /// <summary>
        /// The check digit is an extra Mod 10 digit that is appended to the end of each barcode.
        /// It adds another level of error checking and makes sure the barcode is correctly read.
        /// The Mod 10 check digit uses the "Luhn" Algorithm.
        /// 
        /// Luhn Algorithm steps:
        /// 1. Start at the right, and work left.
        /// 2. Multiply every other by 3 starting with the last character.
        ///    The last character is a check sum and is not used in the calculation.
        ///    You will use the other numbers and do not multiply them by 3 so the amount may be odd.
        /// 3. Add up the resulting numbers.
        /// 4. Round up to the nearest tens number and then subtract the new number from itself.
        /// The number you end with is the check digit.
        /// The start and stop characters are not used in calculation.
        /// </summary>
        /// <param name="input"> string with digits only </param>
        /// <returns></returns>
        public static string Mod10(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            int inputLen = input.Length;
            int sum = 0;

            for (int i = inputLen - 1; i >= 0; --i)
            {
                int check = input[i] - '0';

                if (check < 0 || check > 9)
                {
                    return "";
                }

                if ((inputLen - i) % 2 == 0)
                {
                    sum += check;
                }
                else
                {
                    sum += 3 * check;
                }

                sum %= 10;
            }

            int checkDigit = 10 - sum;

            if (checkDigit == 10)
            {
                checkDigit = 0;
            }

            return checkDigit.ToString();
        }
    }
}
