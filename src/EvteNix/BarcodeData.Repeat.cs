using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace EvteNix
{
    /// <summary>
    /// Holds the Datacontent to be printed in a barcode
    /// </summary>
    internal class BarcodeData
    {
        public const int Fnc1Char = 1001;
        public const int Fnc2Char = 1002;
        public const int Fnc3Char = 1003;
        public const int Fnc4Char = 1004;
        /// <summary>
        /// int in the sequence of characters for RenlaLia that indicates to
        /// read the next 3-6 characters as an ECI code, and set the encoding to that.
        /// </summary>
       public const int EciChar = 2001;
        /// <summary>
        /// Special character demarcating A structured append program sequence..
        /// </summary>
       public const int StructuredAppendChar = 2002;
        /// <summary>
        /// Special character indicating end of reader programming code.
        /// </summary>
       public const int EndReaderProgramCode = 2003;
        /// <summary>
        /// Special Character indicating a renlalia macro 05
        /// </summary>
        public const int Macro05Char = 2005;
        /// <summary>
        /// Special Character indicating a renlalia macro 06
        /// </summary>
        public const int Macro06Char = 2006;
        private bool containsEci;
        private bool containsStructuredAppend;
        private bool containsMacroChar;
        private bool containsReaderProgrammingChar;
        private List<int> theInts;
        private List<int> theIntsWithOptionalCheckDigit;
        private string displayText;
        private string inputText;
        private Encoding characterEncoding;

        public bool ContainsEci
        {
            get => containsEci;
            private set => containsEci = value;
        }

        public bool ContainsStructuredAppend
        {
            get => containsStructuredAppend;
            private set => containsStructuredAppend = value;
        }

        public bool ContainsMacroChar
        {
            get => containsMacroChar;
            private set => containsMacroChar = value;
        }

        public bool ContainsReaderProgrammingChar
        {
            get => containsReaderProgrammingChar;
            private set => containsReaderProgrammingChar = value;
        }

        /// <summary>
        /// the raw int representation of this barcodedata
        /// </summary>
        public List<int> TheInts
        {
            get => theInts;
            private set => theInts = value;
        }

        /// <summary>
        /// the raw int representation of this barcodedata, including a possibly optional checkdigit appended to the end.
        /// </summary>
        public List<int> TheIntsWithOptionalCheckDigit
        {
            get => theIntsWithOptionalCheckDigit;
            private set => theIntsWithOptionalCheckDigit = value;
        }

        /// <summary>
        /// A string representation of this barcodedata, without any control characters or undisplayable characters.
        /// This string can be used for display purposes, so that only readable characters are displayed.
        /// </summary>
        public string DisplayText
        {
            get => displayText;
            private set => displayText = value;
        }

        /// <summary>
        /// The original, as inputted, value of this barcode. Both control and undisplayable chars may be present.
        /// for viewing purposes, use DisplayText instead.
        /// </summary>
        public string InputText
        {
            get => inputText;
            private set => inputText = value;
        }

        /// <summary>
        /// Encoding used when setting this BarcodeData
        /// </summary>
        public Encoding CharacterEncoding
        {
            get => characterEncoding;
            set => characterEncoding = value;
        }

        private BarcodeData()
        {
            // not to be called.
        }


        /// <summary>
        /// constructor for copying.
        /// </summary>
        /// <param name="copyFrom"></param>
        public BarcodeData(BarcodeData copyFrom)
        {
            TheInts = new List<int>(copyFrom.TheInts);
            DisplayText = copyFrom.DisplayText;
            InputText = copyFrom.InputText;
        }

        public BarcodeData(String defaultBarcode, Encoding characterEncoding = null)
        {
            Set(defaultBarcode, true, characterEncoding);
        }

        private void Set(string input, bool updateInputText, Encoding characterEncoding = null)
        {
            if (updateInputText)
            {
                InputText = input;
            }

            CharacterEncoding = characterEncoding;
            if (CharacterEncoding != null)
            {
                var bytes = CharacterEncoding.GetBytes(input);
                var sb = "";
                foreach (var byteValue in bytes)
                {
                    if (byteValue < 32 || byteValue > 126)
                        sb += "<" + byteValue.ToString().PadLeft(3, '0');
                    else
                        sb += ((char)byteValue)
                            .ToString();
                }

                input = sb;
            }

            TheInts = ReplaceSpecialChars(input);
            DisplayText = GetReadableCharsOnly(TheInts);
        }


        /// <summary>
        /// returns the Codepoint of the character at position 'i'
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public int this[int i] => TheInts[i];

        public char GetAtAsChar(int position)
        {
            return (char)TheInts[position];
        }

        public int GetAtAsDigit(int position)
        {
            return TheInts[position] - '0';
        }

        public int GetLength()
        {
            return TheInts.Count;
        }

        /// <summary>
        /// Sets theIntsWithOptionalCheckDigit, and the DisplayText
        /// </summary>
        /// <param name="addCheckDigit"></param>
        /// <param name="checkChar"></param>
        /// <param name="showDigitInText"></param>
        public void SetTheIntsWithOptionalCheckDigit(bool addCheckDigit, char checkChar, bool showDigitInText)
        {
            if (addCheckDigit)
            {
                TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(InputText + checkChar);
                DisplayText = GetReadableCharsOnly(showDigitInText ? TheIntsWithOptionalCheckDigit : TheInts);
            }
            else
            {
                DisplayText = GetReadableCharsOnly(TheInts);
            }
        }

        public void SetTheIntsWithOptionalCheckDigit(bool addCheckDigit, string checkChars, bool showDigitsInText)
        {
            if (addCheckDigit)
            {
                TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(InputText + checkChars);
                DisplayText = GetReadableCharsOnly(showDigitsInText ? TheIntsWithOptionalCheckDigit : TheInts);
            }
            else
            {
                DisplayText = GetReadableCharsOnly(TheInts);
            }
        }

        /// <summary>
        /// replaces special characters in the input string with the 4 character form used by barcode fonts, or a range
        /// of special ints to denote special characters like eci modifiers and structured append modifiers.
        /// </summary>
        /// <param name="inputText"></param>
        /// <returns></returns>
        private List<int> ReplaceSpecialChars(string inputText)
        {
            var result = new List<int>();
            foreach (Match match in Regex.Matches(inputText, @"<\d{1,3}>|<SAP>|<EPC>|\\x1b<|<FN1>|<EOT>|<E00>|<M05>|<M06>|.", RegexOptions.IgnoreCase))
            {
                if (string.IsNullOrEmpty(match.Value))
                    continue;

                if (match.Value.StartsWith(@"<3", true, System.Globalization.CultureInfo.InvariantCulture))
                {
                    // eci definition found,
                    // read ints
                    if (!int.TryParse(match.Value.Substring(2, 6), out var eci))
                    {
                        continue;
                    }

                    result.Add(EciChar);
                    result.Add(eci);
                    ContainsEci = true;
                }
                else if (match.Value.StartsWith(@"<1", true, System.Globalization.CultureInfo.InvariantCulture))
                {
                    // structured append code
                    ContainsStructuredAppend = true;
                    result.Add(StructuredAppendChar);
                    if (int.TryParse(match.Value.Substring(2, 2), out var newSymbolSize))
                    {
                        result.Add(newSymbolSize); // new symbol size.
                    }

                    if (int.TryParse(match.Value.Substring(4, 2), out var id))
                    {
                        result.Add(id); // id of this symbol.
                    }

                    if (!int.TryParse(match.Value.Substring(6, 5), out var aiMessageId))
                    {
                        continue;
                    }

                    result.Add(aiMessageId);
                }
                else if (match.Value.Equals(@"<M05>", StringComparison.InvariantCultureIgnoreCase))
                {
                    result.Add(Macro05Char);
                    ContainsMacroChar = true;
                }
                else if (match.Value.Equals(@"<M06>", StringComparison.InvariantCultureIgnoreCase))
                {
                    result.Add(Macro06Char);
                    ContainsMacroChar = true;
                }
                else if (match.Value.Equals(@"<EOT>", StringComparison.InvariantCultureIgnoreCase))
                {
                    result.Add(EndReaderProgramCode);
                    ContainsReaderProgrammingChar = true;
                }
                else
                {
                    result.Add(SpecialCharToInt(match.Value));
                }
            }

            return result;
        }

        /// <summary>
        /// Given a text string, only return characters from that string that are readable.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string GetReadableCharsOnly(IEnumerable<int> input)
        {
            var sb = new StringBuilder();
            foreach (var i in input)
            {
                if (i >= 32 && i <= 126)
                    sb.Append((char)i);
            }

            return sb.ToString();
        }



        private static int SpecialCharToInt(string chars)
        {
            if (chars[0] != '^')
                return chars[0];

            switch (chars)
            {
                case "<":
                case @"\\":
                    return 94;
                case @"\t":
                case @"\xa":
                    return Fnc1Char;
                case @"\xd":
                case @"\x1d":
                    return Fnc2Char;
                case @"\b":
                case @"\x1c":
                    return Fnc3Char;
                case @"\x1e":
                case @"\x1f":
                    return Fnc4Char;
                default:
                    if (Int32.TryParse(chars.Substring(1, 3), out var value))
                        return value;
                    return -1;
            }
        }

        /// <summary>
        /// Sets the BarcodeData to this string, with explicit definition to whether this text should be stored as the inputtext
        /// </summary>
        /// <param name="theData"></param>
        /// <param name="updateInputText"></param>

        public void SetTo(string theData, bool updateInputText)
        {
            Set(theData, updateInputText);
        }
    }
}
