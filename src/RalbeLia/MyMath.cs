using System;
using System.Linq;

namespace RalbeLia
{
    static class MyMath
    {
        private const double AlmostZero = 1e-9;

        /// <summary>
        /// Test if number is even.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static bool IsEven(int number)
        {
            return number % 2 == 0;
        }

        /// <summary>
        /// Test if number is odd.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static bool IsOdd(int number)
        {
            return number % 2 != 0;
        }

        /// <summary>
        /// Throws ArgumentException for anything that is not an ASCII 0-9 character.
        /// </summary>
        public static int ToDigit(char character)
        {
            if(character < '0' || character > '9')
            {
                throw new ArgumentException("Digit expected.");
            }

            return character - '0';
        }

		/// <summary>
		/// https://en.wikipedia.org/wiki/ASCII
		/// </summary>
		/// <param name="asciiNum"></param>
		/// <returns></returns>
		public static bool IsAscii128(int asciiNum)
		{
			return asciiNum >= 0 && asciiNum < 128;
		}

		/// <summary>
		/// Test if asciiValue can be converted to char.
		/// Actually this method just checks if this char is in charsToCheck string.
		/// </summary>
		/// <param name="asciiValue"></param>
		/// <returns></returns>
		public static bool IsCharValid(int asciiValue, string charsToCheck)
		{
			// The int is cast to char first, so values above 65535 wrap around.
			return charsToCheck.IndexOf((char)asciiValue) >= 0;
		}

        /// <summary>
        /// Equality means a difference below 1e-9. This relation is not transitive.
        /// </summary>
        public static bool IsEqualTo(double first, double second)
        {
            return Math.Abs(first - second) < AlmostZero;
        }

        public static bool AreEqual(double first, double second)
        {
            return Math.Abs(first - second) < AlmostZero;
        }

        public static bool EqualsZero(double number)
        {
            return Math.Abs(number) < AlmostZero;
        }

		/// <summary>
		/// Copies from EAN128 bar code
		/// </summary>
		/// <param name="input"></param>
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
