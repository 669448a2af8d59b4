/*
 * Converts a caret-escaped string into a Code 128 symbol string for a font, in subset A, B or C,
 * or in an automatic mix. Encode stores the parsed BarcodeData and the requested subset in
 * instance fields, then CheckValid and BuildPattern both switch on them, so each Encode call
 * overwrites the previous state. Invalid input yields an empty string. Each builder produces
 * symbol values, appends the modulo-103 weighted check value and the stop value, and maps every
 * value through EncodeValueIntoFont.
 */
using System;
using System.ComponentModel;

namespace RalbeLia
{
    class Code128F
    {
        /// <summary>
        /// The current subset inside Code128Auto; unlike the public Code128Subset, it has no Auto
        /// member.
        /// </summary>
        enum Subset
        {
            A,
            B,
            C
        }

        BarcodeData _theBarcodeData;
        Code128Subset _theSubset;

        /// <summary>
        /// These chars carry symbol values rather than text: 'g' to 'j' are 103-106, the same as
        /// StartAValue to StopValue. Code128Auto appends them raw and maps them through
        /// EncodeValueIntoFont at the end.
        /// </summary>
        private const char StartA = 'g';
        private const char StartB = 'h';
        private const char StartC = 'i';
        private const char Stop = 'j';

        private const int StartAValue = 103;
        private const int StartBValue = 104;
        private const int StartCValue = 105;
        private const int StopValue = 106;
        private const int ShiftValue = 98;

        /// <summary>
        /// Four digits take two symbols in C instead of four, which pays for the switch symbol.
        /// Shorter runs stay in A or B.
        /// </summary>
        private const int MinDigitsInC128 = 4;

        /// <summary>
        /// 'c', 'd' and 'e' are values 99, 100 and 101, the Code C, Code B and Code A symbols.
        /// </summary>
        private const char SwitchToSubsetC = 'c';
        private const char SwitchToSubsetB = 'd';
        private const char SwitchToSubsetA = 'e';

        /// <summary>
        /// Function characters as symbol values: 'f' is 102, 'a' is 97 and '`' is 96 in both A and
        /// B, while FNC4 is 101 ('e') in A and 100 ('d') in B.
        /// </summary>
        private const char SpecialCharF1 = 'f';
        private const char SpecialCharF2 = 'a';
        private const char SpecialCharF3 = '`';
        private const char SpecialCharF4SubsetA = 'e';
        private const char SpecialCharF4SubsetB = 'd';

        public string Encode(string input, Code128Subset subset)
        {
            _theBarcodeData = new BarcodeData(input);
            _theSubset = subset;

            // Empty input, or a code the chosen subset cannot represent, returns an empty string
            // instead of throwing.
            if (!CheckValid()) return "";

            return BuildPattern();
        }

        /// <summary>
        /// Maps a symbol value to its font character: 1-94 add 32 (33 becomes 65), 95-99 add 132
        /// (98 becomes 230), 0 becomes 232 and 100-106 become 200-206. Any other value gives -1.
        /// </summary>
        private static int EncodeValueIntoFont(int value)
        {
            // http://en.wikipedia.org/wiki/Code128
            if ((value >= 1) && (value <= 94))
                return value + 32;
                
            if ((value >= 95) && (value <= 99))
                return value + 132;

            switch (value)
            {
                case 0:
                    return 232;
                case 100:
                    return 200;
                case 101:
                    return 201;
                case 102:
                    return 202;
                case 103:
                    return 203;
                case 104:
                    return 204;
                case 105:
                    return 205;
                case 106:
                    return 206;
                default:
                    return -1;
            }
        }

        private bool CheckValid()
        {
            if (_theBarcodeData.TheInts.Count == 0)
                return false;

            switch (_theSubset)
            {
                case Code128Subset.Auto:
                    return IsValidAuto(_theBarcodeData.TheInts);
                case Code128Subset.SubsetA:
                    return IsValidA(_theBarcodeData.TheInts);
                case Code128Subset.SubsetB:
                    return IsValidB(_theBarcodeData.TheInts);
                case Code128Subset.SubsetC:
                    return IsValidC(_theBarcodeData.TheInts);
                default:
                    throw new InvalidEnumArgumentException("TheSubset");
            }
        }

        private string BuildPattern()
        {
            switch (_theSubset)
            {
                case Code128Subset.Auto:
                    return Code128Auto(_theBarcodeData.TheInts);
                case Code128Subset.SubsetA:
                    return Code128A(_theBarcodeData.TheInts);
                case Code128Subset.SubsetB:
                    return Code128B(_theBarcodeData.TheInts);
                case Code128Subset.SubsetC:
                    return Code128C(_theBarcodeData.TheInts);
                default:
                    throw new InvalidEnumArgumentException("Invalid Subset");
            }
        }

        /// <summary>
        /// Accepts 0-127 plus the four function codes; Code128Auto then chooses, code by code,
        /// which subset carries each one.
        /// </summary>
        private static bool IsValidAuto(System.Collections.Generic.IEnumerable<int> input)
        {
            foreach (int c in input)
            {
                if (c < 0 || c > 127)
                {
                    if (c != BarcodeData.SpecialCharF1 &&
                        c != BarcodeData.SpecialCharF2 &&
                        c != BarcodeData.SpecialCharF3 &&
                        c != BarcodeData.SpecialCharF4)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 0-95 is exactly what EncodeCharInA can map: control codes 0-31, then space through
        /// underscore.
        /// </summary>
        private static bool IsValidA(System.Collections.Generic.IEnumerable<int> input)
        {
            foreach (int c in input)
            {
                if (c < 0 || c > 95)
                {
                    if (c != BarcodeData.SpecialCharF1 &&
                        c != BarcodeData.SpecialCharF2 &&
                        c != BarcodeData.SpecialCharF3 &&
                        c != BarcodeData.SpecialCharF4)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Accepts control codes below 32 even though B cannot hold them, because Code128B writes
        /// them with a shift into A.
        /// </summary>
        private static bool IsValidB(System.Collections.Generic.IEnumerable<int> input)
        {
            foreach (int c in input)
            {
                if (c < 0 || c > 127)
                {
                    if (c != BarcodeData.SpecialCharF1 &&
                        c != BarcodeData.SpecialCharF2 &&
                        c != BarcodeData.SpecialCharF3 &&
                        c != BarcodeData.SpecialCharF4)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// C holds only digit pairs and FNC1, so each digit run between FNC1s, and the final run,
        /// must be even. "12^F134" passes, "123^F14" fails at the FNC1, and "123" fails at the end.
        /// </summary>
        private static bool IsValidC(System.Collections.Generic.IEnumerable<int> input)
        {
            int consecutiveDigits = 0;

            foreach (int c in input)
            {
                if (c >= 48 && c <= 57) // '0' to '9'
                {
                    consecutiveDigits++;
                }
                else if (c == BarcodeData.SpecialCharF1)
                {
                    if (MyMath.IsOdd(consecutiveDigits))
                    {
                        // An odd number of digits before an FNC1 is not allowed
                        return false;
                    }

                    consecutiveDigits = 0;
                }
                else
                {
                    return false;
                }
            }
            return MyMath.IsEven(consecutiveDigits);
        }
        private string Code128B(System.Collections.Generic.IEnumerable<int> input)
        {
            // The start value counts with weight 1, and so does the first data symbol; each later
            // symbol, including shift symbols, gets the next weight.
            int totalSum = StartBValue;
            var patternConstruct = new System.Text.StringBuilder();
            patternConstruct.Append((char)EncodeValueIntoFont(StartBValue));

            int thisCharNumInContext = 1;

            foreach (int c in input)
            {
                // B cannot hold a control code, so it costs two symbols: Shift (98), then its A
                // value. Tab (9) becomes 98, 73, and each symbol is weighted by its own position.
                if (IsSubsetAExclusive(c))
                {
                    patternConstruct.Append((char)EncodeValueIntoFont(ShiftValue));
                    totalSum += ShiftValue * thisCharNumInContext;
                    thisCharNumInContext++;

                    // Can not use simpler method, have to encode the char "in A" like this
                    int val = EncodeCharInA(c);

                    patternConstruct.Append((char)EncodeValueIntoFont(val));
                    totalSum += val * thisCharNumInContext;
                    thisCharNumInContext++;
                }
                else
                {
                    // 'A' (65) becomes 33, so for "A" alone the check value is (104 + 33) % 103 =
                    // 34.
                    int val = EncodeCharInB(c);
                    patternConstruct.Append((char)EncodeValueIntoFont(val));
                    totalSum += val*thisCharNumInContext;
                    thisCharNumInContext++;
                }
            }

            // Sum modulo 103            
            totalSum %= 103;

            // Add string representation of that number
            // to the string->font to the string building
            patternConstruct.Append((char)EncodeValueIntoFont(totalSum));
            patternConstruct.Append((char)EncodeValueIntoFont(StopValue));

            return patternConstruct.ToString();
        }
        private static string Code128A(System.Collections.Generic.IEnumerable<int> input)
        {
            int totalSum = StartAValue;
            var patternConstruct = new System.Text.StringBuilder();

            patternConstruct.Append((char)EncodeValueIntoFont(StartAValue));

            int thisCharNumInContext = 1;
            foreach (int c in input)
            {
                // "A" gives 33, so the check value is (103 + 33) % 103 = 33.
                int val = EncodeCharInA(c);
                patternConstruct.Append((char)EncodeValueIntoFont(val));
                totalSum += val * thisCharNumInContext;
                thisCharNumInContext++;
            }

            // Sum modulo 103            
            totalSum %= 103;

            // Add string representation of that number
            // to the string->font to the string building
            patternConstruct.Append((char)EncodeValueIntoFont(totalSum));

            patternConstruct.Append((char)EncodeValueIntoFont(StopValue));

            return patternConstruct.ToString();
        }
        private static string Code128C(System.Collections.Generic.List<int> input)
        {
            int totalSum = StartCValue;
            var patternConstruct = new System.Text.StringBuilder();

            patternConstruct.Append((char)EncodeValueIntoFont(StartCValue));

            int thisCharNumInContext = 1;
            // twoDigits builds a pair as the first digit times ten plus the second; firstDigit
            // says which half comes next.
            int twoDigits = 0;
            bool firstDigit = true;
            bool digitsFound = false;
            for (int i = 0; i < input.Count; i++)
            {
                if (firstDigit)
                {
                    // An FNC1 is only recognised at the start of a pair. IsValidC has already
                    // required even digit runs, so it never arrives as the second half.
                    if (input[i] == BarcodeData.SpecialCharF1)
                    {
                        twoDigits = BarcodeData.SpecialCharF1;
                        // Note that we use firstDigit == true when FNC1 is found
                        // So that the FNC1 is converted into one special char (100)
                        // rather than two (101 & 101)
                        digitsFound = true;
                    }
                    else
                    {
                        twoDigits = MyMath.ToDigit((char)input[i]) * 10;
                    }
                    firstDigit = false;
                }
                else
                {
                    twoDigits += MyMath.ToDigit((char)input[i]);
                    digitsFound = true;
                }

                // "1234" emits 12 then 34, giving a check value of (105 + 12*1 + 34*2) % 103 = 82.
                if (digitsFound)
                {
                    int val = EncodeTwoCharsInC(twoDigits);
                    patternConstruct.Append((char)EncodeValueIntoFont(val));
                    totalSum += (val*thisCharNumInContext);
                    thisCharNumInContext++;

                    digitsFound = false;
                    firstDigit = true;
                }
            }

            totalSum %= 103;

            patternConstruct.Append((char)EncodeValueIntoFont(totalSum));

            patternConstruct.Append((char)EncodeValueIntoFont(StopValue));

            return patternConstruct.ToString();
        }
        /// <summary>
        /// Collects raw symbol values as chars, starting with the start symbol that
        /// DetermineStartSubset picks. It then loops over the rest of the input with a current
        /// subset that can switch or shift. Only at the end is each value mapped through
        /// EncodeValueIntoFont.
        /// </summary>
        private static string Code128Auto(System.Collections.Generic.List<int> input)
        {
            var result = new System.Text.StringBuilder();
            var startSubset = DetermineStartSubset(input);
            switch (startSubset)
            {
                case Subset.A:
                    result.Append(StartA);
                    break;
                case Subset.B:
                    result.Append(StartB);
                    break;
                case Subset.C:
                    result.Append(StartC);
                    break;
            }

            int index = 0;
            while (index < input.Count)
            {
                // A fresh copy of the unconsumed tail on every pass; the counting helpers only
                // look at its front.
                var remaining = input.GetRange(index, input.Count-index);

                if (startSubset == Subset.C)
                {
                    // consecutiveDigitCount counts each FNC1 once. For "12^F134" the loop below
                    // consumes 12, then FNC1, then 34.
                    int consecutiveDigitCount = CountConsecutiveDigitsOrFnc1AsOneDigit(remaining);

                    int consumedChars = 0;
                    for (int i = 0; i < consecutiveDigitCount; i++)
                    {
                        if (remaining[i] == BarcodeData.SpecialCharF1)
                        {
                            result.Append(EncodeTwoCharsInC(BarcodeData.SpecialCharF1));
                            consumedChars++;
                        }
                        else
                        {
                            // A digit with no partner inside the run is left unconsumed.
                            // consumedChars then falls short of consecutiveDigitCount, and the branch
                            // below switches subset.
                            if (i + 1 < consecutiveDigitCount) // Or will run over index
                            {
                                var twoDigits = (remaining[i]-48)*10 + (remaining[i+1] - 48);
                                result.Append(EncodeTwoCharsInC(twoDigits));
                                i++;
                                consumedChars += 2; // 2 Chars
                            }
                        }
                    }

                    index += consumedChars;

                    // For "12345", C emits 12 and 34 and leaves the 5 unconsumed (4 against a
                    // count of 5). It then switches to the subset DetermineStartSubset picks for
                    // the 5 alone, which is B.
                    if (consumedChars != consecutiveDigitCount && index < input.Count)
                    {
                        // Example --
                        // Input:  1234B
                        //  1234 can be done in C, but B can not. Because odd. 
                        //  1 Char left so consumedChars will only be 4, while consecutiveDigitCount is 5
                        int value = remaining[consumedChars];
                        startSubset = DetermineStartSubset(new System.Collections.Generic.List<int> { value });
                        result.Append(GetSubsetSwitchChar(startSubset));
                    }
                    else
                    {
                        // After a run is fully consumed, the next pass counts zero and lands here.
                        // The next code is then neither a digit nor FNC1, so the pick is A or B,
                        // never C. "1234B" emits 12 and 34, then switches to B for the B on the
                        // following pass.
                        if (index < input.Count && consecutiveDigitCount == 0)
                        {
                            startSubset = DetermineStartSubset(input.GetRange(index, input.Count - index));
                            result.Append(GetSubsetSwitchChar(startSubset));
                        }
                    }
                }
                else if (startSubset == Subset.A)
                {
                    // Same threshold as MinDigitsInC128, but this count weighs each FNC1 as two
                    // digits, so "12^F1" counts 4 and triggers the switch.
                    int digits = CountConsecutiveDigitsOrFnc1(remaining);
                    if (digits >= MinDigitsInC128)
                    {
                        // Switch to C
                        startSubset = Subset.C;
                        result.Append(GetSubsetSwitchChar(startSubset));
                    }
                    else if (CountSubsetBExclusiveChars(remaining) == 1)
                    {
                        // This should avoid switching subsets for a brief
                        // shift into a character that can't be encoded by A
                        result.Append('b'); // Shift this char to subset B ("Shift B")
                        // The 'b' above is value 98, the Shift symbol: only this one code is read
                        // as B, and the subset stays A. Tab, 'b', tab starts in A and shifts once
                        // for the 'b'.
                        result.Append(EncodeCharInB(remaining[0]));
                        index++;
                    }
                    else if (CountSubsetBExclusiveChars(remaining) > 1)
                    {
                        // Switch to B
                        startSubset = Subset.B;
                        
                        result.Append(GetSubsetSwitchChar(startSubset));
                    }
                    else
                    {
                        // Codes 32-95 and function codes are written directly; B-only codes were
                        // caught above, so valid input does not make EncodeCharInA throw here.
                        result.Append(EncodeCharInA(remaining[0]));
                        index++;
                    }
                }
                else if (startSubset == Subset.B)
                {
                    // Mirrors the A branch with the two subsets swapped.
                    int digits = CountConsecutiveDigitsOrFnc1(remaining);
                    if (digits >= MinDigitsInC128)
                    {
                        // Switch to C
                        startSubset = Subset.C;
                        result.Append(GetSubsetSwitchChar(startSubset));
                    }
                    else if (CountSubsetAExclusiveChars(remaining) == 1)
                    {
                        // This should avoid switching subsets for a brief
                        // shift into a character that can't be encoded by B
                        result.Append('b'); // Shift this char to subset A ("Shift A")
                        // The same value 98 here makes the next code read as A, so a tab (9) goes
                        // out as 73 without leaving B.
                        result.Append(EncodeCharInA(remaining[0]));
                        index++;
                    }
                    else if (CountSubsetAExclusiveChars(remaining) > 1)
                    {
                        // Switch to A
                        startSubset = Subset.A;
                        result.Append(GetSubsetSwitchChar(startSubset));
                    }
                    else
                    {
                        // Codes 32-127 and function codes land here; control codes were caught
                        // above as A-exclusive.
                        result.Append(EncodeCharInB(remaining[0]));
                        index++;
                    }
                }
            }


            // Calculate the check digit
            int sum = 0;
            // The start symbol at position 0 and the first data symbol at position 1 both get
            // weight 1; later symbols are weighted by their position. Start B (104) then 'A' (33)
            // gives (104 + 33) % 103 = 34.
            for (int i = 0; i < result.Length; i++)
            {
                int weight = (i == 0) ? 1 : i;

                sum += result[i] * weight;
            }
            sum = sum % 103;
            // Appended raw like everything else, so the final loop maps it and the stop symbol
            // ('j', 106) through EncodeValueIntoFont.
            result.Append((char) sum);
            result.Append(Stop);

            var finalPattern = "";
            foreach(char c in result.ToString())
            {
                finalPattern += ((char)EncodeValueIntoFont(c)).ToString();
            }

            return finalPattern;
        }

        /// <summary>
        /// Length of the leading digit run, with an FNC1 counted as two when the digits before it
        /// are even in number. An FNC1 after an odd count, or any other code, ends the scan, so
        /// "12^F134" gives 6 and "1^F1" gives 1.
        /// </summary>
        private static int CountConsecutiveDigitsOrFnc1(System.Collections.Generic.List<int> input)
        {
            int result = 0;
            foreach (int n in input)
            {
                if (n >= 48 && n <= 57)
                {
                    result++;
                }
                else
                {
                    if (n == BarcodeData.SpecialCharF1)
                    {
                        if (MyMath.IsEven(result))
                        {
                            result += 2;
                        }
                        else
                        {
                            // FNC-FNC-n-n-FNC-FNC
                            // result+2+2 = Even. Count as two
                            // result+1+1(=2) = Odd. Do not count
                            return result;
                        }
                        
                    }
                    else
                    {
                        return result;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same scan as above, but each FNC1 counts once, because in C it becomes a single symbol
        /// value. Example: "12^F134" gives 5.
        /// </summary>
        private static int CountConsecutiveDigitsOrFnc1AsOneDigit(System.Collections.Generic.List<int> input)
        {
            // Parity is checked on digitsSinceFnc1, the digits since the last FNC1, not on the
            // running total.
            var result = 0;
            var digitsSinceFnc1 = 0;
            foreach (int n in input)
            {
                if (n >= 48 && n <= 57)
                {
                    result++; // Non "special", so count it...
                    digitsSinceFnc1++;  //   and say that we have one more "n" in "n-n-n-FNC-FNC-xx"
                }
                else
                {
                    if (n == BarcodeData.SpecialCharF1)
                    {
                        if (MyMath.IsEven(digitsSinceFnc1))
                        {
                            // Except only count one (starter) of the FNCs 
                            // for example "n-n-n-fnc-fnc-n" counts as 5, not 6
                            // This ensures we do not accidentally switch to C and just use FN1s all over the place
                            result++;
                            digitsSinceFnc1 = 0;
                        }
                        else
                        {
                            // FNC-FNC-n-n-FNC-FNC
                            // result+2+2 = Even. Count as two
                            // result+1+1(=2) = Odd. Do not count
                            return result;
                        }

                    }
                    else
                    {
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Picks C when the leading run counts exactly 2 or at least 4, as in "12" or "1234X"; a
        /// run of 1 or 3 falls through. After that, A wins only if a control code (0-31) comes
        /// before any code from 96-127, otherwise B: tab then 'a' gives A, 'a' then tab gives B.
        /// </summary>
        private static Subset DetermineStartSubset(System.Collections.Generic.List<int> input)
        {
            int consecutiveDigits = CountConsecutiveDigitsOrFnc1(input);
            if (consecutiveDigits == 2)
            {
                return Subset.C;
            }
            if (consecutiveDigits >= 4)
            {
                return Subset.C;
            }

            bool bFound = false;
            foreach (int n in input)
            {
                if (IsSubsetBExclusive(n))
                {
                    bFound = true;
                }

                if (bFound == false)
                {
                    if (IsSubsetAExclusive(n))
                    {
                        return Subset.A;
                    }
                }
            }

            return Subset.B;
        }

        private static char GetSubsetSwitchChar(Subset subset)
        {
            switch (subset)
            {
                case Subset.A:
                    return SwitchToSubsetA;
                case Subset.B:
                    return SwitchToSubsetB;
                case Subset.C:
                    return SwitchToSubsetC;
                default:
                    throw new ArgumentException("Invalid subset");
            }
        }

        /// <summary>
        /// Codes 32-95 drop by 32, so 'A' (65) becomes 33. Control codes 0-31 rise by 64, so tab
        /// (9) becomes 73. Function codes map to their symbol values; anything else throws.
        /// </summary>
        private static char EncodeCharInA(int charAsAscii)
        {
            // A = 00-95

            if (charAsAscii >= 32 && charAsAscii <= 95)
            {
                // Space-'_'
                return (char)(charAsAscii - 32);
            }
            if (charAsAscii >= 0 && charAsAscii <= 31)
            {
                // 'NUL'-'US'
                return (char)(charAsAscii + 64);
            }
            if (charAsAscii == BarcodeData.SpecialCharF1)
            {
                return SpecialCharF1;
            }
            if (charAsAscii == BarcodeData.SpecialCharF2)
            {
                return SpecialCharF2;
            }
            if (charAsAscii == BarcodeData.SpecialCharF3)
            {
                return SpecialCharF3;
            }
            if (charAsAscii == BarcodeData.SpecialCharF4)
            {
                return SpecialCharF4SubsetA;
            }
            throw new ArgumentException("Invalid input for Subset A");
        }
        /// <summary>
        /// Codes 32-127 drop by 32, so 'a' (97) becomes 65. Function codes map as in A except FNC4,
        /// which is 100 here; control codes throw.
        /// </summary>
        private static char EncodeCharInB(int charAsAscii)
        {
            // B = 32-127

            if (charAsAscii >= 32 && charAsAscii <= 127)
            {
                // Space-'Del'
                return (char)(charAsAscii - 32);
            }
            if (charAsAscii == BarcodeData.SpecialCharF1)
            {
                return SpecialCharF1;
            }
            if (charAsAscii == BarcodeData.SpecialCharF2)
            {
                return SpecialCharF2;
            }
            if (charAsAscii == BarcodeData.SpecialCharF3)
            {
                return SpecialCharF3;
            }
            if (charAsAscii == BarcodeData.SpecialCharF4)
            {
                return SpecialCharF4SubsetB;
            }
            throw new ArgumentException("Invalid input for Subset B");
        }
        /// <summary>
        /// Values 0-99 are already the C value for that digit pair, and FNC1 (1001) becomes 102.
        /// </summary>
        private static char EncodeTwoCharsInC(int twoDigits)
        {
            if (twoDigits >= 0 && twoDigits <= 99)
            {
                return (char)twoDigits;
            }

            if (twoDigits == BarcodeData.SpecialCharF1)
            {
                return SpecialCharF1;
            }
            throw new ArgumentException("Invalid input for Subset C");
        }

        /// <summary>
        /// Counts only the leading run: the first code outside 0-31 ends it, so tab, tab, 'A', tab
        /// gives 2.
        /// </summary>
        private static int CountSubsetAExclusiveChars(System.Collections.Generic.IEnumerable<int> input)
        {
            var count = 0;
            foreach (int n in input)
            {
                if (IsSubsetAExclusive(n))
                {
                    count++;
                }
                else
                {
                    return count;
                }
            }

            return count;
        }
        /// <summary>
        /// Leading run of codes 96-127 only; "abC" gives 2 because 'C' (67) also fits in A.
        /// </summary>
        private static int CountSubsetBExclusiveChars(System.Collections.Generic.IEnumerable<int> input)
        {
            var count = 0;
            foreach (int n in input)
            {
                if (IsSubsetBExclusive(n))
                {
                    count++;
                }
                else
                {
                    return count;
                }
            }

            return count;
        }
        private static int CountConsecutiveDigits(System.Collections.Generic.IEnumerable<int> input)
        {
            var count = 0;
            foreach (int n in input)
            {
                if (n >= 48 && n <= 57)
                {
                    // '0' to '9'
                    count++;
                }
                else
                {
                    return count;
                }
            }
            return count;
        }
        /// <summary>
        /// True only for control codes 0-31: codes 32-95 are shared with B, and neither 96-127 nor
        /// the function codes count.
        /// </summary>
        private static bool IsSubsetAExclusive(int charAsAscii)
        {
            if (charAsAscii >= 0 && charAsAscii <= 31) return true;
            if (charAsAscii >= 96 && charAsAscii <= 127) return false;
            
            // 32-95
            return false;// Both true
        }
        private static bool IsSubsetBExclusive(int charAsAscii)
        {
            return (charAsAscii >= 96 && charAsAscii <= 127);
        }
    }
}
