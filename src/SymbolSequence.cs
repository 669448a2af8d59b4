using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Parses input into symbol values, with FNC1-4 escapes kept as values above the ASCII range so
/// they never collide with data characters.
/// </summary>
internal class SymbolSequence
{
    /// <summary>
    /// The characters that are not valid GS1-128 barcode data
    /// are represented to algorithm as the values defined below.
    /// These values must be outside of the ASCII range.
    /// </summary>
    public const int Fnc1 = 1001;

    public const int Fnc2 = 1002;

    public const int Fnc3 = 1003;

    public const int Fnc4 = 1004;

    /// <summary>
    /// This stores the values for the barcode data as read
    /// in from the input string. This stores the raw values
    /// that have been decocded from the FNC1-4 encoding scheme.
    /// </summary>
    private List<int> _symbols;

    private List<int> _appendedSymbols;

    private String _text;

    /// <summary>
    /// This is a copy of the input string.
    /// </summary>
    private String _source;

    /// <summary>
    /// Parsed values in input order; FNC markers appear as Fnc1-Fnc4 and an unparsable escape as
    /// -1.
    /// </summary>
    public List<int> Symbols
    {
        get { return _symbols; }
        private set { _symbols = value; }
    }

    /// <summary>
    /// Values for the source plus appended text; set only by AppendChar or AppendText with process
    /// true.
    /// </summary>
    public List<int> AppendedSymbols
    {
        get { return _appendedSymbols; }
        private set { _appendedSymbols = value; }
    }

    /// <summary>
    /// Printable form of the values: only 32-126 survive, so FNC markers, control characters and -1
    /// are dropped.
    /// </summary>
    public String Text
    {
        get { return _text; }
        private set { _text = value; }
    }

    public String Source
    {
        get { return _source; }
        private set { _source = value; }
    }

    private SymbolSequence()
    {
    }

    /// <summary>
    /// Copies the symbol list into a new list so the copy can change without affecting the
    /// original; AppendedSymbols is not copied.
    /// </summary>
    public SymbolSequence(SymbolSequence bcd)
    {
        this.Symbols = new List<int>(bcd._symbols);
        this.Text = bcd.Text;
        this.Source = bcd.Source;
    }

    /// <summary>
    /// Constructs a new barcode data object, encoding the input
    /// string as described above.
    /// </summary>
    public SymbolSequence(String barcodeData)
    {
        GetData(barcodeData, true);
    }

    /// <summary>
    /// Source is only replaced when updateSource is true, so a later append still builds on the
    /// previous source string.
    /// </summary>
    private void GetData(String barcodeData, bool updateSource)
    {
        if (updateSource)
        {
            Source = barcodeData;
        }
        _symbols = CreateValuesFromString(barcodeData);

        Text = CreateStringFromValues(_symbols);
    }

    public int GetValue(int pos)
    {
        return _symbols[pos];
    }

    public char GetChar(int pos)
    {
        return (char)_symbols[pos];
    }

    public int GetDigit(int pos)
    {
        // Assumes an ASCII digit; e.g. '7' (55) gives 7, while a non-digit gives a value outside
        // 0-9.
        return _symbols[pos] - 48;
    }

    public int GetCount()
    {
        return _symbols.Count;
    }

    public void AppendChar(bool process, char digit, bool encodedOutput)
    {
        if (process)
        {
            // Re-parses the whole source plus the digit so an escape split across the join is read
            // as one token.
            AppendedSymbols = CreateValuesFromString(_source + digit);
            // Symbols is left unchanged; only Text reflects the appended values, and only when
            // encodedOutput is true.
            Text = CreateStringFromValues(encodedOutput ? AppendedSymbols : _symbols);
        }
        else
        {
            Text = CreateStringFromValues(_symbols);
        }
    }

    public void AppendText(bool process, String appendString, bool encodedOutput)
    {
        if (process)
        {
            AppendedSymbols = CreateValuesFromString(_source + appendString);
            Text = CreateStringFromValues(encodedOutput ? AppendedSymbols : _symbols);
        }
        else
        {
            Text = CreateStringFromValues(_symbols);
        }
    }

    private List<int> CreateValuesFromString(String str)
    {
        List<int> newValues = new List<int>();

        foreach (Match match in Regex.Matches(str, ResourceStrings.LookupString(18731), RegexOptions.IgnoreCase))
        {
            // Skips empty regex matches so they never reach ConvertToValue, which reads str[0].
            if (string.IsNullOrEmpty(match.Value))
                continue;
            newValues.Add(ConvertToValue(match.Value));
        }

        return newValues;
    }

    private String CreateStringFromValues(IEnumerable<int> values)
    {
        StringBuilder builder = new StringBuilder();

        foreach (int value in values)
        {
            if (value < 32 || value > 126)
            {
                continue;
            }
            builder.Append((char)value);
        }

        return builder.ToString();
    }

    private static int ConvertToValue(String str)
    {
        switch (str[0])
        {
            case '^':
                // Escaped caret tokens map to 94, the caret itself.
                if (str == ResourceStrings.LookupString(18767) || str == ResourceStrings.LookupString(18765))
                {
                    return 94;
                }
                if (str == ResourceStrings.LookupString(18770) || str == ResourceStrings.LookupString(18774))
                {
                    return Fnc1;
                }
                if (str == ResourceStrings.LookupString(18778) || str == ResourceStrings.LookupString(18782))
                {
                    return Fnc2;
                }
                if (str == ResourceStrings.LookupString(18786) || str == ResourceStrings.LookupString(18790))
                {
                    return Fnc3;
                }
                if (str == ResourceStrings.LookupString(18794) || str == ResourceStrings.LookupString(18798))
                {
                    return Fnc4;
                }

                int res;
                // Numeric escape: the three characters after the caret are read as a decimal
                // value, e.g. "^065" gives 65. A shorter token throws from Substring.
                if (int.TryParse(str.Substring(1, 3), out res))
                {
                    return res;
                }

                // -1 falls outside every range the encoders accept, so validation rejects it.
                return -1;                            // not a valid number
            default:
                // Any other token is a single literal character taken as its code.
                return str[0];

        }
    }

    /// <summary>
    /// With updateSource false, Source keeps its old value while Symbols and Text follow the new
    /// string.
    /// </summary>
    public void SetSource(String s, bool updateSource)
    {
        GetData(s, updateSource);
    }
}
