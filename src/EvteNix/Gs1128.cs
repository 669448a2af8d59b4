/*
 * Turns GS1 data, given either as "(AI)value" groups or as a plain run of characters, into a Code
 * 128 input string plus optional human-readable text. Every public method first calls
 * AddCheckDigits, which parses the input into AI/value pairs, looks each AI up in
 * Gs1AppIdentifiers, rewrites required check digits and checks lengths.
 * ConvertToCode128InputString then joins the pairs after a leading '&' and puts '&' after
 * variable-length fields. EncodeText also builds a '?' template (from GetFormat or from the
 * caller) and fills it from the DisplayText of a BarcodeData built on that string. A parse or
 * lookup failure ends in an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EvteNix
{
    /// <summary>
    /// GetFormat turns these into templates. NoParenthesisNoSpaces runs AI and value digits
    /// together. Parentheses wraps each AI in brackets. ParenthesesAndSpaces also puts spaces
    /// between groups and uses fixed labels for AIs 01 and 00. GroupByFour ignores the AIs and uses
    /// fixed hyphenated groups of four.
    /// </summary>
    enum Gs1AiTextFormat
    {
        NoParenthesisNoSpaces,
        Parentheses,
        ParenthesesAndSpaces,
        GroupByFour
    }

    /// <summary>
    /// Holds no fields, so calls do not affect each other.
    /// </summary>
    class Gs1128
    {
        #region "Structure"
        // Internal use only
        private struct AiWithValue
        {
            private string _ai;
            private string _value;

            /// <summary>
            /// The setters are private, so a pair cannot change after it is built. AddCheckDigits
            /// stores a new instance back into the list rather than editing one in place.
            /// </summary>
            public AiWithValue(string ai, string val)
            {
                Ai = ai;
                Value = val;
            }

            public string Ai { get { return _ai; } private set { _ai = value; } }
            public string Value { get { return _value; } private set { _value = value; } }
        }
        #endregion

        #region "Public Functions"

        /// <summary>
        /// A null list from AddCheckDigits becomes "" inside ConvertToCode128InputString, so a bad
        /// input gives an empty string rather than an exception.
        /// </summary>
        public string GetAsCode128InputString(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            return ConvertToCode128InputString(AddCheckDigits(input));
        }

        /// <summary>
        /// Step order matters: the Code 128 string is built first, and SetDisplayTextFormat takes
        /// its characters from that string, not from the raw input.
        /// </summary>
        public string EncodeText(string input, Gs1AiTextFormat textFormat, bool multiLine = false)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            var aiWithValues = AddCheckDigits(input);

            if (aiWithValues == null)
                return "";

            string code128Input = ConvertToCode128InputString(aiWithValues);

            // Get a new formatted value for the display text
            string format = GetFormat(aiWithValues, textFormat, multiLine);

            return SetDisplayTextFormat(code128Input, format);
        }

        /// <summary>
        /// In customFormat, each '?' takes the next display character and any other character is
        /// copied literally.
        /// </summary>
        public string EncodeText(string input, string customFormat)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            var aiWithValues = AddCheckDigits(input);

            if (aiWithValues == null)
                return "";

            string code128Input = ConvertToCode128InputString(aiWithValues);

            return SetDisplayTextFormat(code128Input, customFormat);
        }

        #endregion

        #region "Private Functions"

        /// <summary>
        /// CheckDigitPosition is 1-based. The digits before it go to Mod10, the character at that
        /// position is replaced, and anything after it is kept. Example: position 3 with value "12"
        /// gives "123", and value "129" also gives "123". A value that fails the length check, a
        /// non-digit prefix, or an AI that FindAi does not know makes the whole result null.
        /// </summary>
        private List<AiWithValue> AddCheckDigits(string input)
        {
            var aiWithValues = (input.StartsWith("(")) ? ConvertFromParenths(input) : ConvertFromNormalInput(input);

            // Sanity check
            if (aiWithValues == null)
                return null;
            int aiCount = aiWithValues.Count;
            if (aiCount == 0)
                return null;
            // Check check digits
            for (int i = 0; i < aiCount; i++)
            {
                var aiWithValue = aiWithValues[i];
                // Do we know this AI?
                AiNumber? myAiNum = Gs1AppIdentifiers.FindAi(System.Convert.ToInt32(aiWithValue.Ai));
                if (myAiNum.HasValue)
                {
                    AiNumber myAi = myAiNum.Value;
                    // Does this AI require a check digit?
                    string valueWithCheckDigit;
                    if (myAi.RequiresCheckDigit)
                    {
                        // A value exactly CheckDigitPosition-1 long passes, and the check digit is
                        // appended to it.
                        if (aiWithValue.Value.Length < (myAi.CheckDigitPosition - 1))
                            return null;
                        string openValue = aiWithValue.Value.Substring(0, myAi.CheckDigitPosition - 1);
                        string closeValue = "";
                        if (aiWithValue.Value.Length >= myAi.CheckDigitPosition)
                            closeValue = aiWithValue.Value.Substring(myAi.CheckDigitPosition);
                        string checkDigit = Mod10(openValue);
                        if (checkDigit == "")
                            return null;
                        valueWithCheckDigit = openValue + checkDigit + closeValue;
                    }
                    else
                    {
                        valueWithCheckDigit = aiWithValue.Value;
                    }

                    // Length check
                    int minLength = myAi.MinLengthNumeric + myAi.MinLengthText;
                    int maxLength = myAi.MaxLengthNumeric + myAi.MaxLengthText;
                    int actLength = valueWithCheckDigit.Length;
                    if (actLength < minLength || actLength > maxLength)
                        return null;
                    // Replace with the new value
                    aiWithValues[i] = new AiWithValue(myAi.AiAsText, valueWithCheckDigit);
                }
                else
                    return null;
            }

            return aiWithValues;
        }

        /// <summary>
        /// '&amp;' goes only after AIs flagged MustUseFnc1 and never after the last pair.
        /// Fixed-length fields need no terminator, because ConvertFromNormalInput reads them by
        /// their maximum length.
        /// </summary>
        private string ConvertToCode128InputString(List<AiWithValue> aiWithValues)
        {
            if (aiWithValues == null)
                return "";

            // First, add start character and FNC1
            string inputString = "&";
            // Next concatenate all AI and values, with FNC1 between as necessary
            int aiCount = aiWithValues.Count;
            for (int i = 0; i < aiCount; i++)
            {
                AiNumber? myAi = Gs1AppIdentifiers.FindAi(System.Convert.ToInt32(aiWithValues[i].Ai));
                if (!myAi.HasValue)
                    return "";
                inputString += myAi.Value.AiAsText + aiWithValues[i].Value;
                if (myAi.Value.MustUseFnc1 && i < aiCount - 1)
                    inputString += "&";
            }
            return inputString;
        }

        /// <summary>
        /// From the rightmost digit leftwards, weights alternate 3, 1, 3, and so on. The total is
        /// reduced mod 10 at each step. Example: "12" gives 2*3 + 1 = 7, so the check digit is 10 -
        /// 7 = 3. Any non-digit returns "".
        /// </summary>
        private static string Mod10(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            // Returns the check digit according to the MOD10 algorithm
            int len = input.Length;
            int total = 0;
            for (int i = len - 1; i >= 0; i--)
            {
                int digit = input[i] - '0';
                if (digit < 0 || digit > 9)
                    return "";
                if ((len - i) % 2 == 0)
                    total += digit;
                else
                    total += 3 * digit;
                total %= 10;
            }
            int checkDigit = 10 - total;
            if (checkDigit == 10)
                checkDigit = 0;
            return checkDigit.ToString();
        }

        /// <summary>
        /// Each match is "(digits)" followed by characters other than '('. The summed match lengths
        /// must equal the input length, so any unmatched text makes the result null. Example:
        /// "(01)12(10)AB" gives 6 + 6 = 12, which passes; "(01)12()" gives 6 against 8, which
        /// fails.
        /// </summary>
        private List<AiWithValue> ConvertFromParenths(string input)
        {
            var aiWithValues = new List<AiWithValue>();
            MatchCollection matches = Regex.Matches(input, @"\((?<ai>[0-9]+)\)(?<value>[^\(]+)");
            int totalLen = 0;
            foreach (Match m in matches)
            {
                // Sanity check
                if (string.IsNullOrEmpty(m.Value))
                    continue;

                totalLen += m.Value.Length;
                string ai = m.Groups["ai"].Captures[0].Value;
                string val = m.Groups["value"].Captures[0].Value;
                aiWithValues.Add(new AiWithValue(ai, val));
            }
            if (totalLen != input.Length)
                return null;

            return aiWithValues;
        }

        /// <summary>
        /// For each field, a 2-digit AI is tried first, then 3 digits, then 4, stopping at the
        /// first one FindAi knows. Fewer than three codes left at the start of a field returns
        /// null.
        /// </summary>
        private List<AiWithValue> ConvertFromNormalInput(string input)
        {
            if (input.StartsWith("&", StringComparison.InvariantCultureIgnoreCase))
                input = input.Substring(1);

            var aiWithValues = new List<AiWithValue>();
            BarcodeData barcodeData = new BarcodeData(input, null);

            int inputLength = barcodeData.TheInts.Count;
            int pos = 0;

            while (pos < inputLength)
            {
                if (pos + 2 >= inputLength)
                    return null;

                // C# evaluates operands left to right, so the two pos++ read consecutive codes.
                int ai = (barcodeData.TheInts[pos++] - '0') * 10 + barcodeData.TheInts[pos++] - '0';
                AiNumber? theAi = Gs1AppIdentifiers.FindAi(ai);
                if (!theAi.HasValue && pos + 1 < inputLength)
                {
                    ai = ai * 10 + barcodeData.TheInts[pos++] - '0';
                    theAi = Gs1AppIdentifiers.FindAi(ai);
                }
                if (!theAi.HasValue && pos + 1 < inputLength)
                {
                    ai = ai * 10 + barcodeData.TheInts[pos++] - '0';
                    theAi = Gs1AppIdentifiers.FindAi(ai);
                }

                if (!theAi.HasValue)
                    return null;

                string value = "";
                int dataSize = 0;
                int dataStart = pos;
                if (theAi.Value.MustUseFnc1)
                {
                    // pos++ also runs on the code that equals Fnc1Char, so that separator is
                    // consumed but not counted in dataSize.
                    while (pos < inputLength && barcodeData.TheInts[pos++] != BarcodeData.Fnc1Char)
                        dataSize++;
                }
                else
                {
                    dataSize = theAi.Value.MaxLengthNumeric + theAi.Value.MaxLengthText;
                    pos += dataSize;
                }

                for (int indx = dataStart; indx < dataStart + dataSize; indx++)
                {
                    if (dataStart + dataSize > inputLength)
                        return null;
                    value += ((char)barcodeData.TheInts[indx]).ToString();
                }

                aiWithValues.Add(new AiWithValue(theAi.Value.AiAsText, value));
            }

            return aiWithValues;
        }

        /// <summary>
        /// Example: format "(??)????" with display "01123456" gives "(01)1234", and the leftover
        /// "56" is appended. The loop stops once the display text runs out, so literal characters
        /// after the last filled '?' are dropped.
        /// </summary>
        private string SetDisplayTextFormat(string code128Input, string format)
        {
            BarcodeData barcodeData = new BarcodeData(code128Input, null);

            string displayText = barcodeData.DisplayText;
            int displayLength = displayText.Length;

            // Fill each '?' in the format with the next display character
            int pos = 0;
            string result = "";
            for (int i = 0; i < format.Length; i++)
            {
                char formatChar = format[i];
                if (pos >= displayLength)
                    break;
                if (formatChar == '?')
                    result += displayText[pos++].ToString();
                else
                    result += formatChar.ToString();
            }

            // Append whatever the format had no room for
            if (pos < displayLength)
                result += displayText.Substring(pos);

            return result;
        }

        /// <summary>
        /// Example: ParenthesesAndSpaces with pairs 10/"ABC" and 21/"X" gives "(??) ??? (??) ?".
        /// With multiLine there is no separator between pairs; a newline goes between them instead.
        /// Substring throws if an AI or value is longer than the 200 placeholders.
        /// </summary>
        private string GetFormat(List<AiWithValue> aiWithValues, Gs1AiTextFormat textFormat, bool multiLine = false)
        {
            string separator = "";
            switch (textFormat)
            {
                case Gs1AiTextFormat.NoParenthesisNoSpaces:
                    separator = "";
                    break;
                case Gs1AiTextFormat.Parentheses:
                    separator = "";
                    break;
                case Gs1AiTextFormat.ParenthesesAndSpaces:
                    separator = " ";
                    break;
                case Gs1AiTextFormat.GroupByFour:
                    return "????-????-????-????-????-????-????-????-????-????";
            }

            // Make the format string (max 200 chars == 50 AIs)
            string placeholders = new string('?', 200);
            string format = "";

            for (int i = 0; i < aiWithValues.Count; i++)
            {
                var aiWithValue = aiWithValues[i];
                if (!string.IsNullOrEmpty(format) && !multiLine)
                    format += separator;

                if (textFormat == Gs1AiTextFormat.NoParenthesisNoSpaces)
                    format += new string('?', aiWithValue.Ai.Length + aiWithValue.Value.Length);
                else if (textFormat == Gs1AiTextFormat.ParenthesesAndSpaces && aiWithValue.Ai == "01")
                    format += "&GTIN-14 ";
                else if (textFormat == Gs1AiTextFormat.ParenthesesAndSpaces && aiWithValue.Ai == "00")
                    format += "&SSCC ";
                else
                    format = format + "(" + placeholders.Substring(0, aiWithValue.Ai.Length) + ")" + separator + placeholders.Substring(0, aiWithValue.Value.Length);

                if (multiLine && i != aiWithValues.Count - 1)
                    format += Environment.NewLine;
            }

            return format;
        }

        #endregion
    }
}
