/// <summary>
/// Turns numeric strings into encoded character strings for UPC-A, EAN-13, UPC-E and EAN-8,
/// optionally followed by a two- or five-digit add-on. Each public method trims on request and
/// returns an empty string for null, empty or non-digit input. It then picks the main digits and
/// the add-on by input length, and replaces any supplied check digit with one from
/// CalculateCheckDigit. The output is built by joining strings fetched through
/// ResourceStrings.LookupString with characters chosen by MapDigit, which indexes a table string by
/// digit value. GetParity and EncodeAddOn choose which table each digit uses, from parity strings
/// held in further resources.
/// </summary>
internal static class BarcodeEncoder
{
    public static string EncodeUpcAWithAddOn(string data, bool trim)
    {
        // Trimming happens before validation, so surrounding whitespace passes only when trim is
        // true; null skips the trim and is then rejected by IsNumeric.
        if (trim && data != null)
            data = data.Trim();
        if (!IsNumeric(data))
            return "";
        string digits = "";
        string addOn = "";
        // Length decides the layout: 11 digits, or 12 with a given check digit; 7 or 8 are treated
        // as UPC-E and expanded; 13/14 carry a two-digit add-on and 16/17 a five-digit one, taken
        // from the end. A given check digit is ignored and recomputed, so with 14 characters the
        // 12th is skipped.
        switch (data.Length)
        {
            case 11:
            case 12:
                digits = data.Substring(0, 11) + CalculateCheckDigit(Symbology.UpcA, data.Substring(0, 11));
                addOn = "";
                break;
            case 7:
            case 8:
                // Only the first seven characters are expanded, so an eighth is dropped and
                // replaced by the check digit computed on the expanded form; this form never gets
                // an add-on.
                digits = ExpandUpcE(data.Substring(0, 7));
                digits = digits + CalculateCheckDigit(Symbology.UpcA, digits);
                break;
            case 13:
            case 14:
                digits = data.Substring(0, 11) + CalculateCheckDigit(Symbology.UpcA, data.Substring(0, 11));
                addOn = EncodeAddOn(data.Substring(data.Length - 2));
                break;
            case 16:
            case 17:
                digits = data.Substring(0, 11) + CalculateCheckDigit(Symbology.UpcA, data.Substring(0, 11));
                addOn = EncodeAddOn(data.Substring(data.Length - 5));
                break;
            default:
                return "";
        }
        // The first digit is written twice, through tables 27034 and 27049, and the check digit
        // twice, through 27084 and 27034; digits 1–5 use table 27062 and digits 6–10 use 27079,
        // with the 27075 string between the halves.
        string result = MapDigit(ResourceStrings.LookupString(27034), digits.Substring(0, 1));
        result = result + ResourceStrings.LookupString(27047) + ResourceStrings.LookupString(27051);
        result = result + MapDigit(ResourceStrings.LookupString(27049), digits.Substring(0, 1));
        for (int i = 1; i < 6; i++)
            result = result + MapDigit(ResourceStrings.LookupString(27062), digits.Substring(i, 1));
        result += ResourceStrings.LookupString(27075);
        for (int i = 6; i < 11; i++)
            result = result + MapDigit(ResourceStrings.LookupString(27079), digits.Substring(i, 1));
        result = result + MapDigit(ResourceStrings.LookupString(27084), digits.Substring(11, 1)) + ResourceStrings.LookupString(27051) + ResourceStrings.LookupString(27047) + MapDigit(ResourceStrings.LookupString(27034), digits.Substring(11, 1));
        if (addOn.Length > 0)
            result = result + ResourceStrings.LookupString(27047) + addOn;
        return result;
    }

    public static string EncodeEan13WithAddOn(string data, bool trim)
    {
        if (trim && data != null)
            data = data.Trim();
        if (!IsNumeric(data))
            return "";
        string digits = "";
        string addOn = "";
        // Accepts 12 digits, or 12 plus a given check digit, and those forms followed by a 2-digit
        // (14/15) or 5-digit (17/18) add-on taken from the end.
        switch (data.Length)
        {
            case 12:
            case 13:
                digits = data.Substring(0, 12) + CalculateCheckDigit(Symbology.Ean13, data.Substring(0, 12));
                addOn = "";
                break;
            case 14:
            case 15:
                digits = data.Substring(0, 12) + CalculateCheckDigit(Symbology.Ean13, data.Substring(0, 12));
                addOn = EncodeAddOn(data.Substring(data.Length - 2));
                break;
            case 17:
            case 18:
                digits = data.Substring(0, 12) + CalculateCheckDigit(Symbology.Ean13, data.Substring(0, 12));
                addOn = EncodeAddOn(data.Substring(data.Length - 5));
                break;
            default:
                return "";
        }
        string result = MapDigit(ResourceStrings.LookupString(27034), digits.Substring(0, 1));
        result = result + ResourceStrings.LookupString(27047) + ResourceStrings.LookupString(27051);
        // Besides its mapping through 27034, the leading digit (0–9) selects the parity pattern
        // for the next six digits; a leading 4 makes GetParity read characters 24 to 29 of
        // resource 26700.
        int pattern = System.Convert.ToInt32(digits.Substring(0, 1));
        // Digits 1–6 use table 27062 where their parity character equals the 27097 string, and
        // table 27103 otherwise.
        for (int i = 1; i <= 6; i++)
            if (GetParity(Symbology.Ean13, i, pattern) == ResourceStrings.LookupString(27097))
                result = result + MapDigit(ResourceStrings.LookupString(27062), digits.Substring(i, 1));
            else
                result = result + MapDigit(ResourceStrings.LookupString(27103), digits.Substring(i, 1));
        result += ResourceStrings.LookupString(27075);
        // Digits 7–12, including the computed check digit at index 12, all use table 27079.
        for (int i = 7; i < 13; i++)
            result = result + MapDigit(ResourceStrings.LookupString(27079), digits.Substring(i, 1));
        result += ResourceStrings.LookupString(27051);
        // Unlike UPC-A and UPC-E, the add-on here is joined with the 27108 string.
        if (addOn.Length > 0)
            result = result + ResourceStrings.LookupString(27108) + addOn;
        return result;
    }

    public static string EncodeUpcEWithAddOn(string data, bool trim)
    {
        if (trim && data != null)
            data = data.Trim();
        if (!IsNumeric(data))
            return "";
        string digits = "";
        string addOn = "";
        // A bare 6-digit body gets the 18725 string as prefix, while longer forms must already
        // start with it or the method returns empty. The 9/10 and 12/13 forms carry a 2- or
        // 5-digit add-on at the end, and any given check digit is replaced.
        switch (data.Length)
        {
            case 6:
                // CalculateCheckDigit receives the six digits unprefixed; ExpandUpcE adds the same
                // prefix itself before expanding.
                digits = ResourceStrings.LookupString(18725) + data + CalculateCheckDigit(Symbology.UpcE, data);
                break;
            case 7:
            case 8:
                if (data.Substring(0, 1) != ResourceStrings.LookupString(18725))
                    return "";
                digits = data.Substring(0, 7) + CalculateCheckDigit(Symbology.UpcE, data.Substring(0, 7));
                break;
            case 9:
            case 10:
                if (data.Substring(0, 1) != ResourceStrings.LookupString(18725))
                    return "";
                digits = data.Substring(0, 7) + CalculateCheckDigit(Symbology.UpcE, data.Substring(0, 7));
                addOn = EncodeAddOn(data.Substring(data.Length - 2));
                break;
            case 12:
            case 13:
                if (data.Substring(0, 1) != ResourceStrings.LookupString(18725))
                    return "";
                digits = data.Substring(0, 7) + CalculateCheckDigit(Symbology.UpcE, data.Substring(0, 7));
                addOn = EncodeAddOn(data.Substring(data.Length - 5));
                break;
            default:
                return "";
        }
        string result = MapDigit(ResourceStrings.LookupString(27034), digits.Substring(0, 1));
        result = result + ResourceStrings.LookupString(27047) + ResourceStrings.LookupString(27051);
        // Index 7 is read as the pattern selector, picking a six-character slice of resource 26767
        // for the body digits; in the 7- to 13-character cases it is the computed check digit,
        // which is otherwise written only at the end through table 27034.
        int pattern = System.Convert.ToInt32(digits.Substring(7, 1));
        for (int i = 1; i <= 6; i++)
            if (GetParity(Symbology.UpcE, i, pattern) == ResourceStrings.LookupString(27097))
                result = result + MapDigit(ResourceStrings.LookupString(27062), digits.Substring(i, 1));
            else
                result = result + MapDigit(ResourceStrings.LookupString(27103), digits.Substring(i, 1));
        result = result + ResourceStrings.LookupString(27114) + ResourceStrings.LookupString(27047) + MapDigit(ResourceStrings.LookupString(27034), digits.Substring(7, 1));
        if (addOn.Length > 0)
            result = result + ResourceStrings.LookupString(27047) + addOn;
        return result;
    }

    public static string EncodeEan8WithAddOn(string data, bool trim)
    {
        if (trim && data != null)
            data = data.Trim();
        if (!IsNumeric(data))
            return "";
        string digits = "";
        string addOn = "";
        // Seven digits, or eight with a given check digit that is ignored and recomputed, plus the
        // same 2-digit (9/10) and 5-digit (12/13) add-on forms as the other encoders.
        switch (data.Length)
        {
            case 7:
            case 8:
                digits = data.Substring(0, 7) + CalculateCheckDigit(Symbology.Ean8, data.Substring(0, 7));
                break;
            case 9:
            case 10:
                digits = data.Substring(0, 7) + CalculateCheckDigit(Symbology.Ean8, data.Substring(0, 7));
                addOn = EncodeAddOn(data.Substring(data.Length - 2));
                break;
            case 12:
            case 13:
                digits = data.Substring(0, 7) + CalculateCheckDigit(Symbology.Ean8, data.Substring(0, 7));
                addOn = EncodeAddOn(data.Substring(data.Length - 5));
                break;
            default:
                return "";
        }
        // No digit is written outside the 27051 strings here: four digits go through table 27062,
        // then the 27075 string, then four through 27079, the check digit included.
        string result = ResourceStrings.LookupString(27051);
        for (int i = 0; i < 4; i++)
            result = result + MapDigit(ResourceStrings.LookupString(27062), digits.Substring(i, 1));
        result += ResourceStrings.LookupString(27075);
        for (int i = 4; i < 8; i++)
            result = result + MapDigit(ResourceStrings.LookupString(27079), digits.Substring(i, 1));
        result += ResourceStrings.LookupString(27051);
        if (addOn.Length > 0)
            result = result + ResourceStrings.LookupString(27108) + addOn;
        return result;
    }

    private static string ExpandUpcE(string digits)
    {
        if (!IsNumeric(digits))
            return "";
        // The number system written out is always the 18725 string, never the input's own first
        // character.
        string numberSystem = ResourceStrings.LookupString(18725);
        switch (digits.Length)
        {
            // Six digits get the prefix and fall through to the seven-digit handling; with eight
            // characters the last is ignored.
            case 6:
                digits = ResourceStrings.LookupString(18725) + digits;
                goto case 7;
            case 7:
            case 8:
                // The seventh character picks the expansion rule. For example '0123453' ends in 3,
                // giving the prefix, '123', the 27122 string, then '45'; an ending of 0–2 is
                // itself placed after the first two body digits.
                int last = System.Convert.ToInt32(digits.Substring(6, 1));
                string expanded = "";
                if (last >= 0 && last <= 2)
                    expanded = numberSystem + digits.Substring(1, 2) + last + ResourceStrings.LookupString(27119) + digits.Substring(3, 3);
                else if (last == 3)
                    expanded = numberSystem + digits.Substring(1, 3) + ResourceStrings.LookupString(27122) + digits.Substring(4, 2);
                else if (last == 4)
                    expanded = numberSystem + digits.Substring(1, 4) + ResourceStrings.LookupString(27122) + digits.Substring(5, 1);
                else if (last >= 5 && last <= 9)
                    expanded = numberSystem + digits.Substring(1, 5) + ResourceStrings.LookupString(27119) + digits.Substring(6, 1);
                else
                    return "";
                return expanded;
        }
        return "";
    }

    private static string EncodeAddOn(string digits)
    {
        if (!IsNumeric(digits))
            return "";
        string table;
        string parity;
        // For two digits, the value mod 4 picks a two-character parity slice of resource 27124, so
        // '34' gives 34 % 4 = 2 and reads characters 4–5. For five digits, odd positions weigh 3
        // and even ones 9, and the sum mod 10 picks a five-character slice of 26627.
        switch (digits.Length)
        {
            case 2:
                table = ResourceStrings.LookupString(27124);
                int index = System.Convert.ToInt32(digits) % 4;
                parity = table.Substring(index * 2, 2);
                break;
            case 5:
                table = ResourceStrings.LookupString(26627);
                // Example: '12345' gives 3·1 + 9·2 + 3·3 + 9·4 + 3·5 = 81, so 81 % 10 = 1 and
                // characters 5–9 are read.
                int sum = 0;
                for (int position = 1; position <= 5; position++)
                {
                    int weight = 3;
                    if (position % 2 == 0) weight = 9;
                    sum += weight * System.Convert.ToInt32(digits.Substring(position - 1, 1));
                }
                parity = table.Substring(sum % 10 * 5, 5);
                break;
            default:
                return "";
        }
        // The output starts with the 26672 string and maps each digit through table 26678 or 26691
        // according to its parity character. The 26696 string goes between digits but not after
        // the last.
        string result = ResourceStrings.LookupString(26672);
        int count = parity.Length;
        for (int i = 0; i < count; i++)
        {
            if (parity.Substring(i, 1) == ResourceStrings.LookupString(27097))
                result = result + MapDigit(ResourceStrings.LookupString(26678), digits.Substring(i, 1));
            else
                result = result + MapDigit(ResourceStrings.LookupString(26691), digits.Substring(i, 1));
            if (i < count - 1) result += ResourceStrings.LookupString(26696);
        }
        return result;
    }

    private static string CalculateCheckDigit(Symbology symbology, string digits)
    {
        if (!IsNumeric(digits))
            return "";
        // length is how many leading digits are weighed, and later characters are ignored; UPC-E
        // input is expanded first, so its check digit comes from the expanded form.
        int length = 0;
        switch (symbology)
        {
            case Symbology.UpcA:
                length = 11;
                break;
            case Symbology.UpcE:
                digits = ExpandUpcE(digits);
                length = 11;
                break;
            case Symbology.Ean13:
                length = 12;
                break;
            case Symbology.Ean8:
                length = 7;
                break;
        }
        long sum = 0L;
        // Weights run from the right: the last weighed digit gets 3, the one before it 1,
        // alternating. For '03600029145' the sum is 58, so the check digit is 10 - 8 = 2.
        for (int i = length - 1; i >= 0; i--)
            if ((length - i) % 2 == 0)
                sum += System.Convert.ToInt64(digits.Substring(i, 1));
            else
                sum += 3L * System.Convert.ToInt64(digits.Substring(i, 1));
        long check = 10L - sum % 10L;
        // A remainder of 0 would give 10, which becomes 0 so the result stays a single digit.
        if (check == 10L) check = 0;
        return check.ToString();
    }

    private static string GetParity(Symbology symbology, int position, int pattern)
    {
        // Reads the six-character pattern starting at pattern * 6 (pattern 3 reads characters
        // 18–23) and returns its character for position 1–6; any other symbology yields an empty
        // string.
        switch (symbology)
        {
            case Symbology.Ean13:
                return ResourceStrings.LookupString(26700).Substring(pattern * 6, 6).Substring(position - 1, 1);
            case Symbology.UpcE:
                return ResourceStrings.LookupString(26767).Substring(pattern * 6, 6).Substring(position - 1, 1);
        }
        return "";
    }

    private static string MapDigit(string characters, string digit)
    {
        // The digit is a zero-based index, so '0' takes the table's first character; it must be
        // one decimal digit within the table's length.
        return characters.Substring(System.Convert.ToInt32(digit), 1);
    }

    private static bool IsNumeric(string value)
    {
        // Null or empty is not numeric, and each character is parsed on its own, so a sign,
        // decimal point or space makes the whole string fail.
        if (!string.IsNullOrEmpty(value))
        {
            int position = 0;
            while (position < value.Length)
            {
                int digit;
                if (!int.TryParse(value.Substring(position, 1), out digit)) return false;
                position++;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// UpcA starts at 1, so the others are 2–4 and the default value 0 matches no case; in
    /// CalculateCheckDigit that leaves length 0 and a check digit of '0'.
    /// </summary>
    private enum Symbology
    {
        UpcA = 1,
        UpcE,
        Ean13,
        Ean8
    }
}
