/*
 * Turns a caret-escaped string into a list of integer codes and a printable display string,
 * keeping the raw input alongside. The constructor and SetTo both go through Set, which runs
 * ReplaceSpecialChars and then GetReadableCharsOnly, so TheInts and DisplayText change together.
 * SetTheIntsWithOptionalCheckDigit builds a second list from InputText plus check characters and
 * may let them show in DisplayText.
 */
using System.Collections.Generic;
using System.Text;

namespace RalbeLia
{
    class BarcodeData
    {
        /// <summary>
        /// These start above 999, the largest value a three-digit ^ escape can produce, so they
        /// never collide with a literal code.
        /// </summary>
        public const int SpecialCharF1 = 1001;
        public const int SpecialCharF2 = 1002;
        public const int SpecialCharF3 = 1003;
        public const int SpecialCharF4 = 1004;

        private List<int> _theIntsWithOptionalCheckDigit;
        private List<int> _theInts;
        public List<int> TheInts { get { return _theInts; } private set { _theInts = value; } }
        public List<int> TheIntsWithOptionalCheckDigit { get { return _theIntsWithOptionalCheckDigit; } private set { _theIntsWithOptionalCheckDigit = value; } }

        private string _displayText;
        private string _inputText;
        public string DisplayText { get { return _displayText; } private set { _displayText = value; } }
        public string InputText { get { return _inputText; } private set { _inputText = value; } }

        private BarcodeData()
        {
        }
        public BarcodeData(BarcodeData copyFrom)
        {
            // Copied into a new list, so later changes to either instance's list leave the other
            // untouched.
            TheInts = new List<int>(copyFrom._theInts);
            DisplayText = copyFrom.DisplayText;
            InputText = copyFrom.InputText;
        }
        
        public BarcodeData(string defaultBarcode)
        {
            Set(defaultBarcode, true);
        }

        private void Set(string input, bool updateInputText)
        {
            if (updateInputText)
            {
                InputText = input;
            }

            _theInts = ReplaceSpecialChars(input);
            DisplayText = GetReadableCharsOnly(_theInts);
        }

        public int GetAtAsInt(int position)
        {
            return _theInts[position];
        }
        public char GetAtAsChar(int position)
        {
            return (char)(_theInts[position]);
        }
        /// <summary>
        /// Subtracts the code of '0', so '7' gives 7; a non-digit gives a value outside 0-9, for
        /// example 'A' gives 17.
        /// </summary>
        public int GetAtAsDigit(int position)
        {
            return (_theInts[position] - '0');
        }
        public int GetLength()
        {
            return _theInts.Count;
        }

        public void SetTheIntsWithOptionalCheckDigit(bool addCheckDigit, char checkChar, bool showDigitInText)
        {
            if (addCheckDigit)
            {
                // Parses InputText plus the check character instead of extending TheInts, so after
                // SetTo(..., false) the list follows the earlier input text.
                TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(_inputText + checkChar);

                DisplayText = GetReadableCharsOnly(showDigitInText ? TheIntsWithOptionalCheckDigit : _theInts);
            }
            else
            {
                // TheIntsWithOptionalCheckDigit keeps its previous value when no check digit is
                // added.
                DisplayText = GetReadableCharsOnly(_theInts);
            }

        }
        public void SetTheIntsWithOptionalCheckDigit(bool addCheckDigit, string checkChars, bool showDigitsInText)
        {
            if (addCheckDigit)
            {
                TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(_inputText + checkChars);

                DisplayText = GetReadableCharsOnly(showDigitsInText ? TheIntsWithOptionalCheckDigit : _theInts);
            }
            else
            {
                DisplayText = GetReadableCharsOnly(_theInts);
            }
        }

        private List<int> ReplaceSpecialChars(string inputText)
        {
            var result = new List<int>();

            // Alternatives are tried left to right at each position, so ^ plus three digits, or
            // ^F1-^F4, wins over a lone caret, and IgnoreCase lets ^f1 match. Example:
            // "A^F1^065^^" gives 65, 1001, 65, 94. The final '.' does not match a newline, so
            // newlines are dropped.
            var regex = new System.Text.RegularExpressions.Regex(@"\^\d\d\d|\^F1|\^F2|\^F3|\^F4|\^\^|.", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            var matches = regex.Matches(inputText);
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                if (!string.IsNullOrEmpty(match.Value))
                {
                    result.Add(SpecialCharToInt(match.Value));
                }
            }

            return result;
        }

        // Printable char = between ' ' (space) and '~'
        private string GetReadableCharsOnly(IEnumerable<int> input)
        {
            var sb = new StringBuilder();
            foreach (int i in input)
            {
                // Control codes and the 1001-1004 function codes are skipped, so 65, 1001, 9, 66
                // gives "AB".
                if (i >= 32 && i <= 126)
                {
                    // Space up to ~
                    sb.Append((char)i);
                }
            }
            return sb.ToString();
        }

        private static int SpecialCharToInt(string chars)
        {
            // A match that does not start with a caret is a single character and maps to its own
            // code.
            if (chars[0] != '^')
            {
                return chars[0];
            }
            // else: It is a ^ (first char)

            int result = -1;
            switch (chars)
            {
                // A lone caret arrives here when no recognised escape follows it, as in "^x" or a
                // trailing "^".
                case "^":
                case "^^":
                    result = '^';
                    break;

                case "^F1":
                case "^f1":
                    result = SpecialCharF1;
                    break;

                case "^F2":
                case "^f2":
                    result = SpecialCharF2;
                    break;

                case "^F3":
                case "^f3":
                    result = SpecialCharF3;
                    break;

                case "^F4":
                case "^f4":
                    result = SpecialCharF4;
                    break;

                default:
                    {
                        // Only the ^ddd form reaches this point, so characters 1-3 are the digits:
                        // "^123" gives 123. "^999" gives 999, which every Code 128 validator
                        // rejects.
                        if (!int.TryParse(chars.Substring(1, 3), out result))
                        {
                            result = -1;
                        }
                    }
                    break;
            }

            return result;
        }

        public void SetTo(string theData, bool updateInputText)
        {
            Set(theData, updateInputText);
        }
    }
}
