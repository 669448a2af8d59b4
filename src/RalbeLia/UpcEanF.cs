/*
 * Turns a digit string into an encoded character string for UPC-A, UPC-E, EAN-13 or EAN-8, each
 * with an optional two- or five-digit supplement. Each public BCW method can trim the input and
 * returns an empty string when the input is not all digits. It then picks a layout from the input
 * length, recomputes the check digit with CheckDigit and passes any trailing supplement to AddOn.
 * Finally it joins guard and spacing characters with per-digit characters that GetChar looks up in
 * ten-character tables; GetParity chooses which table serves each left-half digit. All state is
 * constant, so calls share nothing.
 */
using System;

namespace RalbeLia
{
    internal static class UpcEanF
    {
        private enum UpcEanBarcodeType
        {
            SYMB_UPCA = 1,
            SYMB_UPCE = 2,
            SYMB_EAN13 = 3,
            SYMB_EAN8 = 4
        }

        /// <summary>
        /// In each ten-character table, GetChar uses the digit's value as the index. charsetA and
        /// charsetB are chosen by the A or B letter that GetParity returns, and charsetC holds
        /// right-half digits.
        /// </summary>
        private const string charsetA = "ABCDEFGHIJ";
        private const string charsetALong = "abcdefghij";
        private const string charsetC = "0123456789";
        private const string charsetCLong = "!\"#$%&'()*";
        private const string charsetB = "QRSTUVWXYZ";
        /// <summary>
        /// Used for the digits written outside the guards, such as the leading number-system digit
        /// and the trailing check digit.
        /// </summary>
        private const string digitsOnly = "qrstuvwxyz";
        private const string bar = "|";
        private const string SPACE = "{";
        private const string THREE_SPACES = "{{{";
        /// <summary>
        /// A single character, used before EAN supplements, where UPC layouts use THREE_SPACES.
        /// </summary>
        private const string SEVEN_SPACES = "}";
        private const string TRIPLE_BAR = "~";
        /// <summary>
        /// Supplement tables, chosen per digit by the A or B letters of the pattern that AddOn
        /// picks.
        /// </summary>
        private const string charsetASupp = "+,./:;=?@K";
        private const string charsetBSupp = "LMNOP[\\]^_";
        private const string LEFT_GUARD = "m";
        private const string SEPARATOR = "n";

        /// <summary>
        /// Accepts 11 or 12 digits, or 7 or 8 (UPC-E, expanded to UPC-A), or 13 or 14 (plus a
        /// two-digit supplement), or 16 or 17 (plus a five-digit supplement). Any other length
        /// returns an empty string. The check digit is always recomputed, so a supplied one is
        /// ignored.
        /// </summary>
        public static string BCW_UPCA(string bc, bool bTrimSpaces)
        {
            if (bTrimSpaces && bc != null)
                bc = bc.Trim();

            if (!IsNumeric(bc))
                return "";

            string upca = "";
            string sAddOn = "";

            switch (bc.Length)
            {
                case 11:
                case 12:
                    upca = bc.Substring(0, 11) + CheckDigit(UpcEanBarcodeType.SYMB_UPCA, bc.Substring(0, 11));
                    sAddOn = "";
                    break;
                case 7:
                case 8:
                    // Only the first seven digits reach UPCEtoUPCA, which expands them to 11
                    // digits, so an eighth, UPC-E check digit is dropped.
                    upca = UPCEtoUPCA(bc.Substring(0, 7));
                    upca += CheckDigit(UpcEanBarcodeType.SYMB_UPCA, upca);
                    break;
                case 13:
                case 14:
                    upca = bc.Substring(0, 11) + CheckDigit(UpcEanBarcodeType.SYMB_UPCA, bc.Substring(0, 11));
                    // With 13 digits the supplement follows 11 data digits, and with 14 it follows
                    // a check digit; either way the last two digits are the supplement.
                    sAddOn = AddOn(bc.Substring(bc.Length - 2));
                    break;
                case 16:
                case 17:
                    upca = bc.Substring(0, 11) + CheckDigit(UpcEanBarcodeType.SYMB_UPCA, bc.Substring(0, 11));
                    sAddOn = AddOn(bc.Substring(bc.Length - 5));
                    break;
                default:
                    return "";
            }

            // The layout is: number-system digit as a readable character, three spaces, left
            // guard, six left digits, centre guard, six right digits ending with the check digit,
            // right guard, three spaces, and the check digit as a readable character.
            string encoded = GetChar(digitsOnly, upca.Substring(0, 1));
            encoded += THREE_SPACES;
            encoded += bar;
            // The first digit is written twice, once readable above and once here from
            // charsetALong; the check digit below mirrors this with charsetCLong.
            encoded += GetChar(charsetALong, upca.Substring(0, 1));

            for (int i = 1; i < 6; i++)
                encoded += GetChar(charsetA, upca.Substring(i, 1));

            encoded += SPACE + bar + SPACE;

            for (int i = 6; i < 11; i++)
                encoded += GetChar(charsetC, upca.Substring(i, 1));

            encoded += GetChar(charsetCLong, upca.Substring(11, 1));
            encoded += bar;
            encoded += THREE_SPACES;
            encoded += GetChar(digitsOnly, upca.Substring(11, 1));

            if (sAddOn.Length > 0)
                encoded += THREE_SPACES + sAddOn;

            return encoded;
        }

        /// <summary>
        /// Accepts 12 or 13 digits, 14 or 15 with a two-digit supplement, or 17 or 18 with a
        /// five-digit one. The check digit is recomputed from the first 12 digits.
        /// </summary>
        public static string BCW_EAN13(string bc, bool bTrimSpaces)
        {
            if (bTrimSpaces && bc != null)
                bc = bc.Trim();

            if (!IsNumeric(bc))
                return "";

            string ean13 = "";
            string sAddOn = "";

            switch (bc.Length)
            {
                case 12:
                case 13:
                    ean13 = bc.Substring(0, 12) + CheckDigit(UpcEanBarcodeType.SYMB_EAN13, bc.Substring(0, 12));
                    sAddOn = "";
                    break;
                case 14:
                case 15:
                    ean13 = bc.Substring(0, 12) + CheckDigit(UpcEanBarcodeType.SYMB_EAN13, bc.Substring(0, 12));
                    sAddOn = AddOn(bc.Substring(bc.Length - 2));
                    break;
                case 17:
                case 18:
                    ean13 = bc.Substring(0, 12) + CheckDigit(UpcEanBarcodeType.SYMB_EAN13, bc.Substring(0, 12));
                    sAddOn = AddOn(bc.Substring(bc.Length - 5));
                    break;
                default:
                    return "";
            }

            // The leading digit gets no bar characters of its own: it is shown as a readable
            // character and, through GetParity, picks charsetA or charsetB for each of the next
            // six digits.
            string encoded = GetChar(digitsOnly, ean13.Substring(0, 1));
            encoded += THREE_SPACES;
            encoded += bar;
            int parityDigit = System.Convert.ToInt32(ean13.Substring(0, 1));

            // For example, a leading 1 selects row AABABB, so the digits at indices 1, 2 and 4 use
            // charsetA and those at indices 3, 5 and 6 use charsetB.
            for (int i = 1; i <= 6; i++)
            {
                if (GetParity(UpcEanBarcodeType.SYMB_EAN13, i, parityDigit) == "A")
                {
                    encoded += GetChar(charsetA, ean13.Substring(i, 1));
                }
                else
                {
                    encoded += GetChar(charsetB, ean13.Substring(i, 1));
                }
            }

            encoded += SPACE + bar + SPACE;

            // Indices 7 to 12 form the right half, ending with the check digit. Unlike UPC-A, no
            // readable check digit follows.
            for (int i = 7; i < 13; i++)
                encoded += GetChar(charsetC, ean13.Substring(i, 1));

            encoded += bar;

            // EAN supplements are preceded by the single SEVEN_SPACES character.
            if (sAddOn.Length > 0)
                encoded += SEVEN_SPACES + sAddOn;

            return encoded;
        }

        /// <summary>
        /// Accepts six digits (a leading 0 is added), 7 or 8 digits, 9 or 10 with a two-digit
        /// supplement, or 12 or 13 with a five-digit one. Inputs of seven or more digits must start
        /// with 0, or the result is empty.
        /// </summary>
        public static string BCW_UPCE(string bc, bool bTrimSpaces)
        {
            if (bTrimSpaces && bc != null)
                bc = bc.Trim();

            if (!IsNumeric(bc))
                return "";

            string upce = "";
            string sAddOn = "";

            switch (bc.Length)
            {
                case 6:
                    // CheckDigit expands the six digits through UPCEtoUPCA, so this is the check
                    // digit of the equivalent UPC-A code; upce ends up eight characters long.
                    upce = "0" + bc + CheckDigit(UpcEanBarcodeType.SYMB_UPCE, bc);
                    break;
                case 7:
                case 8:
                    if (bc.Substring(0, 1) == "0")
                        upce = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.SYMB_UPCE, bc.Substring(0, 7));
                    else
                        return "";
                    break;
                case 9:
                case 10:
                    if (bc.Substring(0, 1) == "0")
                        upce = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.SYMB_UPCE, bc.Substring(0, 7));
                    else
                        return "";
                    sAddOn = AddOn(bc.Substring(bc.Length - 2));
                    break;
                case 12:
                case 13:
                    if (bc.Substring(0, 1) == "0")
                        upce = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.SYMB_UPCE, bc.Substring(0, 7));
                    else
                        return "";
                    sAddOn = AddOn(bc.Substring(bc.Length - 5));
                    break;
                default:
                    return "";
            }

            string encoded = GetChar(digitsOnly, upce.Substring(0, 1));
            encoded += THREE_SPACES;
            encoded += bar;
            // The check digit at index 7 gets no bars of its own; it selects the parity row
            // instead. With check digit 0, row BBBAAA sends the first three data digits to
            // charsetB and the last three to charsetA.
            int parityDigit = System.Convert.ToInt32(upce.Substring(7, 1));

            for (int i = 1; i <= 6; i++)
            {
                if (GetParity(UpcEanBarcodeType.SYMB_UPCE, i, parityDigit) == "A")
                {
                    encoded += GetChar(charsetA, upce.Substring(i, 1));
                }
                else
                {
                    encoded += GetChar(charsetB, upce.Substring(i, 1));
                }
            }

            // There is no centre guard: SPACE and TRIPLE_BAR close the symbol right after the
            // sixth data digit.
            encoded += SPACE + TRIPLE_BAR;
            encoded += THREE_SPACES;
            encoded += GetChar(digitsOnly, upce.Substring(7, 1));

            if (sAddOn.Length > 0)
                encoded += THREE_SPACES + sAddOn;

            return encoded;
        }

        /// <summary>
        /// Accepts 7 or 8 digits, 9 or 10 with a two-digit supplement, or 12 or 13 with a
        /// five-digit one. The check digit is recomputed from the first seven.
        /// </summary>
        public static string BCW_EAN8(string bc, bool bTrimSpaces)
        {
            if (bTrimSpaces && bc != null)
                bc = bc.Trim();

            if (!IsNumeric(bc))
                return "";

            string ean8 = "";
            string sAddOn = "";

            switch (bc.Length)
            {
                case 7:
                case 8:
                    ean8 = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.SYMB_EAN8, bc.Substring(0, 7));
                    break;
                case 9:
                case 10:
                    ean8 = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.SYMB_EAN8, bc.Substring(0, 7));
                    sAddOn = AddOn(bc.Substring(bc.Length - 2));
                    break;
                case 12:
                case 13:
                    ean8 = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.SYMB_EAN8, bc.Substring(0, 7));
                    sAddOn = AddOn(bc.Substring(bc.Length - 5));
                    break;
                default:
                    return "";
            }

            // No readable digits flank the guards. Four digits come from charsetA, then the centre
            // guard, then three digits and the check digit from charsetC, with no parity choice.
            string encoded = bar;

            for (int i = 0; i < 4; i++)
                encoded += GetChar(charsetA, ean8.Substring(i, 1));

            encoded += SPACE + bar + SPACE;

            for (int i = 4; i < 8; i++)
                encoded += GetChar(charsetC, ean8.Substring(i, 1));

            encoded += bar;

            if (sAddOn.Length > 0)
                encoded += SEVEN_SPACES + sAddOn;

            return encoded;
        }

        /// <summary>
        /// Expands a UPC-E body to 11 UPC-A digits without a check digit. s[0] is ignored and the
        /// number system is forced to 0, and the seventh character decides where the zeros go. For
        /// example, 0123453 ends in 3, giving 0 + 123 + 00000 + 45 = 01230000045.
        /// </summary>
        private static string UPCEtoUPCA(string s)
        {
            if (!IsNumeric(s))
                return "";

            const string numberSystem = "0";
            switch (s.Length)
            {
                case 6:
                    s = "0" + s;
                    break;
                case 7:
                case 8:
                    break;
                default:
                    return "";
            }

            int lastDigit = System.Convert.ToInt32(s.Substring(6, 1));
            string upca = "";

            // Every branch yields 11 digits: 1+2+1+4+3, 1+3+5+2, 1+4+5+1 and 1+5+4+1.
            if (lastDigit >= 0 && lastDigit <= 2)
                upca = numberSystem + s.Substring(1, 2) + lastDigit + "0000" + s.Substring(3, 3);
            else if (lastDigit == 3)
                upca = numberSystem + s.Substring(1, 3) + "00000" + s.Substring(4, 2);
            else if (lastDigit == 4)
                upca = numberSystem + s.Substring(1, 4) + "00000" + s.Substring(5, 1);
            else if (lastDigit >= 5 && lastDigit <= 9)
                upca = numberSystem + s.Substring(1, 5) + "0000" + s.Substring(6, 1);
            else
                return "";

            return upca;
        }

        /// <summary>
        /// Encodes a 2- or 5-digit supplement, opened with the left guard and with a separator
        /// between its digits.
        /// </summary>
        private static string AddOn(string bc)
        {
            if (!IsNumeric(bc))
                return "";

            string supplement;
            int supplementLength;

            switch (bc.Length)
            {
                case 2:
                    supplement = "AAABBABB";
                    // Two-digit supplements choose a two-letter pattern by value mod 4; for
                    // example, 34 % 4 = 2 selects BA.
                    int pairIndex = System.Convert.ToInt32(bc) % 4;
                    supplementLength = 2;
                    supplement = supplement.Substring(pairIndex * supplementLength, supplementLength);
                    break;
                case 5:
                    supplement = "BBAAABABAABAABABAAABABBAAAABBAAAABBABABAABAABAABAB";
                    // Five-digit supplements weight the digits 3, 9, 3, 9, 3 from the left, and
                    // the last digit of the sum selects a five-letter row. For 12345 the sum is
                    // 3+18+9+36+15 = 81, which selects row 1, BABAA.
                    int weightedSum = 0;
                    for (int j = 1; j <= 5; j++)
                    {
                        int multiplier = j % 2 == 0 ? 9 : 3;
                        weightedSum += multiplier * System.Convert.ToInt32(bc.Substring(j - 1, 1));
                    }
                    int patternStart = weightedSum % 10 * 5;
                    supplement = supplement.Substring(patternStart, 5);
                    break;
                default:
                    return "";
            }

            // Each pattern letter picks charsetASupp or charsetBSupp for the digit at the same
            // index. SEPARATOR goes between digits but not after the last one.
            string encoded = LEFT_GUARD;
            int len = supplement.Length;
            for (int j = 0; j < len; j++)
            {
                if (supplement.Substring(j, 1) == "A")
                    encoded += GetChar(charsetASupp, bc.Substring(j, 1));
                else
                    encoded += GetChar(charsetBSupp, bc.Substring(j, 1));
                if (j < len - 1)
                    encoded += SEPARATOR;
            }

            return encoded;
        }

        private static string EAN13ToISBN(string c)
        {
            if (!IsNumeric(c))
                return "";
            if (c.Length != 13)
                return "";

            string isbn = c.Substring(3, 9);
            long weightedSum = 0;
            for (int i = 1; i <= 9; i++)
                weightedSum += (long)i * System.Convert.ToInt32(isbn.Substring(i - 1, 1));

            long rem = weightedSum % 11;
            if (rem == 10)
                return isbn + "X";
            else
                return isbn + rem;
        }

        /// <summary>
        /// Weights the digits 3 and 1 alternately, starting from the rightmost data digit, and
        /// returns what raises the sum to a multiple of ten. For UPC-A 12345678901:
        /// 3+0+27+8+21+6+15+4+9+2+3 = 98, so the check digit is 10 - 8 = 2.
        /// </summary>
        private static string CheckDigit(UpcEanBarcodeType symbology, string c)
        {
            if (!IsNumeric(c))
                return "";

            int cLen = 0;
            switch (symbology)
            {
                case UpcEanBarcodeType.SYMB_UPCA:
                    cLen = 11;
                    break;
                case UpcEanBarcodeType.SYMB_UPCE:
                    // UPC-E input is expanded first, so the result matches the check digit of the
                    // UPC-A equivalent.
                    c = UPCEtoUPCA(c);
                    cLen = 11;
                    break;
                case UpcEanBarcodeType.SYMB_EAN13:
                    cLen = 12;
                    break;
                case UpcEanBarcodeType.SYMB_EAN8:
                    cLen = 7;
                    break;
            }

            long weightedSum = 0;

            // Only the first cLen characters are read, so any trailing digits do not affect the
            // result.
            for (int j = cLen - 1; j >= 0; j--)
            {
                if ((cLen - j) % 2 == 0)
                    weightedSum += System.Convert.ToInt64(c.Substring(j, 1));
                else
                    weightedSum += 3L * System.Convert.ToInt64(c.Substring(j, 1));
            }

            long rem = 10L - (weightedSum % 10L);
            // A sum already divisible by ten gives 10 here, which must become 0 to stay a single
            // digit.
            if (rem == 10)
                rem = 0;

            return rem.ToString();
        }

        /// <summary>
        /// Each table holds ten six-letter rows, one for each codeVal from 0 to 9, and position 1
        /// to 6 picks a letter within the row. Any other symbology returns an empty string, which
        /// callers treat as B.
        /// </summary>
        private static string GetParity(UpcEanBarcodeType symbology, int position, int codeVal)
        {
            string parityTable;
            switch (symbology)
            {
                case UpcEanBarcodeType.SYMB_UPCE:
                    parityTable = "BBBAAABBABAABBAABABBAAABBABBAABAABBABAAABBBABABABABAABBAABAB";
                    break;
                case UpcEanBarcodeType.SYMB_EAN13:
                    parityTable = "AAAAAAAABABBAABBABAABBBAABAABBABBAABABBBAAABABABABABBAABBABA";
                    break;
                default:
                    return "";
            }

            return parityTable.Substring(codeVal * 6, 6).Substring(position - 1, 1);
        }

        /// <summary>
        /// digit must be a single character from 0 to 9, and its value is the index into the
        /// ten-character table.
        /// </summary>
        private static string GetChar(string c, string digit)
        {
            return c.Substring(System.Convert.ToInt32(digit), 1);
        }

        /// <summary>
        /// Returns true only when the string is non-empty and each character parses as an integer
        /// on its own. Null and empty both give false, which the BCW methods turn into an empty
        /// result.
        /// </summary>
        private static bool IsNumeric(string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;
            foreach (var ch in str)
            {
                if (!int.TryParse(ch.ToString(), out _))
                    return false;
            }
            return true;
        }
    }
}
