/*
 * Turns a text string into a Code 128 character string for a barcode font. Encode parses the input
 * into symbol values through SymbolSequence and stores them and the chosen subset in fields.
 * Generate then checks that every value fits that subset, and only after that does Output dispatch
 * to OutputA, OutputB, OutputC or OutputAuto. Each output method maps values to Code 128 symbol
 * values with ToCodeA, ToCodeB or ToCodeC, then adds a weighted mod 103 check value and the stop
 * symbol. ConvertValue turns every symbol into its font character, and OutputAuto also chooses and
 * switches code sets as it walks the data, using the run-counting helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using EvteNix;

internal class Code128Encoder 
{
    /// <summary>
    /// Set by each Encode call and read by both Generate and Output, so those two depend on Encode
    /// having filled it first.
    /// </summary>
    private SymbolSequence m_BarcodeData;                            // Barcode data
    private Code128Subset m_subset;                         // Code set algorithm

    /// <summary>
    /// The character codes of these four constants are the Code 128 symbol values 103, 104 and 105
    /// (start A, B and C) and 106 (stop). They serve both as checksum seeds and as inputs to
    /// ConvertValue.
    /// </summary>
    private const char StartCodeA = 'g';
    private const char StartCodeB = 'h';
    private const char StartCodeC = 'i';
    private const char StopCode = 'j';

    public String Encode(String barcodeData, Code128Subset subset)
    {
        m_BarcodeData = new SymbolSequence(barcodeData);
        m_subset = subset;

        if (!Generate())
        {
            // An empty input or a value the subset cannot carry gives an empty string rather than
            // an exception.
            return "";
        }

        return Output();
    }

    /// <summary>
    /// Convert a numeric value into an encoded character.
    /// </summary>
    private static int ConvertValue(int val)
    {
        // Maps a Code 128 symbol value to a font character code. Values 1–94 shift up by 32 (33
        // becomes 65, 'A'), 95–99 shift by 132, 0 and 100–106 use fixed codes, and any other value
        // gives -1.
        if (val >= 1 && val <= 94)
        {
            return val + 32;
        }
        if (val >= 95 && val <= 99)
        {
            return val + 132;
        }

        switch (val)
        {
            case 0: return 232;
            case 100: return 200;
            case 101: return 201;
            case 102: return 202;
            case 103: return 203;
            case 104: return 204;
            case 105: return 205;
            case 106: return 206;			// Stop
            default:
                return -1;
        }
    }

    private bool Generate()
    {
        // Empty data fails before any subset check, so Encode returns an empty string.
        if (0 == m_BarcodeData.GetCount())
            return false;

        switch (m_subset)
        {
            case Code128Subset.A:
                return GenerateA(m_BarcodeData.Symbols);
            case Code128Subset.B:
                return GenerateB(m_BarcodeData.Symbols);
            case Code128Subset.C:
                return GenerateC(m_BarcodeData.Symbols);
            case Code128Subset.Auto:
                return GenerateAuto(m_BarcodeData.Symbols);
            default:
                // Only a subset outside the four handled values reaches here, and Output repeats
                // the same guard.
                throw new System.ComponentModel.InvalidEnumArgumentException(ResourceStrings.LookupString(18802));
        }
    }

    private String Output()
    {
        switch (m_subset)
        {
            case Code128Subset.A:
                return OutputA(m_BarcodeData.Symbols);
            case Code128Subset.B:
                return OutputB(m_BarcodeData.Symbols);
            case Code128Subset.C:
                return OutputC(m_BarcodeData.Symbols);
            case Code128Subset.Auto:
                return OutputAuto(m_BarcodeData.Symbols);
            default:
                throw new System.ComponentModel.InvalidEnumArgumentException(ResourceStrings.LookupString(18808));
        }
    }

    /// <summary>
    /// Check the barcode data to determine that it is only able to be
    /// encoded in code128a.
    /// </summary>
    private static bool GenerateA(IEnumerable<int> values)
    {
        // Values 0–95 (controls, digits, upper case and punctuation) and the four FNC markers
        // pass. Any other value, including -1 from an unparsed ^ escape in SymbolSequence, rejects
        // the whole input.
        foreach (int val in values)
        {
            if (val < 0 || val > 95)
            {
                switch (val)
                {
                    case SymbolSequence.Fnc1:
                    case SymbolSequence.Fnc2:
                    case SymbolSequence.Fnc3:
                    case SymbolSequence.Fnc4:
                        break;
                    default:
                        return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Check the barcode data to determine that it is only able to be
    /// encoded in code128b.
    /// </summary>
    private static bool GenerateB(IEnumerable<int> values)
    {
        // Same check as GenerateA but with the upper bound at 127, so lower case passes. Control
        // characters 0–31 pass too, because OutputB shifts them into set A.
        foreach (int val in values)
        {
            if (val < 0 || val > 127)
            {
                switch (val)
                {
                    case SymbolSequence.Fnc1:
                    case SymbolSequence.Fnc2:
                    case SymbolSequence.Fnc3:
                    case SymbolSequence.Fnc4:
                        break;
                    default:
                        return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Check the barcode data to determine that it is only able to be
    /// encoded in code128c (pairs of consecutive digits).
    /// </summary>
    private static bool GenerateC(IEnumerable<int> values)
    {
        int digitsSinceFnc1 = 0;
        foreach (int val in values)
        {
            // Every run of digits between FNC1s must be even, e.g. "12^FNC134"
            // passes and "123" fails.
            if (val >= '0' && val <= '9')
            {
                digitsSinceFnc1++;
            }
            else if (val == SymbolSequence.Fnc1)
            {
                if (MyMath.IsOdd(digitsSinceFnc1))
                    return false;
                digitsSinceFnc1 = 0;
            }
            else
            {
                return false;
            }
        }

        // A trailing odd run after the last FNC1 also fails. Input made only of FNC1s passes,
        // because each run then has zero digits.
        return MyMath.IsEven(digitsSinceFnc1);
    }

    /// <summary>
    /// Check the barcode data to determine that it is able to be
    /// encoded with automatic code set selection.
    /// </summary>
    private static bool GenerateAuto(IEnumerable<int> values)
    {
        // Accepts the same values as GenerateB, leaving the choice between sets to OutputAuto.
        foreach (int val in values)
        {
            if (val < 0 || val > 127)
            {
                switch (val)
                {
                    case SymbolSequence.Fnc1:
                    case SymbolSequence.Fnc2:
                    case SymbolSequence.Fnc3:
                    case SymbolSequence.Fnc4:
                        continue;
                    default:
                        return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Emits start B and then one symbol per value, except that a control character costs two
    /// symbols: SHIFT (98) followed by its set A value. Trace for "A": ToCodeB(65) is 33, so the
    /// checksum is 104 + 33×1 = 137, and 137 mod 103 = 34. The font characters are therefore 204,
    /// 65, 66 and 206.
    /// </summary>
    private string OutputB(IEnumerable<int> values)
    {
        int checksum = StartCodeB;
        StringBuilder encodedString = new StringBuilder();
        encodedString.Append((char)ConvertValue(StartCodeB));

        int i = 1;
        foreach (int value in values)
        {
            if (IsControlChar(value))
            {
                // shift into code set A for a single control character
                encodedString.Append((char)ConvertValue(98));
                // The shift symbol takes its own weight position, so i advances twice for one
                // input character.
                checksum += 98 * i;
                i += 1;
                int shiftVal = ToCodeA(value);
                encodedString.Append((char)ConvertValue(shiftVal));
                checksum += shiftVal * i;
                i += 1;
                continue;
            }
            int tabVal = ToCodeB(value);
            encodedString.Append((char)ConvertValue(tabVal));
            checksum += tabVal * i;
            i += 1;
        }
        // Code 128 check value: the start value plus each symbol times its 1-based position, taken
        // modulo 103, which gives 0–102.
        checksum %= 103;

        // The check value, like every other symbol, is one font character.
        encodedString.Append((char)ConvertValue(checksum));
        encodedString.Append((char)ConvertValue(StopCode));

        return encodedString.ToString();
    }

    /// <summary>
    /// Relies on GenerateA having limited values to 0–95 and the FNC markers, all of which ToCodeA
    /// maps without throwing.
    /// </summary>
    private static string OutputA(IEnumerable<int> values)
    {
        int checksum = StartCodeA;
        StringBuilder encodedString = new StringBuilder();
        encodedString.Append((char)ConvertValue(StartCodeA));

        int i = 1;
        foreach (int value in values)
        {
            int tabVal = ToCodeA(value);
            encodedString.Append((char)ConvertValue(tabVal));
            checksum += tabVal * i;
            i += 1;
        }
        checksum %= 103;

        encodedString.Append((char)ConvertValue(checksum));
        encodedString.Append((char)ConvertValue(StopCode));

        return encodedString.ToString();
    }

    /// <summary>
    /// Packs digits two at a time into values 0–99 and writes FNC1 as symbol 102. Trace for "1234":
    /// the pairs are 12 and 34, so the checksum is 105 + 12×1 + 34×2 = 185, and 185 mod 103 = 82.
    /// The output is 205, 44, 66, 114 and 206.
    /// </summary>
    private static string OutputC(List<int> values)
    {
        int checksum = StartCodeC;
        StringBuilder encodedString = new StringBuilder();
        encodedString.Append((char)ConvertValue(StartCodeC));

        int i = 1;
        int twoDigits = 0;
        bool firstDigit = true;
        bool digitsFound = false;

        for (int k = 0; k < values.Count; k++)
        {
            if (firstDigit)
            {
                // An FNC1 can only arrive at a pair boundary, because GenerateC rejected odd digit
                // runs before it. It is emitted at once as a whole symbol.
                if (values[k] == SymbolSequence.Fnc1)
                {
                    twoDigits = SymbolSequence.Fnc1;
                    digitsFound = true;
                }
                else
                {
                    // The first digit of a pair is held as tens until the next value arrives.
                    twoDigits = (MyMath.ToDigit((char)values[k]) * 10);
                }
                firstDigit = false;
            }
            else
            {
                twoDigits += MyMath.ToDigit((char)values[k]);
                digitsFound = true;
            }

            // Resetting both flags after each emitted symbol means every pair or FNC1 takes
            // exactly one weight position.
            if (digitsFound)
            {
                int val = ToCodeC(twoDigits);
                encodedString.Append((char)ConvertValue(val));
                checksum += val * i;
                i += 1;
                digitsFound = false;
                firstDigit = true;
            }
        }
        checksum %= 103;

        encodedString.Append((char)ConvertValue(checksum));
        encodedString.Append((char)ConvertValue(StopCode));

        return encodedString.ToString();
    }

    /// <summary>
    /// Builds the symbol values as chars in encodedValues, chooses the start set from the whole
    /// input, then walks the data and switches sets in place. A switch appends the code-set symbol
    /// without advancing i, so the same position is then handled in the new set. The checksum and
    /// stop are added as raw values, and everything is converted to font characters only at the
    /// end.
    /// </summary>
    private static String OutputAuto(List<int> barcodeData)
    {
        StringBuilder encodedValues = new StringBuilder();
        // For example, "AB" gives set B, "1234" gives set C, and a control character before any
        // lower-case character gives set A.
        CodeSet encState = DetermineCodeSet(barcodeData);

        // initialise with correct starting value
        switch (encState) {
            case CodeSet.CodeA:
                encodedValues.Append(StartCodeA);
                break;

            case CodeSet.CodeB:
                encodedValues.Append(StartCodeB);
                break;

            case CodeSet.CodeC:
                encodedValues.Append(StartCodeC);
                break;

            default:
                break;
                }
        

        for (int i=0; i<barcodeData.Count; ) {
            // The helpers look only at the leading run of this remaining slice, so each decision
            // depends on what starts at position i.
            List<int> remdata = barcodeData.GetRange(i, barcodeData.Count - i);
            switch (encState) {
                case CodeSet.CodeA:
                    // Four or more leading digits make a latch to set C; an FNC1 on a pair
                    // boundary counts as two.
                    if (CountConsecutiveDigits(remdata) >= 4) {
                        encState = CodeSet.CodeC;
                        encodedValues.Append(GetCode(encState));
                    }
                    else if (CountLowerChars(remdata) == 1) {
                        // if only one of these then we shift into B to do it
                        // else we'd switch to B and back again for a single character.
                        encodedValues.Append('b');
                        // 'b' is symbol 98, SHIFT, which makes only the next symbol use set B
                        // while the encoder stays in set A.
                        encodedValues.Append(ToCodeB(remdata[0]));
                        i++;
                    }
                    else if (CountLowerChars(remdata) > 1) {
                        // switch code sets if any more funny chars
                        encState = CodeSet.CodeB;
                        encodedValues.Append(GetCode(encState));
                    }
                    else {
                        encodedValues.Append(ToCodeA(remdata[0]));
                        i++;
                    }
                    break;

                case CodeSet.CodeB:
                    if (CountConsecutiveDigits(remdata) >= 4) {
                        encState = CodeSet.CodeC;
                        encodedValues.Append(GetCode(encState));
                    }
                    else if (CountControlChars(remdata) == 1) {
                        // Mirror of the set A case: a single control character is shifted into set
                        // A, while a run of two or more latches to set A.
                        encodedValues.Append('b');
                        encodedValues.Append(ToCodeA(remdata[0]));
                        i++;
                    }
                    else if (CountControlChars(remdata) > 1) {// switch code sets if lots of ascii control characters
                        encState = CodeSet.CodeA;
                        encodedValues.Append(GetCode(encState));
                    }
                    else {
                        encodedValues.Append(ToCodeB(remdata[0]));
                        i++;
                    }
                    break;

                case CodeSet.CodeC:
                    {
                        // The run counts digits plus the FNC1s that fall on pair boundaries. For
                        // example, digits 1 and 2, then FNC1, then 3, 4 and 'x' gives 5.
                        int digits = CountCodeCRun(remdata);
                        int used = 0;
                        for (int k = 0; k < digits; k++) {
                            if (remdata[k] == SymbolSequence.Fnc1) {
                                encodedValues.Append(ToCodeC(SymbolSequence.Fnc1));
                                used++;
                            }
                            else if (k + 1 < digits) {
                                // A lone digit at the end of an odd run gets no pair and is left
                                // unused here.
                                int pair = (remdata[k] - '0') * 10 + (remdata[k + 1] - '0');
                                encodedValues.Append(ToCodeC(pair));
                                k++;
                                used += 2;
                            }
                        }
                        i += used;
                        // An odd run leaves one digit behind, and its set is chosen from that
                        // single symbol. DetermineCodeSet gives set B for it, since a lone digit
                        // is neither a pair nor a control or lower-case character. For example,
                        // "123x" puts 12 in set C, then CODE B, then '3'.
                        if (used != digits && i < barcodeData.Count) {
                            encState = DetermineCodeSet(new List<int> { remdata[used] });
                            encodedValues.Append(GetCode(encState));
                        }
                        else if (i < barcodeData.Count && digits == 0) {
                            encState = DetermineCodeSet(barcodeData.GetRange(i, barcodeData.Count - i));
                            encodedValues.Append(GetCode(encState));
                        }
                    }
                    break;

            default:
                    break;
                }
        
        }

        int checkSum = 0;
        for (int i = 0; i < encodedValues.Length; i++) {
            // The start symbol at index 0 gets weight 1, and each later symbol at index i gets
            // weight i. This matches the 1-based weights of the fixed-set methods. Trace for "AB":
            // 104×1 + 33×1 + 34×2 = 205, and 205 mod 103 = 102.
            int factor = (i==0) ? 1 : i;
            checkSum += encodedValues[i] * factor;
        }
        checkSum %= 103;

        // append checksum
        encodedValues.Append((char)checkSum);

        // append STOP code 
        encodedValues.Append(StopCode);

        string retVal = encodedValues.ToString();

        string str = "";

        // Every entry, including start, set switches, checksum and stop, is still a raw symbol
        // value here and is mapped to its font character only now.
        foreach (char c in retVal)
        {
            str += (char)ConvertValue(c);
        }

        return str;
    }

    /// <summary>
    /// Counts leading digits. An FNC1 adds 2 when the count so far is even and otherwise ends the
    /// count, as any other symbol does. For example, 1, 2, FNC1, 3 gives 5, while 1, FNC1 gives 1.
    /// </summary>
    private static int CountConsecutiveDigits(List<int> barcodeData)
    {
        int count = 0;
        foreach (int val in barcodeData)
        {
            if (val >= '0' && val <= '9')
            {
                count++;
            }
            else
            {
                // add 2 because pairs of digits one only one character space
                if (val == SymbolSequence.Fnc1)
                {
                    if (MyMath.IsEven(count))
                    {
                        count += 2;
                        continue;
                    }
                }
                return count;
            }
        }
        return count;
    }

    /// <summary>
    /// Like CountConsecutiveDigits, except that an FNC1 adds 1 and the even check applies to digits
    /// since the previous FNC1. The result is therefore the number of input values in the run.
    /// </summary>
    private static int CountCodeCRun(List<int> barcodeData)
    {
        int count = 0, digitsSinceFnc1 = 0;
        foreach (var val in barcodeData)
        {
            if (val >= '0' && val <= '9')
            {
                count++;
                digitsSinceFnc1++;
            }
            else
            {
                if (val == SymbolSequence.Fnc1)
                {
                    if (MyMath.IsEven(digitsSinceFnc1))
                    {
                        count++;
                        digitsSinceFnc1 = 0;
                        continue;
                    }
                }
                return count;
            }
        }
        return count;
    }

    private static CodeSet DetermineCodeSet(List<int> barcodeData)
    {
        int digits = CountConsecutiveDigits(barcodeData);
        // Exactly two or at least four leading digits choose set C; one or three do not.
        if (digits == 2)
        {
            return CodeSet.CodeC;
        }
        if (digits >= 4)
        {
            return CodeSet.CodeC;
        }

        bool foundLower = false;
        // Control characters count only until the first lower-case character. So lower case
        // followed by a control character gives set B, while the reverse order gives set A.
        foreach (int val in barcodeData)
        {
            if (IsLowerChar(val))
            {
                foundLower = true;
            }
            if (foundLower)
            {
                continue;
            }
            if (IsControlChar(val))
            {
                return CodeSet.CodeA;
            }
        }
        return CodeSet.CodeB;
    }

    /// <summary>
    /// Returns the latch symbols as chars: 'e' is 101 (CODE A), 'd' is 100 (CODE B) and 'c' is 99
    /// (CODE C).
    /// </summary>
    private static char GetCode(CodeSet codeSet)
    {
        switch (codeSet)
        {
            case CodeSet.CodeA:
                return 'e';
            case CodeSet.CodeB:
                return 'd';
            case CodeSet.CodeC:
                return 'c';
            default:
                throw new ArgumentException(ResourceStrings.LookupString(18825));
        }
    }

    /// <summary>
    /// Set A value of a character: 32–95 move down by 32 ('A', 65, becomes 33) and controls 0–31
    /// move up by 64 (tab, 9, becomes 73). The FNC markers map to 102, 97, 96 and 101, and anything
    /// else throws.
    /// </summary>
    private static char ToCodeA(int val)
    {
        if (val >= 32 && val <= 95)
        {
            return (char)(val - 32);
        }
        if (val >= 0 && val <= 31)
        {
            return (char)(val + 64);
        }
        switch (val)
        {
            case SymbolSequence.Fnc1:
                return 'f';
            case SymbolSequence.Fnc2:
                return 'a';
            case SymbolSequence.Fnc3:
                return '`';
            case SymbolSequence.Fnc4:
                return 'e';
            default:
                throw new ArgumentException(ResourceStrings.LookupString(18842));
        }
    }

    /// <summary>
    /// Set B covers 32–127 with the same offset of 32 ('a', 97, becomes 65). FNC4 is 100 here
    /// rather than 101 as in set A. Control characters throw, so callers shift them into set A
    /// first.
    /// </summary>
    private static char ToCodeB(int val)
    {
        if (val >= 32 && val <= 127)
        {
            return (char)(val - 32);
        }
        switch (val)
        {
            case SymbolSequence.Fnc1:
                return 'f';
            case SymbolSequence.Fnc2:
                return 'a';
            case SymbolSequence.Fnc3:
                return '`';
            case SymbolSequence.Fnc4:
                return 'd';
            default:
                throw new ArgumentException(ResourceStrings.LookupString(18871));
        }
    }

    /// <summary>
    /// Accepts a pair value 0–99 or FNC1 (102); OutputC passes FNC1 through its twoDigits variable
    /// unchanged.
    /// </summary>
    private static char ToCodeC(int val)
    {
        if (val >= 0 && val <= 99)
        {
            return (char)val;
        }
        if (val == SymbolSequence.Fnc1)
        {
            return 'f';
        }
        throw new ArgumentException(ResourceStrings.LookupString(18892));
    }

    /// <summary>
    /// Counts only the leading run of control characters and stops at the first other value, giving
    /// 0 for empty input or a non-control first value.
    /// </summary>
    private static int CountControlChars(IEnumerable<int> barcodeData)
    {
        int count = 0;
        foreach (var val in barcodeData)
        {
            if (IsControlChar(val))
            {
                count++;
            }
            else
            {
                return count;
            }
        }
        return count;
    }

    /// <summary>
    /// The same leading-run count for values 96–127, the range that set B holds and set A lacks.
    /// </summary>
    private static int CountLowerChars(IEnumerable<int> barcodeData)
    {
        int count = 0;
        foreach (var val in barcodeData)
        {
            if (IsLowerChar(val))
            {
                count++;
            }
            else
            {
                return count;
            }
        }
        return count;
    }

    private static bool IsControlChar(int val)
    {
        return val >= 0 && val <= 31;
    }

    private static bool IsLowerChar(int val)
    {
        return val >= 96 && val <= 127;
    }

    /// <summary>
    /// Tracks the current code set in OutputAuto; GetCode maps each member to its latch symbol.
    /// </summary>
    private enum CodeSet
    {
        CodeA,
        CodeB,
        CodeC
    }
}
