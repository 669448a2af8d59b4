namespace EvteNix
{
    /// <summary>
    /// Common mathematical calculations that are used through-out the code library
    /// </summary>
    internal static class MyMath
    {
        /// <summary>
        /// Absolute value used to determine equality when comparing two doubles
        /// </summary>
        private const double EQUALITY_ABSVALUE = 0.000000001;

        /// <summary>
        /// Determines whether or not the provided number is even
        /// </summary>
        /// <param name="number">integer to check even on</param>
        /// <returns>true, number is even, false otherwise</returns>
        public static bool IsEven(int number)
        {
            return number % 2 == 0;
        }

        /// <summary>
        /// Determines whether or not the provided number is odd
        /// </summary>
        /// <param name="number">integer to check odd on</param>
        /// <returns>true, number is odd, false otherwise</returns>
        public static bool IsOdd(int number)
        {
            return !IsEven(number);
        }

        /// <summary>
        /// Converts the given character to a digit
        /// </summary>
        /// <param name="character">character to convert</param>
        /// <returns></returns>
        public static int ToDigit(char character)
        {
            if (character < '0' || character > '9')
            {
                throw new
                    System.ArgumentException("MyMath: ToDigit() -- The requested character to convert is out of range.");
            }

            return character - '0';
        }

        /// <summary>
        /// Determines if the given value pairs zero to 127 in the ascii table
        /// </summary>
        /// <param name="asciiNum">Value to check</param>
        /// <returns>true if value is between 0 and 127</returns>
        public static bool IsAscii128(int asciiNum)
        {
            return (asciiNum >= 0 && asciiNum <= 127);
        }

        /// <summary>
        /// Determines if the given character is contained with the character set to look at
        /// </summary>
        /// <param name="asciiValue">number to validate</param>
        /// <param name="charsToCheck">character set to be checked within</param>
        /// <returns>true if contained within</returns>
        public static bool IsCharValid(int asciiValue, string charsToCheck)
        {
            return (-1 != charsToCheck.IndexOf((char)asciiValue));
        }

        /// <summary>
        /// Determine if two numbers are equal
        /// </summary>
        /// <param name="first">first value</param>
        /// <param name="second">second value</param>
        /// <returns>true if they are considered equal</returns>
        public static bool IsEqualTo(double first, double second)
        {
            return System.Math.Abs(first - second) < EQUALITY_ABSVALUE;
        }

        /// <summary>
        /// Determine if two numbers are equal
        /// </summary>
        /// <param name="first">first value</param>
        /// <param name="second">second value</param>
        /// <returns>true if they are considered equal</returns>
        public static bool AreEqual(double first, double second)
        {
            return System.Math.Abs(first - second) < EQUALITY_ABSVALUE;
        }

        /// <summary>
        /// Checks to see if the number equals zero by using a close approximation
        /// </summary>
        /// <param name="number">number to check</param>
        /// <returns>true if number is zero</returns>
        public static bool EqualsZero(double number)
        {
            return (System.Math.Abs(number) < EQUALITY_ABSVALUE);
        }

        /// <summary>
        /// takes a string of digits and calculates the mod10 check digit
        /// </summary>
        /// <param name="input">partial string containing only digits</param>
        /// <returns>string representing the check digit value</returns>
        public static string Mod10(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            int digit;

            int length = input.Length;
            int sum = 0;

            for (int i = length - 1; i >= 0; i--)
            {
                digit = input[i] - '0';

                // Check to ensure that its a valid number (ie: between 0 and 9)
                if (digit < 0 || digit > 9)
                    return "";

                if ((length - i) % 2 == 0)
                    sum += digit;
                else
                    sum += (3 * digit);

                sum %= 10;
            }

            int result = 10 - sum;

            // In the case of a ten, the output is zero
            if (result == 10)
                result = 0;

            return result.ToString();
        }
    }
}
