/*
 * Describes one GS1 application identifier: its code, the allowed numeric and text data lengths,
 * content and title strings, and flags for Ai rewriting, FNC1 use and a check digit. The shorter
 * constructors pass false and 0 into the full one. That constructor also derives the two computed
 * flags, so every field is fixed once the struct is built.
 */
namespace EvteNix
{
    /// <summary>
    /// Holds information about Gs1 AppIdentifiers and datalengths 
    /// </summary>
    internal struct AiNumber
    {
        private readonly int ai;
        private readonly string dataContent;
        private readonly string dataTitle;
        private readonly int minLengthNumeric;
        private readonly int maxLengthNumeric;
        private readonly int minLengthText;
        private readonly int maxLengthText;
        private readonly bool addDigitToAi;
        private readonly bool mustUseFnc1;
        private readonly bool requiresCheckDigit;
        private readonly int checkDigitPosition;

        public int Ai => ai;

        /// <summary>
        /// Single-digit Ai values get the "&lt;9&gt;" prefix before the number, so Ai 1 gives
        /// "&lt;9&gt;1" while Ai 10 gives "10". Ai 0 takes the prefixed branch too.
        /// </summary>
        public string AiAsText => Ai < 10 ? "<9>" + Ai : Ai.ToString();

        public string DataContent => dataContent;

        public string DataTitle => dataTitle;

        public int MinLengthNumeric => minLengthNumeric;

        public int MaxLengthNumeric => maxLengthNumeric;

        public int MinLengthText => minLengthText;

        public int MaxLengthText => maxLengthText;

        /// <summary>
        /// Some times it is the case that the simple Ai codes has special handling for some values,
        /// like std Ai 01 and GTIN14 Specivic Ai 15, those values are converted from Ai 01 to Ai 15
        /// This boolean value will indicate that 5 has to be added to the result Ai code
        /// </summary>
        public bool AddDigitToAi => addDigitToAi;

        /// <summary>
        /// Set in the constructor: true unless the Ai's leading two digits appear in
        /// Gs1AppIdentifiers.PredefinedLengthIdentifiers.
        /// </summary>
        public bool MustUseFnc1 => mustUseFnc1;

        public bool RequiresCheckDigit => requiresCheckDigit;

        public int CheckDigitPosition => checkDigitPosition;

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
            this.ai = ai;
            this.minLengthNumeric = minLengthNumeric;
            this.maxLengthNumeric = maxLengthNumeric;
            this.minLengthText = minLengthText;
            this.maxLengthText = maxLengthText;
            this.dataContent = dataContent;
            this.dataTitle = dataTitle;
            this.addDigitToAi = addDigitToAi;
            // Three- and four-digit Ai values are cut to their first two digits before the lookup,
            // e.g. 7003 / 100 = 70 and 310 / 10 = 31. Values below 100 are compared as they are.
            var normalizedAi = ai;
            if (ai > 999)
                normalizedAi = ai / 100; // Ai is 4 digits 
            else if (ai > 99)
                normalizedAi = ai / 10; // Ai is trippledigit
            var isPredefinedLength = false;
            // Linear scan that stops at the first match. An Ai missing from the list leaves
            // isPredefinedLength false, so MustUseFnc1 becomes true.
            foreach (var predefinedAi in Gs1AppIdentifiers.PredefinedLengthIdentifiers)
            {
                if (predefinedAi == normalizedAi)
                {
                    isPredefinedLength = true;
                    break;
                }
            }
            mustUseFnc1 = !isPredefinedLength;
            this.checkDigitPosition = checkDigitPos;
            // A position of 0, as the two shorter constructors pass, or any negative value means
            // no check digit.
            requiresCheckDigit = checkDigitPos > 0;
        }
    }
}
