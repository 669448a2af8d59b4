using System;

/// <summary>
/// Font settings that cannot change after construction; support is decided once in the constructor.
/// </summary>
internal struct FontOptions
{
    private readonly int _size;
    private readonly string _title;
    private readonly string _subtitle;
    private readonly int _left;
    private readonly int _top;
    private readonly int _right;
    private readonly int _bottom;
    private readonly bool _underline;
    private readonly bool _isSupported;
    private readonly bool _hasSpacing;
    private readonly int _spacing;

    public int Size
    {
        get { return _size; }
    }

    public string SizeText
    {
        get
        {
            // Sizes of one digit are given the prefix string, so each SizeText has at least two
            // characters.
            if (_size > 9)
            {
                return _size.ToString();
            }
            return ResourceStrings.LookupString(18725) + _size;
        }
    }

    public string Title
    {
        get { return _title; }
    }

    public string Subtitle
    {
        get { return _subtitle; }
    }

    public int Left
    {
        get { return _left; }
    }

    public int Top
    {
        get { return _top; }
    }

    public int Right
    {
        get { return _right; }
    }

    public int Bottom
    {
        get { return _bottom; }
    }

    public bool Underline
    {
        get { return _underline; }
    }

    public bool IsSupported
    {
        get { return _isSupported; }
    }

    public bool HasSpacing
    {
        get { return _hasSpacing; }
    }

    public int Spacing
    {
        get { return _spacing; }
    }

    public FontOptions(int size, int left, int top, int right, int bottom, string title, string subtitle)
        : this(size, left, top, right, bottom, title, subtitle, false, 0)
    {
    }

    public FontOptions(int size, int left, int top, int right, int bottom, string title, string subtitle, bool underline)
        : this(size, left, top, right, bottom, title, subtitle, underline, 0)
    {

    }

    public FontOptions(int size, int left, int top, int right, int bottom, string title, string subtitle, int spacing)
        : this(size, left, top, right, bottom, title, subtitle, false, spacing)
    {

    }

    public FontOptions(int size, int left, int top, int right, int bottom, string title, string subtitle, bool underline, int spacing)
    {
		this._size = size;
		this._left = left;
		this._top = top;
		this._right = right;
		this._bottom = bottom;
        this._title = title;
        this._subtitle = subtitle;
        this._underline = underline;

	    // Reduces large sizes before the excluded-size lookup: 1200 gives 12, 120 gives 12, and
	    // sizes up to 99 are used as they are.
	    int chk = size;
	    if( size > 999 )
	    {
		    chk = size / 100;
	    }
	    else if( size > 99 )
	    {
		    chk = size / 10;
	    }

        bool excluded = false;
        foreach (int t in FontSizeTable.ExcludedSizes)
        {
            // object.Equals boxes both ints, which compares the values, so this acts like t ==
            // chk.
            if (object.Equals(t, chk))
            {
                excluded = true;
                break;
            }
        }

	    this._isSupported = !excluded;
	    this._spacing = spacing;
	    // A spacing of zero or below means no spacing.
	    this._hasSpacing = (spacing > 0);
    }
}
