/*
 * Turns GS1-128 element strings into Code 128 input and into human-readable text. The input is
 * first parsed into AI/value pairs, either from "(ai)value" text or from a digit run with an
 * optional leading "^f1". Each pair is checked against Gs1AppIdentifiers, and any required Mod10
 * check digit is written in. The pairs are then joined with "^f1" markers. EncodeBarcode passes
 * that string to Code128F, and the EncodeText overloads lay its BarcodeData display text over a
 * '?' template; the EncodeText overloads return an empty string when parsing or validation fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace RalbeLia
{
    /// <summary>
    /// GS1-128 barcode contains some merged standard barcodes inside of one barcode.
    /// For example gtin, expire date, lot number and other informtaion in one GS1-128 barcode.
    /// I.e there are many specific fields that are defined by the standard - ai (Application Identifier).
    /// </summary>
    class Gs1128
    {
        /// <summary>
        /// When parsing fails, AddCheckDigits yields null and ConvertToCode128InputString turns
        /// that into an empty string, which is still handed to Code128F.Encode.
        /// </summary>
        public string EncodeBarcode(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            string strEncode = ConvertToCode128InputString(AddCheckDigits(input));

            Code128F code128 = new Code128F();
            return code128.Encode(strEncode, Code128Subset.Auto);
        }

        public string EncodeText(string input, Gs1AiTextFormat textFormat)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            // Null here covers every parse, lookup, check digit and length failure.
            List <AiWithValue> vAiWithValues = AddCheckDigits(input);

            if(vAiWithValues == null)
            {
                return "";
            }

            string strEncode = ConvertToCode128InputString(vAiWithValues);
            // The template is built from the same pairs, so its '?' counts follow the validated
            // values, including inserted check digits.
            string strFormat = GetFormat(vAiWithValues, textFormat);
            return SetDisplayTextFormat(strEncode, strFormat);
        }

        public string EncodeText(string input, string customFormat)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            List<AiWithValue> vAiWithValues = AddCheckDigits(input);

            if (vAiWithValues == null)
            {
                return "";
            }

            string strEncode = ConvertToCode128InputString(vAiWithValues);
            return SetDisplayTextFormat(strEncode, customFormat);
        }

        /// <summary>
        /// Input starting with '(' goes to the parenthesised parser, anything else to the raw
        /// parser. Every pair is validated in place, and a single bad pair makes the whole result
        /// null.
        /// </summary>
        private List < AiWithValue > AddCheckDigits(string input)
        {
            List<AiWithValue> vAi = input.StartsWith("(") ? ConvertFromParenths(input) : ConvertFromNormalInput(input);

            if(vAi == null || vAi.Count == 0)
            {
                return null;
            }

            for(int i = 0; i < vAi.Count; ++i)
            {
                AiWithValue vAiWithVal = vAi[i];
                // Convert.ToInt32 drops leading zeros, so "01" and "1" look up the same AI; the
                // regex keeps the AI to 1 to 4 digits, so this parse cannot overflow.
                AiNumber? vAiNumber = Gs1AppIdentifiers.FindAi(Convert.ToInt32(vAiWithVal.Ai));

                if(vAiNumber.HasValue)
                {
                    AiNumber vAiNum = vAiNumber.Value;

                    string vValueWithChkDigit;

                    if (vAiNum.RequiresCheckDigit)
                    {
                        // CheckDigitPosition is 1-based. The value must hold at least the digits
                        // before it; the check digit itself may be missing.
                        if (vAiWithVal.Value.Length < vAiNum.CheckDigitPosition - 1)
                        {
                            return null;
                        }

                        // The character at CheckDigitPosition is skipped and replaced by the
                        // computed digit. For position 14, a 13-digit value gets a digit appended,
                        // while a 14-digit value has its last digit overwritten.
                        string vLeftPart = vAiWithVal.Value.Substring(0, vAiNum.CheckDigitPosition - 1);
                        string vRightPart = "";

                        if(vAiWithVal.Value.Length >= vAiNum.CheckDigitPosition)
                        {
                            vRightPart = vAiWithVal.Value.Substring(vAiNum.CheckDigitPosition);
                        }

                        string vCheckDigit = Mod10(vLeftPart);

                        if(vCheckDigit == "")
                        {
                            return null;
                        }

                        vValueWithChkDigit = vLeftPart + vCheckDigit + vRightPart;
                    }
                    else
                    {
                        vValueWithChkDigit = vAiWithVal.Value;
                    }

                    // Allowed lengths are the numeric and text parts of the AI definition added
                    // together, and they are checked after the check digit is in place.
                    int vMinLength = vAiNum.MinLengthNumeric + vAiNum.MinLengthText;
                    int vMaxLength = vAiNum.MaxLengthNumeric + vAiNum.MaxLengthText;
                    int vDataLength = vValueWithChkDigit.Length;

                    if (vDataLength < vMinLength ||vDataLength > vMaxLength)
                    {
                        return null;
                    }

                    // Stores the table's AiAsText so later lookups and the display template use
                    // that form rather than the typed one.
                    vAi[i] = new AiWithValue(vAiNum.AiAsText, vValueWithChkDigit);
                }
                else
                {
                    return null;
                }
            }

            return vAi;
        }

        private string ConvertToCode128InputString(List<AiWithValue> aiWithValues)
        {
            if(aiWithValues == null)
            {
                return "";
            }

            // The string always opens with the FNC1 marker.
            string str = "^f1";
            int size = aiWithValues.Count;

            for(int i = 0; i < size; ++i)
            {
                AiNumber? aiNumber = Gs1AppIdentifiers.FindAi(Convert.ToInt32(aiWithValues[i].Ai));

                if(! aiNumber.HasValue)
                {
                    return "";
                }

                str += aiNumber.Value.AiAsText + aiWithValues[i].Value;

                // A separator follows only variable-length AIs and never the last element, since
                // the end of the symbol ends that field.
                if(aiNumber.Value.MustUseFnc1 && i < size - 1)
                {
                    str += "^f1";
                }
            }

            return str;
        }

        /// <summary>
        /// The check digit is an extra Mod 10 digit that is appended to the end of each barcode.
        ///  It adds another level of error checking and makes sure the barcode is correctly read.
        /// The Mod 10 check digit uses the "Luhn" Algorithm.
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
        private static string Mod10(string input)
        {
            // Empty or non-digit input returns "", which AddCheckDigits treats as failure.
            if(string.IsNullOrEmpty(input))
            {
                return "";
            }

            int inputLen = input.Length;
            int sum = 0;

            for(int i = inputLen - 1; i >= 0; --i)
            {
                int check = input[i] - '0';

                if(check < 0 || check > 9)
                {
                    return "";
                }

                // Weights run from the right: the rightmost digit gets 3, the next 1, and so on.
                // For "12345": 5·3=15→5, +4=9, +3·3→8, +2→0, +1·3=3, giving check digit 10−3=7.
                if ((inputLen - i) % 2 == 0)
                {
                    sum += check;
                }
                else
                {
                    sum += 3 * check;
                }

                // Keeping only the last digit leaves the final result unchanged and keeps sum
                // small.
                sum %= 10;
            }

            int checkDigit = 10 - sum;

            // A sum of 0 would give 10; the check digit must be a single digit, so it becomes 0.
            if (checkDigit == 10)
            {
                checkDigit = 0;
            }

            return checkDigit.ToString();
        }

        private List<AiWithValue> ConvertFromParenths(string input)
        {
            List<AiWithValue> aiWithValues = new List<AiWithValue>();

            // \G forces each match to start where the previous one ended, so pairs must be
            // contiguous. A value runs up to the next '(' and cannot contain one.
            MatchCollection matches = Regex.Matches(input, @"\G\((?<ai>\d{1,4})\)(?<val>[^\(]+)");
            int completeMatchLength = 0;

            foreach (Match m in matches)
            {
                if (!string.IsNullOrEmpty(m.Value))
                {
                    completeMatchLength += m.Value.Length;

                    string ai   = m.Groups["ai"].Captures[0].Value;
                    string val  = m.Groups["val"].Captures[0].Value;

                    aiWithValues.Add(new AiWithValue(ai, val));
                }
            }

            // Any text the matches did not cover, such as a trailing "(" or "()" with no value,
            // makes the lengths differ and rejects the input.
            if (completeMatchLength != input.Length)
            {
                return null;
            }

            return aiWithValues;
        }

        private List<AiWithValue> ConvertFromNormalInput(string input)
        {
            // The leading FNC1 marker is optional and matched case-insensitively.
            if(input.StartsWith("^f1", StringComparison.InvariantCultureIgnoreCase))
            {
                input = input.Substring(3);
            }

            List<AiWithValue> aiWithValues = new List<AiWithValue>();

            BarcodeData barcodeData = new BarcodeData(input);
            int inputSize = barcodeData.TheInts.Count;

            for(int i = 0; i < inputSize; )
            {
                // At least three ints must remain: two AI digits and one data character.
                if(i+2 >= inputSize)
                {
                    return null;
                }
                
                // Reads two digits as the AI. If the table has no entry, one more digit is tried,
                // then a fourth, each only while at least one int would remain for data.
                int ai = (barcodeData.TheInts[i++] - '0') * 10 + barcodeData.TheInts[i++] - '0';
                AiNumber? aiNumber = Gs1AppIdentifiers.FindAi(ai);

                if(! aiNumber.HasValue && i+1 < inputSize)
                {
                    ai = ai * 10 + barcodeData.TheInts[i++] - '0';
                    aiNumber = Gs1AppIdentifiers.FindAi(ai);
                }

                if (!aiNumber.HasValue  && i + 1 < inputSize)
                {
                    ai = ai * 10 + barcodeData.TheInts[i++] - '0';
                    aiNumber = Gs1AppIdentifiers.FindAi(ai);
                }

                if (!aiNumber.HasValue)
                {
                    return null;
                }

                string val = "";
                int dataSize = 0;
                int dataStart = i;

                // Variable-length data runs to the next SpecialCharF1 or the end of input. The i++
                // in the condition also consumes the separator, but dataSize does not count it.
                if (aiNumber.Value.MustUseFnc1)
                {
                    while(i < inputSize && barcodeData.TheInts[i++] != BarcodeData.SpecialCharF1)
                    {
                        ++dataSize;
                    }
                }
                else
                {
                    // Fixed-length data always takes the maximum length, so a shorter final value
                    // fails the bound check below.
                    dataSize = aiNumber.Value.MaxLengthNumeric + aiNumber.Value.MaxLengthText;
                    i += dataSize;
                }

                for(int j = dataStart; j < dataStart + dataSize; ++j)
                {
                    // The bound check sits inside the loop, so it fires only when dataSize is
                    // positive.
                    if(dataStart + dataSize > inputSize)
                    {
                        return null;
                    }

                    val += ((char)barcodeData.TheInts[j]).ToString();
                }

                aiWithValues.Add(new AiWithValue(aiNumber.Value.AiAsText, val));
            }

            return aiWithValues;
        }

        /// <summary>
        /// Each '?' takes the next display character, and any other format character is copied
        /// literally. Once the text runs out the loop stops, so trailing literals are dropped. For
        /// "(??)????" over "0112345" the result is "(01)1234" plus the leftover "5".
        /// </summary>
        private string SetDisplayTextFormat(string code128Input, string format)
        {
            BarcodeData barcodeInput = new BarcodeData(code128Input);
            string dispText = barcodeInput.DisplayText;

            int textSize = dispText.Length;
            int textIdx = 0;
            string newText = "";

            for(int formatIdx = 0; formatIdx < format.Length; ++formatIdx)
            {
                char formChar = format[formatIdx];

                if(textIdx >= textSize)
                {
                    break;
                }

                if(formChar == '?')
                {
                    newText += dispText[textIdx++].ToString();
                }
                else
                {
                    newText += formChar.ToString();
                }
            }

            // Text beyond the template is appended unformatted, so an empty template returns the
            // display text unchanged.
            if(textIdx < textSize)
            {
                newText += dispText.Substring(textIdx);
            }

            return newText;
        }

        private string GetFormat(List<AiWithValue> aiWithValues, Gs1AiTextFormat textFormat)
        {
            // The Substring calls need AI and value lengths no longer than this constant.
            const string questionMarks = "????????????????????????????????????????????????????????????????????????????????????????????????????";
            string separator = "";

            switch (textFormat)
            {
                case Gs1AiTextFormat.Parentheses:
                    // With no separator, pairs are joined directly, giving templates like
                    // "(??)????(??)???".
                    separator = "";
                    break;

                case Gs1AiTextFormat.ParenthesesAndSpaces:
                    separator = " ";
                    break;

                case Gs1AiTextFormat.GroupByFour:
                    // Fixed groups of four ignore AI boundaries. SetDisplayTextFormat stops when
                    // the text ends, so unused groups vanish.
                    return "???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ";

                case Gs1AiTextFormat.None:
                    return "";
            }

            string format = "";

            foreach(AiWithValue aiWithVal in aiWithValues)
            {
                if(! string.IsNullOrEmpty(format))
                {
                    format += separator;
                }

                if(textFormat == Gs1AiTextFormat.ParenthesesAndSpaces && aiWithVal.Ai == "00")
                {
                    // Spaced grouping for an 18-character value: 1+2+5+9+1.
                    format += "(??) ? ?? ????? ????????? ?";
                }
                else if (textFormat == Gs1AiTextFormat.ParenthesesAndSpaces && aiWithVal.Ai == "01")
                {
                    // Spaced grouping for a 14-character value: 1+2+5+5+1.
                    format += "(??) ? ?? ????? ????? ?";
                }
                else
                {
                    format += "(" + questionMarks.Substring(0, aiWithVal.Ai.Length) + ")" + separator + questionMarks.Substring(0, aiWithVal.Value.Length);
                }
            }

            return format;
        }

        /// <summary>
        /// An immutable AI/value pair. Because the fields are readonly, AddCheckDigits replaces
        /// list entries instead of editing them.
        /// </summary>
        struct AiWithValue
        {
            public readonly string Ai;
            public readonly string Value;

            public AiWithValue(string ai, string val)
            {
                Ai = ai;
                Value = val;
            }
        }
    }
}
