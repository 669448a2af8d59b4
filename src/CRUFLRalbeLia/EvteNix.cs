/*
 * COM-visible wrapper classes pass each barcode call to an encoder (Code128F, Gs1128, UpcEanF,
 * Code39F, ITFF, MyMath) and return its string unchanged. In EvteNix, AiNumber is an immutable
 * record of one GS1 application identifier: its length limits, its check-digit position and
 * whether FNC1 is needed. BarcodeData turns an input string into a list of ints, expanding caret
 * escape sequences into character codes or marker values above 999. It also builds a display text
 * that keeps only printable ASCII. Construction or SetTo must come before the check-digit methods,
 * because those re-parse the stored InputText.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace CRUFLRalbeLia
{
    using RalbeLia;

    /// <summary>
    /// ClassInterfaceType.None exposes only the ICode128Fonts members to COM clients, and the fixed
    /// Guid keeps the class ID stable. Every Code 128 and GS1-128 call goes through the two shared
    /// encoder fields.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("00FD2FCF-7608-45CD-9A2A-DCCBC85D762F")]
    public class Code128Fonts : ICode128Fonts
    {
        /// <summary>
        /// Each wrapper returns a constant false here, and nothing else in these classes reads it.
        /// </summary>
        public bool UFPrefixFunctions
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Created once per wrapper instance and reused by every later call, unlike ITFFonts, which
        /// makes a new encoder per call.
        /// </summary>
        readonly Code128F code128 = new Code128F();
        readonly Gs1128 gs1128 = new Gs1128();

        public string Code128Auto(string strBarcode)
        {
            return code128.Encode(strBarcode, Code128Subset.Auto);
        }

        public string Code128A(string strBarcode)
        {
            return code128.Encode(strBarcode, Code128Subset.SubsetA);
        }

        public string Code128B(string strBarcode)
        {
            return code128.Encode(strBarcode, Code128Subset.SubsetB);
        }

        public string Code128C(string strBarcode)
        {
            return code128.Encode(strBarcode, Code128Subset.SubsetC);
        }

        public string GS1128(string str)
        {
            return gs1128.EncodeBarcode(str);
        }

        /// <summary>
        /// The four fixed-format variants differ only in the Gs1AiTextFormat value they pass.
        /// GS1128FormatTextCustom passes a caller-supplied format string to the other EncodeText
        /// overload instead.
        /// </summary>
        public string GS1128FormatText(string strBarcode)
        {
            return gs1128.EncodeText(strBarcode, Gs1AiTextFormat.ParenthesesAndSpaces);
        }

        public string GS1128FormatText2(string strBarcode)
        {
            return gs1128.EncodeText(strBarcode, Gs1AiTextFormat.Parentheses);
        }

        public string GS1128FormatText3(string strBarcode)
        {
            return gs1128.EncodeText(strBarcode, Gs1AiTextFormat.GroupByFour);
        }

        public string GS1128FormatText4(string strBarcode)
        {
            return gs1128.EncodeText(strBarcode, Gs1AiTextFormat.None);
        }

        public string GS1128FormatTextCustom(string strBarcode, string stringFormat)
        {
            return gs1128.EncodeText(strBarcode, stringFormat);
        }

        public string Mod10(string strBarcode)
        {
            // The global:: prefix pins the call to EvteNix.MyMath, so no same-named type reachable
            // through this namespace's usings can be picked instead.
            return global::EvteNix.MyMath.Mod10(strBarcode);
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("00667783-9A4E-4B20-BA31-A0936E7592B1")]
    public class UpcEanFonts : IUpcEanFonts
    {
        public bool UFPrefixFunctions
        {
            get
            {
                return false;
            }
        }

        public string UPCA(string strBarcode)
        {
            return UpcEanF.BCW_UPCA(strBarcode, true);
        }

        public string UPCE(string strBarcode)
        {
            return UpcEanF.BCW_UPCE(strBarcode, true);
        }

        public string EAN13(string strBarcode)
        {
            return UpcEanF.BCW_EAN13(strBarcode, true);
        }

        public string EAN8(string strBarcode)
        {
            return UpcEanF.BCW_EAN8(strBarcode, true);
        }

        public string Mod10(string strBarcode)
        {
            return global::EvteNix.MyMath.Mod10(strBarcode);
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("00A5CF81-CABF-4544-B7A2-C700026B3492")]
    public class Code39Fonts : ICode39Fonts
    {
        public bool UFPrefixFunctions
        {
            get
            {
                return false;
            }
        }

        public string Code39(string strBarcode)
        {
            return global::EvteNix.Code39F.Code39(strBarcode);
        }

        public string Code39Check(string strBarcode)
        {
            return global::EvteNix.Code39F.Code39Check(strBarcode);
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("00B86950-4CA5-4A33-95EB-C7E6CD195042")]
    public class ITFFonts : IitfFonts
    {
        public bool UFPrefixFunctions
        {
            get
            {
                return false;
            }
        }

        public string ITF(string strBarcode)
        {
            var itf = new ITFF();
            return itf.Encode(strBarcode);
        }

        public string ITFCheck(string strBarcode)
        {
            var itf = new ITFF();
            // Appends the Mod10 result to the data before encoding, so "1234" is encoded as "1234"
            // plus its check character. Here MyMath is resolved through this namespace's usings,
            // not through the explicit global:: path that the Mod10 wrappers use.
            strBarcode += MyMath.Mod10(strBarcode);
            return itf.Encode(strBarcode);
        }
    }
}

namespace EvteNix
{
    /// <summary>
    /// The limits are stored exactly as given and are not checked against each other. mustUseFnc1
    /// and requiresCheckDigit are derived in the full constructor.
    /// </summary>
    internal struct AiNumber
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int aiCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string dataContent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string dataTitle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int minLengthNumeric;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int maxLengthNumeric;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int minLengthText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int maxLengthText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool addDigitToAi;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool mustUseFnc1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool requiresCheckDigit;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int checkDigitPosition;

        public int Ai
        {
            get
            {
                return aiCode;
            }
        }

        public string AiAsText
        {
            get
            {
                // Pads single-digit AIs to two characters, so 0 gives "00" and 1 gives "01".
                // Values from 10 up print as they are, for example 310 gives "310".
                if (Ai <= 9)
                {
                    return "0" + Ai;
                }

                return Ai.ToString();
            }
        }

        public string DataContent
        {
            get
            {
                return dataContent;
            }
        }

        public string DataTitle
        {
            get
            {
                return dataTitle;
            }
        }

        public int MinLengthNumeric
        {
            get
            {
                return minLengthNumeric;
            }
        }

        public int MaxLengthNumeric
        {
            get
            {
                return maxLengthNumeric;
            }
        }

        public int MinLengthText
        {
            get
            {
                return minLengthText;
            }
        }

        public int MaxLengthText
        {
            get
            {
                return maxLengthText;
            }
        }

        public bool AddDigitToAi
        {
            get
            {
                return addDigitToAi;
            }
        }

        public bool MustUseFnc1
        {
            get
            {
                return mustUseFnc1;
            }
        }

        public bool RequiresCheckDigit
        {
            get
            {
                return requiresCheckDigit;
            }
        }

        public int CheckDigitPosition
        {
            get
            {
                return checkDigitPosition;
            }
        }

        /// <summary>
        /// The shorter constructors chain to the full one with addDigitToAi false and checkDigitPos
        /// 0, and 0 means no check digit.
        /// </summary>
        public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText,
            string dataContent, string dataTitle) : this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataContent, dataTitle, false, 0)
        {
        }

        public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText, string dataContent, string dataTitle, bool addDigitToAi) : this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataContent, dataTitle, addDigitToAi, 0)
        {
        }

        public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText, string dataContent, string dataTitle, int checkDigitPos) : this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataContent, dataTitle, false, checkDigitPos)
        {
        }

        public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText, string dataContent, string dataTitle, bool addDigitToAi, int checkDigitPos)
        {
            this.aiCode = ai;
            this.minLengthNumeric = minLengthNumeric;
            this.maxLengthNumeric = maxLengthNumeric;
            this.minLengthText = minLengthText;
            this.maxLengthText = maxLengthText;
            this.dataContent = dataContent;
            this.dataTitle = dataTitle;
            this.addDigitToAi = addDigitToAi;
            // Reduces the AI to its leading two digits for the lookup: 3102 / 100 = 31, 310 / 10 =
            // 31, and 21 stays 21.
            int normalizedAi = ai;
            if (ai > 999)
                normalizedAi = ai / 100;
            else if (ai > 99)
                normalizedAi = ai / 10;
            bool matchFound = false;
            // A linear scan of the predefined list. If the normalized prefix is found, mustUseFnc1
            // is false; any AI whose prefix is missing from the list is marked as needing FNC1.
            foreach (int predefinedAi in RalbeLia.Gs1AppIdentifiers.PredefinedLengthIdentifiers)
            {
                if (predefinedAi == normalizedAi)
                {
                    matchFound = true;
                    break;
                }
            }
            this.mustUseFnc1 = !matchFound;
            this.checkDigitPosition = checkDigitPos;
            // Only a positive position turns the check digit on, so 0 or a negative value means
            // none.
            this.requiresCheckDigit = checkDigitPos > 0;
        }
    }

    /// <summary>
    /// The marker constants start at 1001, above 999, the largest value a three-digit ^NNN or ^xNNN
    /// escape can produce. This keeps them from colliding with those escaped byte values.
    /// </summary>
    internal class BarcodeData
    {
        public const int Fnc1 = 1001;

        public const int Fnc2 = 1002;

        public const int Fnc3 = 1003;

        public const int Fnc4 = 1004;

        public const int EciMarker = 2001;

        public const int StructuredAppendMarker = 2002;

        public const int ReaderProgrammingMarker = 2003;

        public const int Macro05Marker = 2005;

        public const int Macro06Marker = 2006;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool containsEci;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool containsStructuredAppend;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool containsMacroChar;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool containsReaderProgrammingChar;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> theInts;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> theIntsWithOptionalCheckDigit;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string displayText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string inputText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Encoding characterEncoding;

        public bool ContainsEci
        {
            get
            {
                return containsEci;
            }
            private set
            {
                containsEci = value;
            }
        }

        public bool ContainsStructuredAppend
        {
            get
            {
                return containsStructuredAppend;
            }
            private set
            {
                containsStructuredAppend = value;
            }
        }

        public bool ContainsMacroChar
        {
            get
            {
                return containsMacroChar;
            }
            private set
            {
                containsMacroChar = value;
            }
        }

        public bool ContainsReaderProgrammingChar
        {
            get
            {
                return containsReaderProgrammingChar;
            }
            private set
            {
                containsReaderProgrammingChar = value;
            }
        }

        public List<int> TheInts
        {
            get
            {
                return theInts;
            }
            private set
            {
                theInts = value;
            }
        }

        public List<int> TheIntsWithOptionalCheckDigit
        {
            get
            {
                return theIntsWithOptionalCheckDigit;
            }
            private set
            {
                theIntsWithOptionalCheckDigit = value;
            }
        }

        public string DisplayText
        {
            get
            {
                return displayText;
            }
            private set
            {
                displayText = value;
            }
        }

        public string InputText
        {
            get
            {
                return inputText;
            }
            private set
            {
                inputText = value;
            }
        }

        public Encoding CharacterEncoding
        {
            get
            {
                return characterEncoding;
            }
            set
            {
                characterEncoding = value;
            }
        }

        /// <summary>
        /// Keeps outside code from creating an instance with no parsed data.
        /// </summary>
        private BarcodeData()
        {
        }

        /// <summary>
        /// Copies TheInts into a new list, so changes to the copy's list don't affect the source.
        /// The Contains* flags, CharacterEncoding and TheIntsWithOptionalCheckDigit are not copied
        /// and stay at their defaults.
        /// </summary>
        public BarcodeData(BarcodeData copyFrom)
        {
            TheInts = new List<int>(copyFrom.TheInts);
            DisplayText = copyFrom.DisplayText;
            InputText = copyFrom.InputText;
        }

        public BarcodeData(string defaultBarcode, Encoding characterEncoding = null)
        {
            Set(defaultBarcode, true, characterEncoding);
        }

        /// <summary>
        /// Parses input into TheInts and DisplayText. Pass updateInputText false to re-parse while
        /// keeping the original InputText.
        /// </summary>
        private void Set(string input, bool updateInputText, Encoding characterEncoding = null)
        {
            if (updateInputText)
                InputText = input;

            // Overwritten on every call, so SetTo resets it to null.
            CharacterEncoding = characterEncoding;
            if (CharacterEncoding != null)
            {
                // Each byte outside printable ASCII 32–126 is rewritten as a ^xNNN escape. For
                // example, UTF-8 "é" becomes bytes 195 and 169, giving "^x195^x169", which
                // ReplaceSpecialChars later turns back into 195 and 169. A caret (94) is printable
                // and stays as it is, so it still starts an escape.
                var bytes = CharacterEncoding.GetBytes(input);
                string output = "";
                foreach (var byteValue in bytes)
                {
                    if (byteValue < 32 || byteValue > 126)
                        output += "^x" + byteValue.ToString().PadLeft(3, '0');
                    else
                    {
                        output += ((char) byteValue).ToString();
                    }
                }

                input = output;
            }

            // Must run before DisplayText, which is filtered from TheInts.
            TheInts = ReplaceSpecialChars(input);
            DisplayText = GetReadableCharsOnly(TheInts);
        }

        /// <summary>
        /// Returns raw values, including marker codes and the numbers that follow them.
        /// </summary>
        public int this[int i]
        {
            get
            {
                return TheInts[i];
            }
        }

        public char GetAtAsChar(int position)
        {
            return (char)TheInts[position];
        }

        public int GetAtAsDigit(int position)
        {
            // Subtracts '0' (48), so '7' (55) gives 7. A non-digit gives an out-of-range value,
            // for example 'A' (65) gives 17.
            return TheInts[position] - 48;
        }

        /// <summary>
        /// Counts parsed tokens, not input characters: "^F1AB" has length 3.
        /// </summary>
        public int GetLength()
        {
            return TheInts.Count;
        }

        /// <summary>
        /// Re-parses InputText plus the check character, so escapes are read again, but
        /// CharacterEncoding's byte conversion is not applied. When addCheckDigit is false,
        /// TheIntsWithOptionalCheckDigit keeps whatever it held before, possibly null.
        /// </summary>
        public void SetTheIntsWithOptionalCheckDigit(bool addCheckDigit, char checkChar, bool showDigitInText)
        {
            if (addCheckDigit)
            {
                TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(InputText + checkChar);
                // The check digit appears in the display only when showDigitInText is true;
                // otherwise the display is rebuilt from TheInts.
                DisplayText = GetReadableCharsOnly(showDigitInText ? TheIntsWithOptionalCheckDigit : TheInts);
                return;
            }

            DisplayText = GetReadableCharsOnly(TheInts);
        }

        /// <summary>
        /// Same as the char overload, but appends a string, for check values longer than one
        /// character.
        /// </summary>
        public void SetTheIntsWithOptionalCheckDigit(bool addCheckDigit, string checkChars, bool showDigitsInText)
        {
            if (addCheckDigit)
            {
                TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(InputText + checkChars);
                DisplayText = GetReadableCharsOnly(showDigitsInText ? TheIntsWithOptionalCheckDigit : TheInts);
                return;
            }

            DisplayText = GetReadableCharsOnly(TheInts);
        }

        private List<int> ReplaceSpecialChars(string inputText)
        {
            var result = new List<int>();
            // Alternatives are tried left to right, and the final "." takes any single other
            // character. A lone caret not followed by a known pattern therefore becomes 94.
            // IgnoreCase also admits ^X, ^C, ^T, ^Q, ^D and ^f1. Without Singleline, "." does not
            // match '\n', so newlines produce no token.
            var matches = Regex.Matches(inputText, "\\^\\d\\d\\d|\\^~|\\^`|\\^x\\d\\d\\d|\\^c\\d{6}|\\^t|\\^q\\d{9}|\\^d|\\^\\^|\\^F[1-4]|.",
                RegexOptions.IgnoreCase);

            foreach (Match match in matches)
            {
                if (string.IsNullOrEmpty(match.Value)) continue;
                if (match.Value.StartsWith("^c", true, CultureInfo.InvariantCulture))
                {
                    int eci;
                    // "^c000026" adds EciMarker, then 26. If the parse fails, nothing is added but
                    // the token is still consumed.
                    if (int.TryParse(match.Value.Substring(2, 6), out eci))
                    {
                        result.Add(EciMarker);
                        result.Add(eci);
                        ContainsEci = true;
                    }

                    continue;
                }

                // The flag and marker are added before parsing. The nine digits split 2/2/5, so
                // "^q010200042" adds 2002, 1, 2, 42.
                if (match.Value.StartsWith("^q", true, CultureInfo.InvariantCulture))
                {
                    ContainsStructuredAppend = true;
                    result.Add(StructuredAppendMarker);
                    int newSymbolSize;
                    if (int.TryParse(match.Value.Substring(2, 2), out newSymbolSize))
                    {
                        result.Add(newSymbolSize);
                    }

                    int id;
                    if (int.TryParse(match.Value.Substring(4, 2), out id))
                    {
                        result.Add(id);
                    }

                    int messageId;
                    if (int.TryParse(match.Value.Substring(6, 5), out messageId))
                    {
                        result.Add(messageId);
                    }

                    continue;
                }

                // ^d adds Macro05Marker and ^t adds Macro06Marker, in either case. The Contains*
                // flags are only ever set, never cleared by a later parse.
                if (match.Value.Equals("^d", StringComparison.InvariantCultureIgnoreCase))
                {
                    result.Add(Macro05Marker);
                    ContainsMacroChar = true;
                    continue;
                }

                if (match.Value.Equals("^t", StringComparison.InvariantCultureIgnoreCase))
                {
                    result.Add(Macro06Marker);
                    ContainsMacroChar = true;
                    continue;
                }

                if (match.Value.Equals("^`", StringComparison.InvariantCultureIgnoreCase))
                {
                    result.Add(ReaderProgrammingMarker);
                    ContainsReaderProgrammingChar = true;
                    continue;
                }

                // Plain characters and ^NNN, ^xNNN, ^^, ^~ and ^F1–^F4 tokens are all converted
                // here.
                result.Add(SpecialCharToInt(match.Value));
            }

            return result;
        }

        private string GetReadableCharsOnly(IEnumerable<int> input)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (int num in input)
            {
                // Drops everything outside 32–126, so FNC and other markers, control codes and
                // escaped bytes such as 195 never appear in the display. The numbers that follow
                // markers are filtered only by their value.
                if (num >= 32 && num <= 126) stringBuilder.Append((char) num);
            }

            return stringBuilder.ToString();
        }

        private static int SpecialCharToInt(string chars)
        {
            // A token without a caret maps to its character code, so "A" gives 65.
            if (chars[0] != '^')
                return chars[0];

            int code;
            // The switch is case-sensitive, which is why both ^f and ^F forms are listed. "^",
            // "^^" and "^~" all give a literal caret (94).
            switch (chars)
            {
                case "^":
                case "^^":
                case "^~":
                    code = 94;
                    break;
                case "^f1":
                case "^F1":
                    code = Fnc1;
                    break;
                case "^f2":
                case "^F2":
                    code = Fnc2;
                    break;
                case "^f3":
                case "^F3":
                    code = Fnc3;
                    break;
                case "^f4":
                case "^F4":
                    code = Fnc4;
                    break;
                default:
                    // Only ^NNN and ^xNNN reach this case. The last three characters are parsed,
                    // so "^065" gives 65 and "^x195" gives 195. A failed parse yields -1.
                    if (!int.TryParse(chars.Substring(chars.Length - 3), out code))
                        code = -1;
                    break;
            }

            return code;
        }

        /// <summary>
        /// Always clears CharacterEncoding. With updateInputText false, the check-digit methods
        /// still work from the earlier InputText.
        /// </summary>
        public void SetTo(string theData, bool updateInputText)
        {
            Set(theData, updateInputText, null);
        }
    }
}
