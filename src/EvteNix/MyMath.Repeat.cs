/*
 * Small numeric helpers: parity tests, digit conversion, ASCII range and character-set membership
 * checks, double comparison within 1e-9, and a modulo-10 check digit.
 */
using System;

namespace EvteNix
{
    internal static class MyMath
    {
        const double LimitTillEqual = 1e-09;

        public static bool IsEven(int number)
        {
            return number%2 == 0;
        }

        public static bool IsOdd(int number)
        {
            // Tests against nonzero, so negative odd numbers, whose remainder is -1, also count as
            // odd.
            return number%2 != 0;
        }

        public static int ToDigit(char character)
        {
            if (character < '0' || character > '9')
            {
                throw new ArgumentException("The specified character not a digit.");
            }
            return (character - '0');
        }

        public static bool IsAscii128(int asciiNum)
        {
            return (asciiNum >= 0) && (asciiNum < 128);
        }

        /// <summary>
        /// The int is cast to char before the search.
        /// </summary>
        public static bool IsCharValid(int asciiValue, string charsToCheck)
        {
            return charsToCheck.IndexOf((char)asciiValue) >= 0;
        }

        public static bool IsEqualTo(double first, double second)
        {
            return Math.Abs(first - second) < LimitTillEqual;
        }

        public static bool AreEqual(double first, double second)
        {
            return Math.Abs(first - second) < LimitTillEqual;
        }

        public static bool EqualsZero(double number)
        {
            return Math.Abs(number) < LimitTillEqual;
        }


        /// <summary>
        /// Weights digits 3, 1, 3 and so on from the right and keeps the running sum modulo 10. For
        /// "123": 3 × 3 = 9, then 9 + 2 = 11, which becomes 1, then 1 + 1 × 3 = 4, so the result is
        /// "6". Any non-digit returns "".
        /// </summary>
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

                if ((tLen - i)%2 == 0)
                    sum += d;
                else
                    sum += 3*d;

                sum %= 10;
            }

            // create the substring value
            int checksum = 10 - sum;

            // A sum of 0 would give 10, which becomes check digit 0.
            if (checksum == 10)
                checksum = 0;

            // return the substring
            return checksum.ToString();
        }
    }
}
