/*
 * Turns GS1 application-identifier data into the Code 128 input string for a GS1-128 barcode, plus
 * a human-readable text line. Input comes either in parenthesised form such as "(01)…(10)…" or as
 * raw digits, where identifiers are found by lookup in Gs1AppIdentifiers. Both forms are parsed
 * into a list of identifier/value pairs. AddCheckDigits then recomputes the check digit where one
 * is required and checks the value length. The list is then joined into the Code 128 string with
 * FNC1 markers, and the display text is made by filling a '?' placeholder pattern with that
 * string's DisplayText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace EvteNix
{
    internal class Gs1128Barcode
    {
        /// <summary>
        /// One parsed element: the identifier digits as text and its data value, immutable after
        /// construction.
        /// </summary>
        private struct AiWithValue
        {
            public AiWithValue(string ai, string val)
            {
                Ai = ai;
                Value = val;
            }

            public string Ai { get; private set; }
            public string Value { get; private set; }
        }

        /// <returns>the full GS1-128 input string as required for the barcode without start and stop chars.</returns>
        public string GetAsCode128InputString(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                // Empty input short-circuits; invalid input yields "" as well, because
                // ConvertToCode128InputString returns "" when AddCheckDigits gives null.
                return "";
            }

            return ConvertToCode128InputString(AddCheckDigits(input));
        }

        public string EncodeText(string input, Gs1AiTextFormat textFormat, bool multiLine = false)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            var aiWithValues = AddCheckDigits(input);
            if (aiWithValues == null)
            {
                return "";
            }
            var barcodeString = ConvertToCode128InputString(aiWithValues);
            // The format is built from the validated pairs, so placeholder counts match the
            // lengths after check digits were inserted.
            var format = GetFormat(aiWithValues, textFormat, multiLine);         
            return SetDisplayTextFormat(barcodeString, format);
        }

        public string EncodeText(string input, string customFormat)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            var aiWithValues = AddCheckDigits(input);
            if (aiWithValues == null)
            {
                return "";
            }
            var barcodeString = ConvertToCode128InputString(aiWithValues);
            // The caller's format is applied as is: each '?' takes one display character, and
            // other characters are copied literally.
            return SetDisplayTextFormat(barcodeString, customFormat);
        }

        /// <returns>List of AiWithValue objects inclusive check digit or null if the input is not valid.</returns>
        private List<AiWithValue> AddCheckDigits(string input)
        {
            List<AiWithValue> aiWithValues;
            // A leading '(' selects the parenthesised parser; anything else is read as raw
            // identifier digits.
            if (input.StartsWith("("))
            {
                aiWithValues = ConvertFromParenths(input);
            }
            else
            {
                aiWithValues = ConvertFromNormalInput(input);
            }

            if (aiWithValues == null || aiWithValues.Count == 0) return null;

            int count = aiWithValues.Count;
            for (int i = 0; i < count; i++)
            {
                AiWithValue aiWithValue = aiWithValues[i];

                // The identifier text must parse as an integer; unknown identifiers make the whole
                // input invalid.
                AiNumber? aiNumber = Gs1AppIdentifiers.FindAi(Convert.ToInt32(aiWithValue.Ai));
                if (aiNumber.HasValue)
                {
                    var ai = aiNumber.Value;
                    string txt;
                    if (ai.RequiresCheckDigit)
                    {
                        // CheckDigitPosition is 1-based, so the value must hold at least the
                        // digits before it.
                        if (aiWithValue.Value.Length < ai.CheckDigitPosition - 1) return null;
                        string first = aiWithValue.Value.Substring(0, ai.CheckDigitPosition - 1);
                        string last = "";
                        // Any character at CheckDigitPosition is dropped and replaced by the
                        // computed digit, so a given check digit is overwritten, not verified.
                        // Example with position 4: "123" and "1239" both become "1236".
                        if (aiWithValue.Value.Length >= ai.CheckDigitPosition)
                        {
                            last = aiWithValue.Value.Substring(ai.CheckDigitPosition);
                        }
                        string cd = Mod10(first);
                        if (cd == "") return null;
                        txt = first + cd + last;
                    }
                    else
                    {
                        txt = aiWithValue.Value;
                    }

                    // Allowed length is the sum of the numeric and text limits, checked after the
                    // check digit is inserted.
                    int minAllowed = ai.MinLengthNumeric + ai.MinLengthText;
                    int maxAllowed = ai.MaxLengthNumeric + ai.MaxLengthText;
                    int txtLen = txt.Length;
                    if (txtLen < minAllowed || txtLen > maxAllowed) return null;

                    // The element is rebuilt with the canonical identifier text from the lookup.
                    aiWithValues[i] = new AiWithValue(ai.AiAsText, txt);
                }
                else
                {
                    return null;
                }
            }
            return aiWithValues;
        }

        private string ConvertToCode128InputString(List<AiWithValue> aiWithValues)
        {
            if (aiWithValues == null)
            {
                return "";
            }
            const char fnc1 = '\u01cc';
            // Output always begins with the fixed "01" prefix and an FNC1 marker, ahead of the
            // first identifier.
            string str = "01" + fnc1;

            int count = aiWithValues.Count;
            for (int i = 0; i < count; i++)
            {
                AiNumber? aiNumber = Gs1AppIdentifiers.FindAi(Convert.ToInt32(aiWithValues[i].Ai));
                if (!aiNumber.HasValue) return "";
                str += aiNumber.Value.AiAsText + aiWithValues[i].Value;
                // Variable-length fields need FNC1 to end them when another field follows; the
                // last field needs none.
                if (aiNumber.Value.MustUseFnc1 && i < count - 1)
                {
                    str += fnc1;
                }
            }
            return str;
        }

        private static string Mod10(string input)
        {
            if (string.IsNullOrEmpty(input)) return "";

            int len = input.Length;
            int sum = 0;
            // Walks from the rightmost digit: odd positions from the right are weighted 3 and even
            // ones 1, with the sum kept mod 10. Example "123": 3*3=9, +2=11→1, +3*1=4, result
            // 10-4=6.
            for (int i = len - 1; i >= 0; i--)
            {
                int digit = input[i] - '0';
                // Any non-digit gives "", which AddCheckDigits treats as invalid input.
                if (digit < 0 || digit > 9) return "";

                if ((len - i) % 2 == 0) sum += digit;
                else sum += 3 * digit;
                sum %= 10;
            }

            int result = 10 - sum;
            // A sum of 0 gives a check digit of 0, not 10.
            if (result == 10) result = 0;

            return result.ToString();
        }

        private List<AiWithValue> ConvertFromParenths(string input)
        {
            List<AiWithValue> aiWithValues = new List<AiWithValue>();

            // Each match is "(digits)" followed by everything up to the next '('.
            MatchCollection matches = Regex.Matches(input, @"\((?<ai>\d*)\)(?<txt>[^\(]*)");

            int lengthAll = 0;
            foreach (Match match in matches)
            {
                if (string.IsNullOrEmpty(match.Value))
                {
                    continue;
                }
                lengthAll += match.Value.Length;
                string ai = match.Groups["ai"].Captures[0].Value;
                string val = match.Groups["txt"].Captures[0].Value;
                aiWithValues.Add(new AiWithValue(ai, val));
            }

            // If the matched lengths don't add up to the whole input, some characters lay outside
            // any "(ai)value" group, so the input is rejected. Example: "(01)123(10)AB" gives
            // 7+6=13, equal to its length.
            if (lengthAll != input.Length)
            {
                return null;
            }
            return aiWithValues;
        }

        /// <summary>
        /// Converts from normal barcode input to AiWithValue list.
        /// </summary>
        private List<AiWithValue> ConvertFromNormalInput(string input)
        {
            // A leading '«' is dropped before parsing.
            if (input.StartsWith("«", StringComparison.InvariantCultureIgnoreCase))
            {
                input = input.Substring(1);
            }

            List<AiWithValue> aiWithValues = new List<AiWithValue>();
            var barcodeData = new BarcodeData(input, null);
            int len = barcodeData.TheInts.Count;
            int i = 0;
            // Each pass reads one identifier and its value, and needs at least three code values
            // left.
            while (i + 2 < len)
            {
                // Code values minus 0x30 give digit values. The identifier is tried as 2 digits,
                // then 3, then 4, until the lookup succeeds.
                int aiNum = (barcodeData.TheInts[i++] - 0x30) * 10 + barcodeData.TheInts[i++] - 0x30;
                AiNumber? aiNumber = Gs1AppIdentifiers.FindAi(aiNum);
                if (!aiNumber.HasValue && i + 1 < len)
                {
                    aiNum = aiNum * 10 + barcodeData.TheInts[i++] - 0x30;
                    aiNumber = Gs1AppIdentifiers.FindAi(aiNum);
                }

                if (!aiNumber.HasValue && i + 1 < len)
                {
                    aiNum = aiNum * 10 + barcodeData.TheInts[i++] - 0x30;
                    aiNumber = Gs1AppIdentifiers.FindAi(aiNum);
                }

                if (!aiNumber.HasValue) return null;

                string val = "";
                int dataSize = 0;

                int aiValPos = i;
                if (aiNumber.Value.MustUseFnc1)
                {
                    // Variable-length values run to the next FNC1 or to the end; i moves past the
                    // FNC1, which is not counted in dataSize.
                    while (i < len && barcodeData.TheInts[i++] != BarcodeData.Fnc1)
                    {
                        dataSize++;
                    }
                }
                else
                {
                    // Fixed-length values always take the maximum length from the identifier
                    // table.
                    dataSize = aiNumber.Value.MaxLengthNumeric + aiNumber.Value.MaxLengthText;
                    i += dataSize;
                }

                for (int j = aiValPos; j < aiValPos + dataSize; j++)
                {
                    // A fixed-length value running past the end of the data makes the input
                    // invalid.
                    if (aiValPos + dataSize > len) return null;
                    val += ((char)barcodeData.TheInts[j]).ToString();
                }
                var aiWithValue = new AiWithValue(aiNumber.Value.AiAsText, val);
                aiWithValues.Add(aiWithValue);
            }
            // Leftover code values that could not form a full identifier and value make the whole
            // input invalid.
            return i < len
                ? null
                : aiWithValues;
        }

        #region Display Text Formatting
        private string SetDisplayTextFormat(string code128Input, string format)
        {
            // The placeholders are filled from the DisplayText of the Code 128 string, not from
            // the raw input.
            string input = new BarcodeData(code128Input, null).DisplayText;

            int len = input.Length;
            var s = "";
            int i = 0;
            foreach (var c in format)
            {
                // Formatting stops once the display text is used up, so literal characters after
                // the last used '?' are dropped.
                if (i >= len) break;
                if (c == '?')
                    s += input[i++];
                else
                    s += c;
            }

            // Display characters beyond the format's '?' count are appended unformatted. Example:
            // format "(??)??" with text "0112345" gives "(01)12345".
            if (i < len)
            {
                s += input.Substring(i);
            }

            return s;
        }

        private string GetFormat(List<AiWithValue> aiWithValues, Gs1AiTextFormat textFormat, bool multiLine = false)
        {
            // Parentheses uses no separator and ParenthesesAndSpaces uses ':' between the
            // identifier and the value and between elements. None keeps "" and adds no
            // parentheses.
            string separator = "";
            switch (textFormat)
            {
                case Gs1AiTextFormat.Parentheses:
                    separator = "";
                    break;
                case Gs1AiTextFormat.ParenthesesAndSpaces:
                    separator = ":";
                    break;
                case Gs1AiTextFormat.GroupByFour:
                    // GroupByFour returns a resolved fixed format and does not depend on the
                    // elements.
                    return StringResolver.ResolveString("", 58553);
            }

            string placeholders = new string('?', 200);
            string format = "";
            for (int i = 0; i < aiWithValues.Count; i++)
            {
                AiWithValue aiWithValue = aiWithValues[i];
                // In multi-line mode elements are split by newlines rather than by the separator.
                if (!string.IsNullOrEmpty(format) && !multiLine)
                {
                    format += separator;
                }

                if (textFormat == Gs1AiTextFormat.None)
                {
                    format += new string('?', aiWithValue.Ai.Length + aiWithValue.Value.Length);
                }
                else if (textFormat == Gs1AiTextFormat.ParenthesesAndSpaces && aiWithValue.Ai == StringResolver.ResolveString("", 63196))
                {
                    format += StringResolver.ResolveString("", 61898);
                }
                else if (textFormat == Gs1AiTextFormat.ParenthesesAndSpaces && aiWithValue.Ai == StringResolver.ResolveString("", 63718))
                {
                    format += StringResolver.ResolveString("", 60386);
                }
                else
                {
                    // General layout: "(", one '?' per identifier digit, a resolved string, the
                    // separator, then one '?' per value character.
                    format = format + "(" + placeholders.Substring(0, aiWithValue.Ai.Length) + StringResolver.ResolveString("", 58216) + separator + placeholders.Substring(0, aiWithValue.Value.Length);
                }

                if (multiLine && i != aiWithValues.Count - 1)
                {
                    format += Environment.NewLine;
                }
            }
            return format;
        }

        #endregion
    }
}
