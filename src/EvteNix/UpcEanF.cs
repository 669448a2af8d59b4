/*
 * Builds text strings for a UPC/EAN barcode font from digit input. Each BCW_ method optionally
 * trims, rejects anything that is not all digits, and uses the input length to decide whether a
 * check digit is present and whether a 2- or 5-digit add-on follows. The check digit is always
 * recomputed through CheckDigit, so a supplied one is discarded. Each digit is then mapped to a
 * font character through the constant tables with GetChar. EAN-13 and UPC-E choose the odd or even
 * table per position using GetParity. AddOn encodes the trailing digits. Unsupported lengths
 * return "".
 */
using System;

namespace EvteNix
{
    internal static class UpcEanF
    {
        /// <summary>
        /// Selects how many digits CheckDigit weights and which parity table GetParity uses.
        /// </summary>
        enum UpcEanBarcodeType
        {
            UpcEanBarcodeTypeUpca = 1,
            UpcEanBarcodeTypeUpce,
            UpcEanBarcodeTypeEan13,
            UpcEanBarcodeTypeEan8,
        } ;

        /// <summary>
        /// The ten-character tables are indexed by digit value through GetChar, so position n holds
        /// the character for digit n. ODD and EVEN are the two alternative sets a data digit can be
        /// drawn with.
        /// </summary>
        const string UPC_Ean_ENCODING_ODD = "ABCDEFGHIJ";
        const string UPC_Ean_ENCODING_EVEN = "abcdefghij";
        /// <summary>
        /// The identity table, so GetChar returns the digit itself. UPC-A, EAN-13 and UPC-E put it
        /// outside the quiet-zone characters.
        /// </summary>
        const string UPC_Ean_ENCODING = "0123456789";
        const string UPC_Ean_STARTSTOP = "!\"#$%&'()*";
        const string UPC_Ean_SEPERATOR = "QRSTUVWXYZ";
        const string UPC_Ean_SEPERATOR_CE = "qrstuvwxyz";
        const string UPC_Ean_LEFT_QUIET_ZONE = "|";
        const string UPC_Ean_RIGHT_QUIET_ZONE_UPCA = "{";
        const string UPC_Ean_RIGHT_QUIET_ZONE_EAN13 = "{{{";
        const string UPC_Ean_RIGHT_QUIET_ZONE_EAN8 = "}";
        const string UPC_Ean_RIGHT_QUIET_ZONE_UPCE = "~";
        /// <summary>
        /// UPC-A draws its check digit from this table instead of the EVEN set.
        /// </summary>
        const string UPC_Ean_CHECK = "+,./:;=?@K";
        const string UPC_Ean_CHECK_CE = "LMNOP[\\]^_";
        const string UPC_Ean_ADDON_SEPERATOR = "m";
        const string UPC_Ean_ADDON_SEPERATOR_CE = "n";

        /// <summary>
        /// Lengths 11/12 use the first 11 digits. Lengths 7/8 are treated as UPC-E and expanded.
        /// Lengths 13/14 and 16/17 take the last 2 or 5 digits as an add-on. Example: "03600029145"
        /// becomes "036000291452", and "036000291459" becomes the same, since the supplied check
        /// digit is replaced.
        /// </summary>
        public static string BCW_UPCA(string bc, bool bTrimSpaces)
        {
            if (bTrimSpaces && bc != null)
            {
                bc = bc.Trim();
            }

            if (!IsNumeric(bc))
            {
                return "";
            }

            string upca = "";
            string sAddOn = "";

            switch (bc.Length)
            {
                case 11:
                case 12:
                    // Accept UPCA minus checkdigit
                    upca = bc.Substring(0, 11) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeUpca, bc.Substring(0, 11));
                    sAddOn = "";
                    break;
                case 7:
                case 8:
                    // Convert to UPCA
                    upca = UPCEtoUPCA(bc.Substring(0, 7));
                    upca += CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeUpca, upca);
                    break;
                case 13:
                case 14:
                    upca = bc.Substring(0, 11) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeUpca, bc.Substring(0, 11));

                    // Account for 2-Digit Add-on
                    sAddOn = AddOn(bc.Substring(bc.Length - 2));
                    break;
                case 16:
                case 17:
                    upca = bc.Substring(0, 11) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeUpca, bc.Substring(0, 11));

                    // Account for 5-Digit Add-on
                    sAddOn = AddOn(bc.Substring(bc.Length - 5));
                    break;
                default:
                    return "";
            }

            // Starting quiet zone
            string encoded = (GetChar(UPC_Ean_ENCODING, upca.Substring(0, 1)) + UPC_Ean_LEFT_QUIET_ZONE + UPC_Ean_STARTSTOP +
                                  GetChar(UPC_Ean_ENCODING_ODD, upca.Substring(0, 1)));
            // Digits at index 1 to 5 use the ODD set; index 0 was already drawn just above.
            for (int i = 1; i < 6; i++)
            {
                // UPC-A left character encoding
                encoded += GetChar(UPC_Ean_ENCODING_ODD, upca.Substring(i, 1));
            }

            // UPC-A seperator
            encoded += UPC_Ean_SEPERATOR;
            // Index 6 to 10 use the EVEN set; index 11, the check digit, follows from the CHECK
            // table.
            for (int i = 6; i < 11; i++)
            {
                // Right character encoding
                encoded += GetChar(UPC_Ean_ENCODING_EVEN, upca.Substring(i, 1));
            }
            encoded += GetChar(UPC_Ean_CHECK, upca.Substring(11, 1));
            encoded += UPC_Ean_STARTSTOP;
            encoded += UPC_Ean_LEFT_QUIET_ZONE;
            encoded += GetChar(UPC_Ean_ENCODING, upca.Substring(11, 1));

            //end quiet zone
            if (sAddOn.Length > 0)
            {
                encoded = encoded + UPC_Ean_LEFT_QUIET_ZONE + sAddOn;
            }
            return encoded;
        }

        /// <summary>
        /// Lengths 12/13 compute the check digit, 14/15 add a 2-digit add-on, and 17/18 add a
        /// 5-digit one. The leading digit gets no bar character of its own. It only picks, through
        /// GetParity, whether each of digits 1 to 6 uses the ODD or EVEN set; digits 7 to 12 always
        /// use EVEN.
        /// </summary>
        public static string BCW_EAN13(string bc, bool bTrimSpaces)
        {
            if (bTrimSpaces && bc != null)
            {
                bc = bc.Trim();
            }

            if (!IsNumeric(bc))
            {
                return "";
            }

            string ean13 = "";
            string sAddOn = "";

            switch (bc.Length)
            {
                case 12:
                case 13:
                    // Accept EAN13 minus checkdigit
                    ean13 = bc.Substring(0, 12) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeEan13, bc.Substring(0, 12));
                    sAddOn = "";
                    break;
                case 14:
                case 15:
                    // Account for 2-Digit Add-on
                    ean13 = bc.Substring(0, 12) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeEan13, bc.Substring(0, 12));
                    sAddOn = AddOn(bc.Substring(bc.Length - 2));
                    break;
                case 17:
                case 18:
                    // Account for 5-Digit Add-on
                    ean13 = bc.Substring(0, 12) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeEan13, bc.Substring(0, 12));
                    sAddOn = AddOn(bc.Substring(bc.Length - 5));
                    break;
                default:
                    return "";
            }

            // Starting quiet zone
            string encoded = GetChar(UPC_Ean_ENCODING, ean13.Substring(0, 1)) + UPC_Ean_LEFT_QUIET_ZONE + UPC_Ean_STARTSTOP;
            // The leading digit, 0 to 9, selects the parity group.
            int parityDigit = Convert.ToInt32(ean13.Substring(0, 1));
            for (int i = 1; i <= 6; i++)
            {
                // EAN-13 left character encoding
                if (GetParity(UpcEanBarcodeType.UpcEanBarcodeTypeEan13, i, parityDigit) == "0")
                {
                    encoded += GetChar(UPC_Ean_ENCODING_ODD, ean13.Substring(i, 1));
                }
                else
                {
                    encoded += GetChar(UPC_Ean_ENCODING_EVEN, ean13.Substring(i, 1));
                }
            }

            // EAN-13 seperator
            encoded += UPC_Ean_SEPERATOR;
            for (int i = 7; i < 13; i++)
            {
                // Right character encoding
                encoded = encoded + GetChar(UPC_Ean_ENCODING_EVEN, ean13.Substring(i, 1));
            }
            encoded += UPC_Ean_STARTSTOP;

            //end quiet zone
            if (sAddOn.Length > 0)
            {
                encoded = encoded + UPC_Ean_RIGHT_QUIET_ZONE_EAN13 + sAddOn;
            }
            return encoded;
        }

        /// <summary>
        /// Six digits get a leading "0" and a computed check digit. Otherwise the input must start
        /// with "0"; its first seven digits are kept and the check digit is recomputed. Lengths
        /// 9/10 and 12/13 add a 2- or 5-digit add-on. The check digit is computed on the UPC-A
        /// expansion, through CheckDigit.
        /// </summary>
        public static string BCW_UPCE(string bc, bool bTrimSpaces)
        {
            if (bTrimSpaces && bc != null)
            {
                bc = bc.Trim();
            }

            if (!IsNumeric(bc))
            {
                return "";
            }

            string upce = "";
            string sAddOn = "";

            switch (bc.Length)
            {
                case 6: // Accept UPC-E minus checkdigit
                    upce = "0" + bc + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeUpce, bc);
                    break;
                case 7:
                case 8:
                    if (bc.Substring(0, 1) == "0")
                    {
                        upce = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeUpce, bc.Substring(0, 7));
                    }
                    else
                    {
                        return "";
                    }
                    break;
                case 9:
                case 10:
                    if (bc.Substring(0, 1) == "0")
                    {
                        upce = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeUpce, bc.Substring(0, 7));
                    }
                    else
                    {
                        return "";
                    }
                    sAddOn = AddOn(bc.Substring(bc.Length - 2));
                    break;
                case 12:
                case 13:
                    if (bc.Substring(0, 1) == "0")
                    {
                        upce = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeUpce, bc.Substring(0, 7));
                    }
                    else
                    {
                        return "";
                    }
                    sAddOn = AddOn(bc.Substring(bc.Length - 5));
                    break;
                default:
                    return "";
            }

            // Starting quiet zone
            string encoded = GetChar(UPC_Ean_ENCODING, upce.Substring(0, 1)) + UPC_Ean_LEFT_QUIET_ZONE + UPC_Ean_STARTSTOP;
            // Here the check digit, not the leading digit, chooses the parity of the six body
            // digits.
            int parityDigit = Convert.ToInt32(upce.Substring(7, 1));
            for (int i = 1; i <= 6; i++)
            {
                // UPC-E left character encoding
                if (GetParity(UpcEanBarcodeType.UpcEanBarcodeTypeUpce, i, parityDigit) == "0")
                {
                    encoded += GetChar(UPC_Ean_ENCODING_ODD, upce.Substring(i, 1));
                }
                else
                {
                    encoded += GetChar(UPC_Ean_ENCODING_EVEN, upce.Substring(i, 1));
                }
            }

            // UPC-E stop
            encoded = encoded + UPC_Ean_CHECK + UPC_Ean_LEFT_QUIET_ZONE + GetChar(UPC_Ean_ENCODING, upce.Substring(7, 1));

            //end quiet zone
            if (sAddOn.Length > 0)
            {
                encoded = encoded + UPC_Ean_LEFT_QUIET_ZONE + sAddOn;
            }

            return encoded;
        }

        /// <summary>
        /// Lengths 7/8 compute the check digit, 9/10 take a 2-digit add-on, and 12/13 a 5-digit
        /// one. Digits 0 to 3 use ODD and 4 to 7 use EVEN. No plain digit characters are added
        /// outside the guards.
        /// </summary>
        public static string BCW_EAN8(string bc, bool bTrimSpaces)
        {
            if (bTrimSpaces && bc != null)
            {
                bc = bc.Trim();
            }

            if (!IsNumeric(bc))
            {
                return "";
            }

            string ean8 = "";
            string sAddOn = "";

            switch (bc.Length)
            {
                case 7:
                case 8:
                    // Accept EAN8 minus checkdigit
                    ean8 = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeEan8, bc.Substring(0, 7));
                    break;
                case 9:
                case 10:
                    ean8 = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeEan8, bc.Substring(0, 7));

                    // Account for 2-Digit Add-on
                    sAddOn = AddOn(bc.Substring(bc.Length - 2));
                    break;
                case 12:
                case 13:
                    ean8 = bc.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcEanBarcodeTypeEan8, bc.Substring(0, 7));

                    //Account for 5-Digit Add-on
                    sAddOn = AddOn(bc.Substring(bc.Length - 5));
                    break;
                default:
                    return "";
            }

            // Starting quiet zone
            string encoded = UPC_Ean_STARTSTOP;
            for (int i = 0; i < 4; i++)
            {
                // EAN-8 left character encoding
                encoded += GetChar(UPC_Ean_ENCODING_ODD, ean8.Substring(i, 1));
            }

            // EAN-8 seperator
            encoded += UPC_Ean_SEPERATOR;
            for (int i = 4; i < 8; i++)
            {
                encoded += GetChar(UPC_Ean_ENCODING_EVEN, ean8.Substring(i, 1));
            } 
            encoded += UPC_Ean_STARTSTOP;

            //end quiet zone
            if (sAddOn.Length > 0)
            {
                encoded = encoded + UPC_Ean_RIGHT_QUIET_ZONE_EAN8 + sAddOn;
            }
            return encoded;
        }

        /// <summary>
        /// Takes 6 digits (a leading "0" is added) or 7/8 digits, of which only the first 7 are
        /// used. The digit at index 6 picks how zeros are inserted, and every branch yields 11
        /// digits starting with "0". Example: "0123450" gives "0" + "12" + "0" + "0000" + "345" =
        /// "01200000345".
        /// </summary>
        private static string UPCEtoUPCA(string s)
        {
            if (!IsNumeric(s))
            {
                return "";
            }
            string numberSystem = "0";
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
            var lastDigit = Convert.ToInt32(s.Substring(6, 1));
            string upca;
            if (lastDigit >= 0 && lastDigit <= 2)
            {
                upca = numberSystem + s.Substring(1, 2) + lastDigit + "0000" + s.Substring(3, 3);
            }
            else if (lastDigit == 3)
            {
                upca = numberSystem + s.Substring(1, 3) + "00000" + s.Substring(4, 2);
            }
            else if (lastDigit == 4)
            {
                upca = numberSystem + s.Substring(1, 4) + "00000" + s.Substring(5, 1);
            }
            else if (lastDigit >= 5 && lastDigit <= 9)
            {
                upca = numberSystem + s.Substring(1, 5) + "0000" + s.Substring(6, 1);
            }
            else
            {
                return "";
            }
            return upca;
        }

        /// <summary>
        /// For two digits, the value mod 4 picks a 2-character slice of map. For five digits, the
        /// weights are 3,9,3,9,3. Example: "12345" gives 3+18+9+36+15 = 81, so slice start 1*5 = 5.
        /// Each digit then uses ODD where map holds '1' and EVEN where it holds '0'. A "0"
        /// character goes between digits, and the start characters go first.
        /// </summary>
        private static string AddOn(string bc)
        {
            if (!IsNumeric(bc))
            {
                return "";
            }

            string map;
            switch (bc.Length)
            {
                case 2:
                    map = "011001101001110011";
                    int pairIndex = Convert.ToInt32(bc)%4;
                    map = map.Substring(pairIndex*2, 2);
                    break;
                case 5:
                    map = "00111010110110101110100111100111100101011011011010";
                    int sum = 0;
                    for (int i = 1; i <= 5; i++)
                    {
                        int weightFactor = 3;
                        if (i%2 == 0)
                        {
                            weightFactor = 9;
                        }
                        sum = sum + weightFactor*Convert.ToInt32(bc.Substring(i - 1, 1));
                    }
                    int patternStart = sum%10*5;
                    map = map.Substring(patternStart, 5);
                    break;
                default:
                    return "";
            }
            string encoded = UPC_Ean_STARTSTOP;
            int length = map.Length;
            int position = 0;
            while (position < length)
            {
                encoded += map.Substring(position, 1) == "1"
                    ? GetChar(UPC_Ean_ENCODING_ODD, bc.Substring(position, 1))
                    : GetChar(UPC_Ean_ENCODING_EVEN, bc.Substring(position, 1));

                if (position < length - 1)
                    encoded += "0";
                position++;
            }
            return encoded;
        }

        private static string EAN13ToISBN(string c)
        {
            if (!IsNumeric(c))
            {
                return "";
            }
            switch (c.Length)
            {
                case 13:
                    c = c.Substring(3, 9);
                    break;
                default:
                    return "";
            }
            long sum = 0L;
            for (int i = 1; i <= 9; i++)
            {
                sum += i*Convert.ToInt32(c.Substring(i - 1, 1));
            }
            long remainder = sum%11L;
            return remainder == 10L ? c + "X" : c + remainder;
        }

        /// <summary>
        /// Only the first digitCount characters are used. From the rightmost of them, weights
        /// alternate 3 and 1, and the result is 10 - sum mod 10, with 10 becoming 0. Example:
        /// "03600029145" sums to 58, giving 2. For UPC-E the input is expanded to UPC-A first.
        /// </summary>
        private static string CheckDigit(UpcEanBarcodeType symbology, string c)
        {
            if (!IsNumeric(c))
            {
                return "";
            }

            int digitCount;

            switch (symbology)
            {
                case UpcEanBarcodeType.UpcEanBarcodeTypeUpca:
                    digitCount = 11;
                    break;
                case UpcEanBarcodeType.UpcEanBarcodeTypeUpce:
                    c = UPCEtoUPCA(c);
                    digitCount = 11;
                    break;
                case UpcEanBarcodeType.UpcEanBarcodeTypeEan13:
                    digitCount = 12;
                    break;
                case UpcEanBarcodeType.UpcEanBarcodeTypeEan8:
                    digitCount = 7;
                    break;
                default:
                    digitCount = 0;
                    break;
            }
            long sum = 0;
            for (int i = digitCount - 1; i >= 0; i--)
            {
                if ((digitCount - i)%2 == 0)
                {
                    sum += Convert.ToInt64(c.Substring(i, 1));
                }
                else
                {
                    sum += 3*Convert.ToInt64(c.Substring(i, 1));
                }
            }
            long checksum = 10 - (sum%10);
            if (checksum == 10)
            {
                checksum = 0;
            }
            return checksum.ToString();
        }

        /// <summary>
        /// Group n starts at n*6, and position p (1 to 6) picks character p-1 within it. Example:
        /// codeVal 3, position 4 reads index 18 + 3. Callers treat "0" as the ODD set and anything
        /// else as EVEN. Other symbologies return "".
        /// </summary>
        private static string GetParity(UpcEanBarcodeType symbology, int position, int codeVal)
        {
            string parityString = "";
            switch (symbology)
            {
                case UpcEanBarcodeType.UpcEanBarcodeTypeEan13:
                    parityString = "010111" +
                                   "011011" + "011101" + "011110" + "011101" + "011011" + "011110" + "011101" + "011011" +
                                   "011110" + "010111" +
                                   "010101" + "010011" + "010011" + "010101" + "010011" + "010101";
                    break;
                case UpcEanBarcodeType.UpcEanBarcodeTypeUpce:
                    parityString = "101010" + "101100" + "101110" + "101001" + "100011" + "110001" + "111000" + "100101" +
                                   "110010" +
                                   "110100";
                    break;
                default:
                    return "";
            }
            string parity = parityString.Substring(codeVal*6, 6);
            return parity.Substring(position - 1, 1);
        }

        /// <summary>
        /// The digit string is parsed and used as an index, so "7" picks the eighth character. A
        /// non-digit would throw in Convert.ToInt32, which the IsNumeric checks upstream prevent.
        /// </summary>
        private static string GetChar(string c, string digit)
        {
            return c.Substring(Convert.ToInt32(digit), 1);
        }

        /// <summary>
        /// Each character is parsed on its own, so signs, spaces and letters make the result false,
        /// as do null and "".
        /// </summary>
        private static Boolean IsNumeric(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            int len = str.Length;
            for (int i = 0; i < len; i ++)
            {
                int result;
                if (!int.TryParse(str.Substring(i, 1), out result))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
