/*
 * Holds a fixed descriptor for one identifier number: its numeric and text length bounds, two
 * descriptive strings and some flags. Every constructor passes into the full nine-argument one.
 * That constructor derives MustUseFnc1 by looking up a shortened form of the number in
 * Gs1AppIdentifiers.PredefinedLengthIdentifiers, and derives RequiresCheckDigit from the check
 * digit position. default(AiNumber) has null strings, zero bounds and every flag false.
 */
namespace RalbeLia
{
    struct AiNumber
    {
        private readonly int _ai;
        private readonly string _dataContent;
        private readonly string _dataTitle;

        private readonly int _minLengthNumeric;
        private readonly int _maxLengthNumeric;
        private readonly int _minLengthText;
        private readonly int _maxLengthText;

        private readonly bool _addDigitToAi;

        /// <summary>
        /// True when the shortened number is not in the predefined-length list; only the full
        /// constructor sets it.
        /// </summary>
        private readonly bool _mustUseFnc1;

        private readonly bool _requiresCheckDigit;
        /// <summary>
        /// Zero, which is what the shorter constructors pass, means no check digit.
        /// </summary>
        private readonly int _checkDigitPosition;
        public int Ai { get { return _ai; } }
        /// <summary>
        /// Pads single-digit values to two characters, so 1 gives "01", while 21 stays "21" and
        /// 3103 stays "3103".
        /// </summary>
        public string AiAsText { get { return (_ai <= 9) ? '0' + _ai.ToString() : _ai.ToString(); } }
        public string DataContent { get { return _dataContent; } }
        public string DataTitle { get { return _dataTitle; } }

        public int MinLengthNumeric { get { return _minLengthNumeric; } }
        public int MaxLengthNumeric { get { return _maxLengthNumeric; } }
        public int MinLengthText { get { return _minLengthText; } }
        public int MaxLengthText { get { return _maxLengthText; } }

        public bool AddDigitToAi { get { return _addDigitToAi; } }

        public bool MustUseFnc1 { get { return _mustUseFnc1; } }

        public bool RequiresCheckDigit { get { return _requiresCheckDigit; } }
        public int CheckDigitPosition { get { return _checkDigitPosition; } }

        public AiNumber(int ai,
            int minLengthNumeric, int maxLengthNumeric,
            int minLengthText, int maxLengthText,
            string dataContent, string dataTitle)
            : this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataContent, dataTitle, false, 0)
        {
        }

        public AiNumber(int ai,
            int minLengthNumeric, int maxLengthNumeric,
            int minLengthText, int maxLengthText,
            string dataContent, string dataTitle,
            bool addDigitToAi)
            : this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataContent, dataTitle, addDigitToAi, 0)
        {
        }
        public AiNumber(int ai,
            int minLengthNumeric, int maxLengthNumeric,
            int minLengthText, int maxLengthText,
            string dataContent, string dataTitle,
            int checkDigitPos)
            : this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataContent, dataTitle, false, checkDigitPos)
        {
        }
        public AiNumber(int ai,
            int minLengthNumeric, int maxLengthNumeric,
            int minLengthText, int maxLengthText,
            string dataContent, string dataTitle,
            bool addDigitToAi, int checkDigitPos)
        {
            _ai = ai;

            _minLengthNumeric = minLengthNumeric;
            _maxLengthNumeric = maxLengthNumeric;

            _minLengthText = minLengthText;
            _maxLengthText = maxLengthText;

            _dataContent = dataContent;
            _dataTitle = dataTitle;

            _addDigitToAi = addDigitToAi;

            // Shortens the number before the lookup: four digits drop two, so 3103 becomes 31;
            // three digits drop one, so 310 becomes 31; values up to 99 are used as they are.
            int normalizedAi = ai;
            if (ai > 999)
            {
                normalizedAi = ai / 100;
            }
            else if (ai > 99)
            {
                normalizedAi = ai / 10;
            }

            bool isPredefinedLength = false;
            // A linear scan that stops at the first match, so duplicate entries in the list change
            // nothing.
            foreach (int predefinedAi in Gs1AppIdentifiers.PredefinedLengthIdentifiers)
            {
                if (predefinedAi == normalizedAi)
                {
                    isPredefinedLength = true;
                    break;
                }
            }

            _mustUseFnc1 = !isPredefinedLength;

            _checkDigitPosition = checkDigitPos;
            // Derived rather than passed in, so it is true exactly when CheckDigitPosition is
            // positive.
            _requiresCheckDigit = (checkDigitPos > 0);
        }
    }

}
