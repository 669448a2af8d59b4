/*
 * Encodes UPC-A, EAN-13, UPC-E and EAN-8 numbers as character strings for a barcode font. Each
 * public method optionally trims and rejects anything that is not all digits. The input length
 * decides how many leading digits form the main number and whether the last two or five digits are
 * an add-on. The check digit is always recomputed from the leading digits, so a supplied one is
 * ignored. Digits become font characters by indexing ten-character CHARSET tables, and guard
 * strings separate the halves. GetParity picks between two left-half tables for EAN-13 and UPC-E.
 * Unsupported lengths give "".
 */
using System;
using EvteNix;

namespace EvteNix
{
    internal static class UpcEanBarcodes
    {
        //
        // NOTE
        //
        // This class implements various functionality related to UPC and EAN barcodes

        private const string CHARSET_A = "ABCDEFGHIJ";
        /// <summary>
        /// Each CHARSET string is a ten-entry table that GetChar indexes by digit value, so one
        /// digit has a different font character in each table.
        /// </summary>
        private const string CHARSET_B = "abcdefghij";
        private const string CHARSET_C = "0123456789";
        private const string CHARSET_D = "!\"#$%&'()*";
        private const string CHARSET_E = "QRSTUVWXYZ";
        private const string CHARSET_F = "qrstuvwxyz";
        private const string BAR1 = "|";
        private const string BAR2 = "{";
        private const string BAR3 = "{{{";
        private const string BAR4 = "}";
        private const string BAR5 = "~";
        private const string CHARSET_G = "+,./:;=?@K";
        private const string CHARSET_H = "LMNOP[\\]^_";
        private const string NORMAL_ADDON_START_CHAR = "m";
        private const string END_ADDON_START_CHAR = "n";

        /// <summary>
        /// The various UPC and EAN barcode types
        /// </summary>
        private enum UpcEanBarcodeType
        {
            UpcA = 1,
            UpcE = 2,
            Ean13 = 3,
            Ean8 = 4,
        };

        /// <summary>
        /// Encodes the given string into a UPC-A barcode
        /// </summary>
        /// <param name="barcodeToEncode">barcode to encode</param>
        /// <param name="trimSpaces">whether or not to trim leading/trailing spaces from the input</param>
        /// <returns></returns>
        public static string BCW_UPCA(string barcodeToEncode, bool trimSpaces)
        {
            // Trimming is skipped for null or empty input, which IsNumeric then rejects.
            if (trimSpaces && !string.IsNullOrEmpty(barcodeToEncode))
                barcodeToEncode = barcodeToEncode.Trim();

            if (!IsNumeric(barcodeToEncode))
                return "";

            string bc = "";
            string addon = "";
            // With 11 or 12 digits the input is the number, and any 12th digit is replaced by the
            // computed check. With 7 or 8 digits it is UPC-E, expanded to 11 digits first. Lengths
            // 13 or 14 add a 2-digit add-on taken from the end, and 16 or 17 a 5-digit one.
            switch (barcodeToEncode.Length)
            {
                case 11:
                    bc = barcodeToEncode.Substring(0, 11);
                    bc += CheckDigit(UpcEanBarcodeType.UpcA, bc);
                    addon = "";
                    break;
                case 12:
                    bc = barcodeToEncode.Substring(0, 11) +
                         CheckDigit(UpcEanBarcodeType.UpcA, barcodeToEncode.Substring(0, 11));
                    addon = "";
                    break;
                case 7:
                    // UPCEtoUPCA returns 11 digits without a check digit, so the check is appended
                    // here.
                    bc = UPCEtoUPCA(barcodeToEncode.Substring(0, 7));
                    bc = bc + CheckDigit(UpcEanBarcodeType.UpcA, bc);
                    break;
                case 8:
                    bc = UPCEtoUPCA(barcodeToEncode.Substring(0, 7));
                    bc = bc + CheckDigit(UpcEanBarcodeType.UpcA, bc);
                    break;
                case 13:
                    bc = barcodeToEncode.Substring(0, 11) +
                         CheckDigit(UpcEanBarcodeType.UpcA, barcodeToEncode.Substring(0, 11));
                    // The add-on is cut from the end, so in a 14-digit input the 12th digit is in
                    // neither the number nor the add-on.
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 2));
                    break;
                case 14:
                    bc = barcodeToEncode.Substring(0, 11) +
                         CheckDigit(UpcEanBarcodeType.UpcA, barcodeToEncode.Substring(0, 11));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 2));
                    break;
                case 16:
                    bc = barcodeToEncode.Substring(0, 11) +
                         CheckDigit(UpcEanBarcodeType.UpcA, barcodeToEncode.Substring(0, 11));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 5));
                    break;
                case 17:
                    bc = barcodeToEncode.Substring(0, 11) +
                         CheckDigit(UpcEanBarcodeType.UpcA, barcodeToEncode.Substring(0, 11));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 5));
                    break;
                default:
                    return "";
            }

            // The first digit is written twice, in CHARSET_A outside the guard and in CHARSET_G
            // inside it. The check digit is likewise written in CHARSET_H and CHARSET_A at the
            // end. Digits 2 to 6 use CHARSET_C and 7 to 11 CHARSET_D, with BAR3 between.
            string encoded = GetChar(CHARSET_A, bc.Substring(0, 1));
            encoded += BAR2;
            encoded += BAR5;
            encoded += GetChar(CHARSET_G, bc.Substring(0, 1));

            for (int i = 1; i < 6; i++)
                encoded += GetChar(CHARSET_C, bc.Substring(i, 1));

            encoded += BAR3;

            for (int i = 6; i < 11; i++)
                encoded += GetChar(CHARSET_D, bc.Substring(i, 1));

            encoded += GetChar(CHARSET_H, bc.Substring(11, 1));
            encoded += BAR5;
            encoded += BAR2;
            encoded += GetChar(CHARSET_A, bc.Substring(11, 1));
            // The add-on follows BAR2, and AddOn's own output begins with BAR3.
            if (addon.Length > 0)
                encoded = encoded + BAR2 + addon;

            return encoded;
        }

        /// <summary>
        /// Encodes the given string into a EAN-13 barcode
        /// </summary>
        /// <param name="barcodeToEncode">barcode to encode</param>
        /// <param name="trimSpaces">whether or not to trim leading/trailing spaces from the input</param>
        /// <returns></returns>
        public static string BCW_EAN13(string barcodeToEncode, bool trimSpaces)
        {
            if (trimSpaces && !string.IsNullOrEmpty(barcodeToEncode))
                barcodeToEncode = barcodeToEncode.Trim();

            if (!IsNumeric(barcodeToEncode))
                return "";

            string bc = "";
            string addon = "";
            // The main number is 12 digits plus the computed check. Lengths 12 or 13 have no
            // add-on, 14 or 15 a 2-digit add-on and 17 or 18 a 5-digit add-on, all taken from the
            // end.
            switch (barcodeToEncode.Length)
            {
                case 12:
                    bc = barcodeToEncode.Substring(0, 12);
                    bc += CheckDigit(UpcEanBarcodeType.Ean13, bc);
                    addon = "";
                    break;
                case 13:
                    bc = barcodeToEncode.Substring(0, 12) +
                         CheckDigit(UpcEanBarcodeType.Ean13, barcodeToEncode.Substring(0, 12));
                    addon = "";
                    break;
                case 14:
                    bc = barcodeToEncode.Substring(0, 12) +
                         CheckDigit(UpcEanBarcodeType.Ean13, barcodeToEncode.Substring(0, 12));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 2));
                    break;
                case 15:
                    bc = barcodeToEncode.Substring(0, 12) +
                         CheckDigit(UpcEanBarcodeType.Ean13, barcodeToEncode.Substring(0, 12));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 2));
                    break;
                case 17:
                    bc = barcodeToEncode.Substring(0, 12) +
                         CheckDigit(UpcEanBarcodeType.Ean13, barcodeToEncode.Substring(0, 12));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 5));
                    break;
                case 18:
                    bc = barcodeToEncode.Substring(0, 12) +
                         CheckDigit(UpcEanBarcodeType.Ean13, barcodeToEncode.Substring(0, 12));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 5));
                    break;
                default:
                    return "";
            }

            // Like UPC-A, the leading digit is written in CHARSET_A before the guard.
            string encoded = GetChar(CHARSET_A, bc.Substring(0, 1));
            encoded += BAR2;
            encoded += BAR5;

            // The leading digit gets no left-half character of its own and only selects the parity
            // row. Each of digits 2 to 7 goes to CHARSET_C when its parity is "0" and to CHARSET_E
            // otherwise.
            int parityDigit = Convert.ToInt32(bc.Substring(0, 1));
            for (int i = 1; i <= 6; i++)
            {
                if (GetParity(UpcEanBarcodeType.Ean13, i, parityDigit) == "0")
                    encoded += GetChar(CHARSET_C, bc.Substring(i, 1));
                else
                    encoded += GetChar(CHARSET_E, bc.Substring(i, 1));
            }

            encoded += BAR3;

            // The right half, digits 8 to 13 with the check digit last, always uses CHARSET_D.
            for (int i = 7; i < 13; i++)
                encoded += GetChar(CHARSET_D, bc.Substring(i, 1));

            encoded += BAR5;
            // EAN add-ons follow BAR4, where UPC-A uses BAR2.
            if (addon.Length > 0)
                encoded = encoded + BAR4 + addon;

            return encoded;
        }

        /// <summary>
        /// Encodes the given string into a UPC-E barcode
        /// </summary>
        /// <param name="barcodeToEncode">barcode to encode</param>
        /// <param name="trimSpaces">whether or not to trim leading/trailing spaces from the input</param>
        /// <returns></returns>
        public static string BCW_UPCE(string barcodeToEncode, bool trimSpaces)
        {
            if (trimSpaces && !string.IsNullOrEmpty(barcodeToEncode))
                barcodeToEncode = barcodeToEncode.Trim();

            if (!IsNumeric(barcodeToEncode))
                return "";

            string s = "";
            // UPC-E input must start with 0, except at length 6, where the 0 is supplied. Lengths
            // 9 and 10 carry a 2-digit add-on at the end, and 12 and 13 a 5-digit one. A leading
            // digit other than 0 gives "".
            switch (barcodeToEncode.Length)
            {
                case 6: //let's try assuming that we've got a UPC-E number but the leading zero and check digit are not present
                    // The check digit is computed from the six digits; UPCEtoUPCA pads them with
                    // the same leading 0 and expands them to UPC-A first.
                    s = "0" + barcodeToEncode + CheckDigit(UpcEanBarcodeType.UpcE, barcodeToEncode);
                    break;
                case 7: //check for the leading zero
                    if (barcodeToEncode.Substring(0, 1) == "0")
                        s = barcodeToEncode.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcE,
                            barcodeToEncode.Substring(0, 7));
                    else
                        return "";

                    break;
                case 8: //check for the leading zero
                    if (barcodeToEncode.Substring(0, 1) == "0")
                        s = barcodeToEncode.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcE,
                            barcodeToEncode.Substring(0, 7));
                    else
                        return "";

                    break;
                case 9: //check for the leading zero
                    if (barcodeToEncode.Substring(0, 1) == "0")
                        s = barcodeToEncode.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcE,
                            barcodeToEncode.Substring(0, 7));
                    else
                        return "";

                    // The add-on is already encoded and concatenated here, so s holds 8 digits
                    // followed by font characters.
                    s = s + AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 2));
                    break;
                case 10: //check for the leading zero
                    if (barcodeToEncode.Substring(0, 1) == "0")
                        s = barcodeToEncode.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcE,
                            barcodeToEncode.Substring(0, 7));
                    else
                        return "";

                    s = s + AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 2));
                    break;
                case 12:
                    if (barcodeToEncode.Substring(0, 1) == "0")
                        s = barcodeToEncode.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcE,
                            barcodeToEncode.Substring(0, 7));
                    else
                        return "";

                    s = s + AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 5));
                    break;
                case 13:
                    if (barcodeToEncode.Substring(0, 1) == "0")
                        s = barcodeToEncode.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcE,
                            barcodeToEncode.Substring(0, 7));
                    else
                        return "";

                    s = s + AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 5));
                    break;
                default:
                    return "";
            }

            string encoded = GetChar(CHARSET_A, s.Substring(0, 1));
            encoded += BAR2;
            encoded += BAR5;
            // The check digit at index 7 selects the parity row, so digits 2 to 7 switch between
            // CHARSET_C and CHARSET_E by it rather than by the leading digit.
            int parityDigit = Convert.ToInt32(s.Substring(7, 1));
            for (int i = 1; i <= 6; i++)
            {
                if (GetParity(UpcEanBarcodeType.UpcE, i, parityDigit) == "0")
                    encoded += GetChar(CHARSET_C, s.Substring(i, 1));
                else
                    encoded += GetChar(CHARSET_E, s.Substring(i, 1));
            }

            // UPC-E has no right half: BAR1 and BAR2 close the symbol, then the check digit
            // appears again in CHARSET_A.
            encoded += BAR1;
            encoded += BAR2;
            encoded += GetChar(CHARSET_A, s.Substring(7, 1));
            // Anything past index 8 is the encoded add-on built above.
            if (s.Length > 8)
                encoded = encoded + BAR2 + s.Substring(8);

            return encoded;
        }

        /// <summary>
        /// Encodes the given string into a EAN-8 barcode
        /// </summary>
        /// <param name="barcodeToEncode">barcode to encode</param>
        /// <param name="trimSpaces">whether or not to trim leading/trailing spaces from the input</param>
        /// <returns></returns>
        public static string BCW_EAN8(string barcodeToEncode, bool trimSpaces)
        {
            if (trimSpaces && !string.IsNullOrEmpty(barcodeToEncode))
                barcodeToEncode = barcodeToEncode.Trim();

            if (!IsNumeric(barcodeToEncode))
                return "";

            string s = "";
            string addon = "";
            switch (barcodeToEncode.Length)
            {
                case 7:
                    s = barcodeToEncode.Substring(0, 7);
                    s += CheckDigit(UpcEanBarcodeType.Ean8, barcodeToEncode.Substring(0, 7));
                    break;
                case 8:
                    s = barcodeToEncode.Substring(0, 7) +
                        CheckDigit(UpcEanBarcodeType.Ean8, barcodeToEncode.Substring(0, 7));
                    break;
                case 9:
                    s = barcodeToEncode.Substring(0, 7) +
                        CheckDigit(UpcEanBarcodeType.Ean8, barcodeToEncode.Substring(0, 7));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 2));
                    break;
                case 10:
                    s = barcodeToEncode.Substring(0, 7) +
                        CheckDigit(UpcEanBarcodeType.Ean8, barcodeToEncode.Substring(0, 7));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 2));
                    break;
                case 12:
                    s = barcodeToEncode.Substring(0, 7) +
                        CheckDigit(UpcEanBarcodeType.Ean8, barcodeToEncode.Substring(0, 7));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 5));
                    break;
                case 13:
                    s = barcodeToEncode.Substring(0, 7) +
                        CheckDigit(UpcEanBarcodeType.Ean8, barcodeToEncode.Substring(0, 7));
                    addon = AddOn(barcodeToEncode.Substring(barcodeToEncode.Length - 5));
                    break;
                default:
                    return "";
            }

            // EAN-8 writes no digit outside the guards. Digits 1 to 4 use CHARSET_C, and digits 5
            // to 8, the check digit included, use CHARSET_D.
            string encoded = BAR5;
            for (int i = 0; i < 4; i++)
                encoded += GetChar(CHARSET_C, s.Substring(i, 1));

            encoded += BAR3;
            for (int i = 4; i < 8; i++)
                encoded += GetChar(CHARSET_D, s.Substring(i, 1));

            encoded += BAR5;
            if (addon.Length > 0)
                encoded = encoded + BAR4 + addon;

            return encoded;
        }

        //
        // Perform the actual conversions
        //

        /// <summary>
        /// Converts the given UPC-E number to UPCA
        /// </summary>
        /// <param name="s">the number to convert</param>
        /// <returns>A string representation of the converted number</returns>
        private static string UPCEtoUPCA(string s)
        {
            // Only the first seven digits are used, and the number system is always "0" whatever
            // the first digit is. The seventh digit picks the expansion: "0123451" gives
            // "01210000345", "0123453" gives "01230000045", "0123454" gives "01234000005" and
            // "0123455" gives "01234500005".
            if (!IsNumeric(s))
                return "";

            string numberSystem = "0";
            switch (s.Length)
            {
                case 6:
                    s = "0" + s;
                    break;
                case 7:
                    break;
                case 8:
                    break;
                default:
                    return "";
            }

            int lastDigit = Convert.ToInt32(s.Substring(6, 1));
            string upca ="";
            if (lastDigit >= 0 && lastDigit <= 2)
            {
                upca = numberSystem + s.Substring(1, 2) + lastDigit.ToString() + "0000" + s.Substring(3, 3);
            } else if (lastDigit == 3)
            {
                upca = numberSystem + s.Substring(1, 3) + "00000" + s.Substring(4, 2);
            } else if(lastDigit == 4)
            {
                upca = numberSystem + s.Substring(1, 4) + "00000" + s.Substring(5, 1);
            } else if (lastDigit >= 5 && lastDigit <= 9)
            {
                upca = numberSystem + s.Substring(1, 5) + "0000" + s.Substring(6, 1);
            } else
            {
                return "";
            }

            return upca;
        }

        #region AddOn

        /// <summary>
        /// Encodes the given digits as a barcode add-on
        /// </summary>
        /// <param name="s">the add-on digits to encode</param>
        /// <returns>the encoded add-on</returns>
        private static string AddOn(string s)
        {
            string addonEncode;
            string parity;
            int nAddon;

            // A non-digit add-on, or a length other than 2 or 5, returns "". Callers then emit no
            // add-on for UPC-A, EAN-13 and EAN-8.
            if (!IsNumeric(s))
                return "";

            switch (s.Length)
            {
                case 2:
                {
                    addonEncode = "003021120210030020021120300021020120300030";
                    // The 2-digit value mod 4 chooses a 2-character parity pattern: "34" gives 34
                    // mod 4 = 2 and reads positions 4 and 5 of addonEncode.
                    nAddon = Convert.ToInt32(s) % 4;
                    parity = addonEncode.Substring(nAddon*2, 2);
                }
                    break;
                case 5:
                {
                    addonEncode = "009020906800068080880008060806200888906000208" +
                                  "000308280820008429200409200509440000944029" +
                                  "4006000470620470";

                    int nCodeValue = 0;

                    // Digits 1, 3 and 5 weigh 3 and digits 2 and 4 weigh 9. "12345" gives 3 + 18 +
                    // 9 + 36 + 15 = 81, and 81 mod 10 = 1, so the 5-character pattern starts at
                    // offset 5.
                    for (int i = 1; i <= 5; i++)
                    {
                        int nMultiply = 3;
                        if (MyMath.IsEven(i))
                            nMultiply = 9;

                        nCodeValue += (nMultiply*Convert.ToInt32(s.Substring(i - 1, 1)));
                    }

                    int nAddonEncode = (nCodeValue%10)*5;
                    parity = addonEncode.Substring(nAddonEncode, 5);
                }
                    break;
                default:
                    return "";
            }

            // The add-on starts with BAR3 and puts BAR4 between digits but not after the last. A
            // "0" in the pattern picks CHARSET_F, and any other character picks CHARSET_B.
            string encoded = BAR3;

            int iLen = parity.Length;
            for (int i = 0; i < iLen; i++)
            {
                if (parity.Substring(i, 1) == "0")
                {
                    encoded += GetChar(CHARSET_F, s.Substring(i, 1));
                }
                else
                {
                    encoded += GetChar(CHARSET_B, s.Substring(i, 1));
                }

                if (i < iLen - 1)
                    encoded += BAR4;
            }

            return encoded;
        }

        #endregion

        #region EAN13ToISBN
        // Not currently used, but leave here in case I ever need it
        private static string EAN13ToISBN(string c)
        {
            // Converts EAN-13 barcode number to an ISBN number

            if (!IsNumeric(c))
                return "";

            if (c.Length != 13)
                return "";

            // Digits 4 to 12 of the EAN form the ISBN body, dropping the 3-digit prefix and the
            // EAN check digit.
            string isbn = c.Substring(3, 9);

            // Weights run 1 to 9 from the left, and the sum mod 11 is the check, with 10 written
            // as "X". "9780306406157" gives body "030640615" and sum 145; 145 mod 11 = 2, so the
            // result is "0306406152".
            long weightedSum = 0;
            for (int i = 1; i <= 9; i++)
                weightedSum += i*Convert.ToInt32(isbn.Substring(i - 1, 1));

            weightedSum %= 11;
            if (weightedSum == 10)
                return isbn + "X";
            else
                return isbn + weightedSum;
        }

        #endregion

        #region CheckDigit

        private static string CheckDigit(UpcEanBarcodeType symbology, string barcodeToEncode)
        {
            // This function calculates the US standard GS1 Check digit for UPCA and EAN Numeric Barcodes.
            // The symbology determines how many digits are used
            if (!IsNumeric(barcodeToEncode))
                return "";

            // The symbology fixes how many leading digits are weighted, so extra digits such as a
            // supplied check digit are ignored. The input must be at least that long. UPC-E is
            // first expanded to its 11-digit UPC-A form. An unknown symbology weighs nothing and
            // returns "0".
            int length;
            switch (symbology)
            {
                case UpcEanBarcodeType.Ean8:
                    {
                        length = 7;
                        break;
                    }
                case UpcEanBarcodeType.UpcA:
                    {
                        length = 11;
                        break;
                    }
                case UpcEanBarcodeType.Ean13:
                    {
                        length = 12;
                        break;
                    }
                case UpcEanBarcodeType.UpcE:
                    barcodeToEncode = UPCEtoUPCA(barcodeToEncode);
                    length = 11;
                    break;
                default:
                    length = 0;
                    break;
            }

            long nSum = 0;

            // Weights run 3, 1, 3 and so on from the rightmost weighted digit. UPC-A "03600029145"
            // sums to 58, so 10 - 8 = 2.
            for (int i = length - 1; i >= 0; i--)
            {
                if ((length - i) % 2 == 0)
                    nSum += Convert.ToInt64(barcodeToEncode.Substring(i, 1));
                else
                    nSum += 3*Convert.ToInt64(barcodeToEncode.Substring(i, 1));
            }

            long nChkDigit = 10L - (nSum % 10L);
            // A sum ending in 0 would give 10, which becomes 0.
            if (nChkDigit == 10)
                nChkDigit = 0;

            return nChkDigit.ToString();
        }

        #endregion

        #region GetParity

        /// <summary>
        /// Reads the six-character row for cCode at offset cCode × 6, then the character at
        /// position nPos; cCode 4 with nPos 2 reads index 25. cCode must be 0 to 9 and nPos 1 to 6,
        /// and other symbologies return "".
        /// </summary>
        private static string GetParity(UpcEanBarcodeType nSymbology, int nPos, int cCode)
        {
            //Parity used to set left hand char to odd or even value
            //0 is odd, 1 is even

            string pTable;

            switch (nSymbology)
            {
                case UpcEanBarcodeType.Ean13:
                    pTable =
                        "000000001011001101001110010011011001011100010101010110011010";
                    break;
                case UpcEanBarcodeType.UpcE:
                    pTable =
                        "111000110100110010110001101100100110100011101010101001100101";
                    break;
                default:
                    return "";
            }

            string pRef = pTable.Substring(cCode * 6, 6);
            return pRef.Substring(nPos - 1, 1);
        }

        #endregion

        #region SupportFunctions

        private static string GetChar(string c, string digit)
        {
            // Parses the one-character digit string and returns that position of the table, e.g.
            // GetChar(CHARSET_C, "7") returns "7".
            return c.Substring(Convert.ToInt32(digit), 1);
        }

        private static bool IsNumeric(string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;

            // Each character must parse on its own as an Int32, so an untrimmed space or a sign
            // makes the string non-numeric.
            for (int i = 0; i < str.Length; i++)
            {
                int parsedValue;
                if (!Int32.TryParse(str.Substring(i, 1), out parsedValue))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
