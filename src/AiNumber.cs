/*
 * Holds a fixed description of one GS1 application identifier: its numeric and text length limits,
 * content and title strings, and whether a digit is added to it. The main constructor also works
 * out two flags. FNC1 is needed unless the identifier, cut to its first two digits, appears in
 * Gs1AppIdentifiers.PredefinedLengthIdentifiers. A check digit is needed only when a positive
 * position is given. The three shorter constructors pass false for the digit flag, 0 for the
 * position, or both, to the main one.
 */
using System;
using RalbeLia;

/// <summary>
/// Describes one GS1 application identifier; whether FNC1 must follow it is decided once in the constructor.
/// </summary>
internal struct AiNumber
{
    /// <summary>
    /// The identifier is stored whole; the cut-down form is used only to decide on FNC1, so Ai and
    /// AiAsText still give values such as 3103.
    /// </summary>
    private readonly int _ai;
    private readonly string _dataContent;
    private readonly string _dataTitle;
    private readonly int _minLengthNumeric;
    private readonly int _maxLengthNumeric;
    private readonly int _minLengthText;
    private readonly int _maxLengthText;
    private readonly bool _addDigitToAi;
    /// <summary>
    /// Derived in the constructor rather than passed in, so callers cannot set it against the
    /// lookup list.
    /// </summary>
    private readonly bool _mustUseFnc1;
    private readonly bool _requiresCheckDigit;
    private readonly int _checkDigitPosition;

    public int Ai
    {
        get { return _ai; }
    }

    public string AiAsText
    {
        get
        {
            // Identifiers of one digit are given the prefix string, so each AiAsText has at least
            // two characters.
            if (_ai > 9)
            {
                return _ai.ToString();
            }
            return ResourceStrings.LookupString(18725) + _ai;
        }
    }

    public string DataContent
    {
        get { return _dataContent; }
    }

    public string DataTitle
    {
        get { return _dataTitle; }
    }

    public int MinLengthNumeric
    {
        get { return _minLengthNumeric; }
    }

    public int MaxLengthNumeric
    {
        get { return _maxLengthNumeric; }
    }

    public int MinLengthText
    {
        get { return _minLengthText; }
    }

    public int MaxLengthText
    {
        get { return _maxLengthText; }
    }

    public bool AddDigitToAi
    {
        get { return _addDigitToAi; }
    }

    public bool MustUseFnc1
    {
        get { return _mustUseFnc1; }
    }

    public bool RequiresCheckDigit
    {
        get { return _requiresCheckDigit; }
    }

    public int CheckDigitPosition
    {
        get { return _checkDigitPosition; }
    }

    /// <summary>
    /// Gives no added digit and no check digit, so RequiresCheckDigit is false.
    /// </summary>
    public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText, string dataContent, string dataTitle)
        : this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataContent, dataTitle, false, 0)
    {
    }

    public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText, string dataContent, string dataTitle, bool addDigitToAi)
        : this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataContent, dataTitle, addDigitToAi, 0)
    {

    }

    public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText, string dataContent, string dataTitle, int checkDigitPos)
        : this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataContent, dataTitle, false, checkDigitPos)
    {

    }

    public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText, string dataContent, string dataTitle, bool addDigitToAi, int checkDigitPos)
    {
		this._ai = ai;
		this._minLengthNumeric = minLengthNumeric;
		this._maxLengthNumeric = maxLengthNumeric;
		this._minLengthText = minLengthText;
		this._maxLengthText = maxLengthText;
        this._dataContent = dataContent;
        this._dataTitle = dataTitle;
        this._addDigitToAi = addDigitToAi;

	    // Reduces the identifier to its first two digits before the lookup: 3103 gives 31, 241
	    // gives 24, and identifiers up to 99 are used as they are.
	    int normalizedAi = ai;
	    if( ai > 999 )
	    {
		    normalizedAi = ai / 100;
	    }
	    else if( ai > 99 )
	    {
		    normalizedAi = ai / 10;
	    }

        bool isPredefinedLength = false;
        // Only membership matters, so a value listed twice gives the same result. For example,
        // 3103 is checked as 31, and MustUseFnc1 is false only if 31 is in the list.
        foreach (int predefinedAi in Gs1AppIdentifiers.PredefinedLengthIdentifiers)
        {
            if (predefinedAi == normalizedAi)
            {
                isPredefinedLength = true;
                break;
            }
        }

	    // Any normalized value missing from the list, including a negative identifier that passes
	    // through unchanged, makes FNC1 required.
	    this._mustUseFnc1 = !isPredefinedLength;
	    this._checkDigitPosition = checkDigitPos;
	    // A check digit position of 0 or less means no check digit.
	    this._requiresCheckDigit = (checkDigitPos > 0);
    }
}
