/*
 * Turns text into a string of characters for a Code 128 barcode font, either in one fixed subset
 * or with automatic subset switching. Encode parses the input into BarcodeData code points and
 * stores them, with the chosen subset, in the two fields. It then validates them with CheckValid
 * and builds the symbol through BuildPattern, so those two only work after Encode has set the
 * fields. Each builder works in Code 128 symbol values (start, data, checksum, stop) and maps
 * every value to a font character with EncodeValueIntoFont. Invalid or empty input gives an empty
 * string, while an unknown subset option throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace EvteNix
{
  internal class Code128F
  {
    /// <summary>
    /// Set by each Encode call and read by CheckValid and BuildPattern; a later call overwrites
    /// them.
    /// </summary>
    private BarcodeData mBarcodeData;
    private Code128Subset mSubset;

    /// <summary>
    /// These characters have the codes 103 to 106, which are the Code 128 start A, start B, start C
    /// and stop symbol values; Code128Auto puts them straight into its value pattern.
    /// </summary>
    private const char START_A_FONT_CHAR = 'g';
    private const char START_B_FONT_CHAR = 'h';
    private const char START_C_FONT_CHAR = 'i';
    private const char STOP_FONT_CHAR = 'j';

    /// <summary>
    /// The code set Code128Auto is in while it walks the input; it is separate from the public
    /// Code128Subset option.
    /// </summary>
    private enum Subset
    {
      A,
      B,
      C
    }

    public string Encode(string input, Code128Subset subset)
    {
      mBarcodeData = new BarcodeData(input);
      mSubset = subset;
      if (!CheckValid())
        return "";

      return BuildPattern();
    }

    private string BuildPattern()
    {
      switch (mSubset)
      {
        case Code128Subset.Auto:
          return Code128Auto(mBarcodeData.TheInts);

        case Code128Subset.A:
          return Code128A(mBarcodeData.TheInts);

        case Code128Subset.B:
          return Code128B(mBarcodeData.TheInts);

        case Code128Subset.C:
          return Code128C(mBarcodeData.TheInts);

        default:
          throw new InvalidEnumArgumentException(@"codeOption");
      }
    }

    /// <summary>
    /// Maps a Code 128 symbol value to its font character code. Values 1 to 94 move up by 32, 95 to
    /// 99 move up by 132, 0 goes to 232, and 100 to 106 go to 200 to 206. So start A (103) becomes
    /// 203 and the value 33 becomes 65; any other value gives -1.
    /// </summary>
    private static int EncodeValueIntoFont(int value)
    {
      if (value >= 1 && value <= 94)
        return value + 32;

      if (value >= 95 && value <= 99)
        return value + 132;

      switch (value)
      {
        case 0:
          return 232;
        case 100:
          return 200;
        case 101:
          return 201;
        case 102:
          return 202;
        case 103:
          return 203;
        case 104:
          return 204;
        case 105:
          return 205;
        case 106:
          return 206;
      }

      return -1;
    }

    #region CheckValid and helper methods

    private bool CheckValid()
    {
      // Input that parses to no code points is rejected before any subset check.
      if (mBarcodeData.TheInts.Count == 0)
        return false;

      switch (mSubset)
      {
        case Code128Subset.Auto:
          return IsValidAuto(mBarcodeData.TheInts);

        case Code128Subset.A:
          return IsValidA(mBarcodeData.TheInts);

        case Code128Subset.B:
          return IsValidB(mBarcodeData.TheInts);

        case Code128Subset.C:
          return IsValidC(mBarcodeData.TheInts);

        default:
          throw new InvalidEnumArgumentException("codeOption");
      }
    }

    private static bool IsValidAuto(IEnumerable<int> input)
    {
      // A negative value, or a value above 127 that is not one of the four FNC codes, fails the
      // check.
      foreach (int num in input)
        if (num < 0 || num > 127 && (num != BarcodeData.Fnc1 && num != BarcodeData.Fnc2 && num != BarcodeData.Fnc3 && num != BarcodeData.Fnc4))
          return false;

      return true;
    }

    private static bool IsValidA(IEnumerable<int> input)
    {
      // Subset A has no lowercase range, so the ceiling here is 95 instead of 127.
      foreach (int num in input)
        if (num < 0 || num > 95 && (num != BarcodeData.Fnc1 && num != BarcodeData.Fnc2 && num != BarcodeData.Fnc3 && num != BarcodeData.Fnc4))
          return false;

      return true;
    }

    private static bool IsValidB(IEnumerable<int> input)
    {
      foreach (int num in input)
        if (num < 0 || num > 127 && (num != BarcodeData.Fnc1 && num != BarcodeData.Fnc2 && num != BarcodeData.Fnc3 && num != BarcodeData.Fnc4))
          return false;

      return true;
    }

    /// <summary>
    /// Subset C takes only digits and FNC1, because digits are packed in pairs. Each run of digits
    /// before an FNC1, and the run at the end, must have even length. So "1234" passes, "123"
    /// fails, and an FNC1 after "1" fails.
    /// </summary>
    private static bool IsValidC(IEnumerable<int> input)
    {
      int digitCount = 0;
      foreach (int num in input)
      {
        if (num >= 48 && num <= 57)
          digitCount++;
        else if (num == BarcodeData.Fnc1)
        {
          if (MyMath.IsOdd(digitCount))
            return false;
          digitCount = 0;
        }
        else
          return false;
      }

      return MyMath.IsEven(digitCount);
    }

    #endregion CheckValid and helper methods

    #region Code128 methods

    // mixing B and C sets is not allowed
    private string Code128B(IEnumerable<int> input)
    {
      // The start B value also seeds the checksum, with weight 1.
      const int startB = 104;

      int checksum = startB;

      var sb = new StringBuilder();
      sb.Append((char)EncodeValueIntoFont(startB));

      int weight = 1;
      foreach (int cAscii in input)
      {
        // A control character has no B value, so it is sent as a shift (98) followed by its subset
        // A value, and each of the two symbols takes its own weight. A tab in first position adds
        // 98 times 1 and then 73 times 2.
        if (IsSubsetAExclusive(cAscii))
        {
          sb.Append((char)EncodeValueIntoFont(98));
          checksum += 98 * weight++;

          int val = EncodeCharInA(cAscii);
          sb.Append((char)EncodeValueIntoFont(val));
          checksum += val * weight;
          weight++;
        }
        else
        {
          int val = EncodeCharInB(cAscii);
          sb.Append((char)EncodeValueIntoFont(val));
          checksum += val * weight;
          weight++;
        }
      }

      // The check value is the weighted sum modulo 103. For start B followed by "A" (value 33),
      // that is 104 + 33 = 137, which gives 34.
      checksum %= 103;
      sb.Append((char)EncodeValueIntoFont(checksum));

      // STOP_FONT_CHAR is 'j', the stop value 106, which EncodeValueIntoFont maps to 206.
      sb.Append((char)EncodeValueIntoFont(STOP_FONT_CHAR));

      return sb.ToString();
    }

    // C and B sets are mutually exclusive
    private static string Code128A(IEnumerable<int> input)
    {
      const int startA = 103;

      int checksum = startA;

      var sb = new StringBuilder();
      sb.Append((char)EncodeValueIntoFont(startA));

      int weight = 1;
      foreach (int cAscii in input)
      {
        int val = EncodeCharInA(cAscii);
        sb.Append((char)EncodeValueIntoFont(val));
        checksum += val * weight;
        weight++;
      }

      checksum %= 103;
      sb.Append((char)EncodeValueIntoFont(checksum));

      sb.Append((char)EncodeValueIntoFont(STOP_FONT_CHAR));

      return sb.ToString();
    }

    // mixing B and C sets is not allowed
    private static string Code128C(List<int> input)
    {
      const int startC = 105;
      int checksum = startC;

      var sb = new StringBuilder();
      sb.Append((char)EncodeValueIntoFont(startC));

      int weight = 1;
      int twoDigits = 0;
      // A first digit waits here until its partner arrives. An FNC1 met where a pair would start
      // is emitted at once as value 102.
      bool lookingForFirstChar = true;
      bool hasCharForEncoding = false;
      for (int i = 0; i < input.Count; i++)
      {
        if (lookingForFirstChar)
        {
          if (input[i] == BarcodeData.Fnc1)
          {
            twoDigits = BarcodeData.Fnc1;
            hasCharForEncoding = true;
          }
          else
            twoDigits = MyMath.ToDigit((char)input[i]) * 10;

          lookingForFirstChar = false;
        }
        else
        {
          // The second digit completes the pair, so "12" becomes the value 12, whose font
          // character is 44.
          twoDigits += MyMath.ToDigit((char)input[i]);
          hasCharForEncoding = true;
        }

        if (hasCharForEncoding)
        {
          int val = EncodeTwoCharsInC(twoDigits);
          sb.Append((char)EncodeValueIntoFont(val));
          checksum += val * weight;
          weight++;

          hasCharForEncoding = false;
          lookingForFirstChar = true;
        }
      }
      checksum %= 103;

      sb.Append((char)EncodeValueIntoFont(checksum));

      sb.Append((char)EncodeValueIntoFont(STOP_FONT_CHAR));

      return sb.ToString();
    }

    private static string Code128Auto(List<int> input)
    {
      var pattern = new StringBuilder();
      // The start symbol is chosen by looking ahead over the whole input through
      // DetermineStartSubset.
      Subset subset = DetermineStartSubset(input);
      switch (subset)
      {
        case Subset.A:
          pattern.Append(START_A_FONT_CHAR);
          break;
        case Subset.B:
          pattern.Append(START_B_FONT_CHAR);
          break;
        case Subset.C:
          pattern.Append(START_C_FONT_CHAR);
          break;
      }

      // count is the index of the first unconsumed code point, and contents is the tail from
      // there. Each pass either consumes input or only writes a switch character and changes
      // subset.
      int count = 0;
      while (count < input.Count)
      {
        List<int> contents = input.GetRange(count, input.Count - count);
        if (subset == Subset.C)
        {
          // Here each FNC1 counts once, which matches how it is emitted below as a single symbol.
          int consecutiveDigitCount = CountConsecutiveDigitsOrFnc1AsOneDigit(contents);
          int processed = 0;
          for (int i = 0; i < consecutiveDigitCount; i++)
          {
            if (contents[i] == BarcodeData.Fnc1)
            {
              pattern.Append(EncodeTwoCharsInC(BarcodeData.Fnc1));
              processed++;
            }
            else if (i + 1 < consecutiveDigitCount)
            {
              // Two ASCII digits are packed into one value, so '4' and '7' give 47.
              int twoDigits = (contents[i] - 48) * 10 + (contents[i + 1] - 48);
              pattern.Append(EncodeTwoCharsInC(twoDigits));
              i++;
              processed += 2;
            }
          }
          count += processed;
          // A trailing odd digit is left unprocessed. For "123A", the pair "12" is emitted, then
          // the lone '3' picks the next subset and a switch character is written. That subset is
          // B, because one digit is not enough for C.
          if (processed != consecutiveDigitCount && count < input.Count)
          {
            int val = contents[processed];
            var nextInput = new List<int>();
            nextInput.Add(val);
            subset = DetermineStartSubset(nextInput);
            pattern.Append(GetSubsetSwitchChar(subset));
          }
          else if (count < input.Count && consecutiveDigitCount == 0)
          {
            // Reached when the digit run was consumed on an earlier pass, as for "12A" on its
            // second pass, so the rest of the input picks the new subset.
            subset = DetermineStartSubset(input.GetRange(count, input.Count - count));
            pattern.Append(GetSubsetSwitchChar(subset));
          }
        }
        else if (subset == Subset.A)
        {
          // Four or more digits, with an FNC1 counting as two, make a switch to C worthwhile.
          if (CountConsecutiveDigitsOrFnc1(contents) >= 4)
          {
            subset = Subset.C;
            pattern.Append(GetSubsetSwitchChar(subset));
          }
          else if (CountSubsetBExclusiveChars(contents) == 1)
          {
            // A single leading subset B character is sent after the shift value 98 ('b') instead
            // of a full switch, so the encoder stays in A afterwards.
            pattern.Append('b');
            pattern.Append(EncodeCharInB(contents[0]));
            count++;
          }
          else if (CountSubsetBExclusiveChars(contents) > 1)
          {
            subset = Subset.B;
            pattern.Append(GetSubsetSwitchChar(subset));
          }
          else
          {
            pattern.Append(EncodeCharInA(contents[0]));
            count++;
          }
        }
        else if (subset == Subset.B)
        {
          int consecutiveDigitCount = CountConsecutiveDigitsOrFnc1(contents);
          if (consecutiveDigitCount >= 4)
          {
            subset = Subset.C;
            pattern.Append(GetSubsetSwitchChar(subset));
          }
          else if (CountSubsetAExclusiveChars(contents) == 1)
          {
            pattern.Append('b');
            // In B the shift works the other way: a single leading control character is written as
            // its A value after 'b'.
            pattern.Append(EncodeCharInA(contents[0]));
            count++;
          }
          else if (CountSubsetAExclusiveChars(contents) > 1)
          {
            subset = Subset.A;
            pattern.Append(GetSubsetSwitchChar(subset));
          }
          else
          {
            pattern.Append(EncodeCharInB(contents[0]));
            count++;
          }
        }
      }

      // The pattern holds raw symbol values, so the start is weighted by 1 and each later symbol
      // by its position. Start C (105) followed by the pair 12 gives 117, and 117 modulo 103 is
      // 14.
      int checksum = 0;
      for (int j = 0; j < pattern.Length; j++)
      {
        int weight = (j != 0) ? j : 1;
        checksum += pattern[j] * weight;
      }
      checksum %= 103;
      pattern.Append((char)checksum);
      pattern.Append(STOP_FONT_CHAR);

      string result = "";
      // Only at this point is each value, including start, checksum and stop, mapped to its font
      // character.
      foreach (char patternChar in pattern.ToString())
        result += ((char)EncodeValueIntoFont(patternChar)).ToString();

      return result;
    }

    /// <summary>
    /// An FNC1 adds two only when an even count precedes it in the run, so it never splits a digit
    /// pair. "12&lt;FNC1&gt;34" counts 6, while "1&lt;FNC1&gt;" stops at 1.
    /// </summary>
    private static int CountConsecutiveDigitsOrFnc1(List<int> input)
    {
      int count = 0;
      foreach (int num in input)
      {
        if (num >= 48 && num <= 57)
          count++;
        else if (num == BarcodeData.Fnc1)
        {
          if (MyMath.IsEven(count))
            count += 2;
          else
            return count;
        }
        else
          return count;
      }
      return count;
    }

    // like above, but counts each FNC1 as a single digit
    private static int CountConsecutiveDigitsOrFnc1AsOneDigit(List<int> input)
    {
      int count = 0;
      int digitsSinceFnc1 = 0;
      foreach (int num in input)
      {
        if (num >= 48 && num <= 57)
        {
          count++;
          digitsSinceFnc1++;
        }
        else if (num == BarcodeData.Fnc1)
        {
          if (MyMath.IsEven(digitsSinceFnc1))
          {
            count++;
            digitsSinceFnc1 = 0;
          }
          else
            return count;
        }
        else
          return count;
      }
      return count;
    }

    /// <summary>
    /// Input starts in C when it begins with exactly two digits or at least four. Otherwise it
    /// starts in A if a control character appears before any character from 96 to 127, and in B in
    /// every other case. So "12" starts in C, a tab followed by "ab" starts in A, and "ab" followed
    /// by a tab starts in B.
    /// </summary>
    private static Subset DetermineStartSubset(List<int> input)
    {
      int digitsAndFnc1 = CountConsecutiveDigitsOrFnc1(input);

      switch (digitsAndFnc1)
      {
        case 2:
          return Subset.C;

        default:
          if (digitsAndFnc1 >= 4)
            return Subset.C;

          bool subsetBAppears = false;
          foreach (int charsAscii in input)
          {
            if (IsSubsetBExclusive(charsAscii))
              subsetBAppears = true;

            if (!subsetBAppears && IsSubsetAExclusive(charsAscii))
              return Subset.A;
          }

          return Subset.B;
      }
    }

    /// <summary>
    /// The values 101, 100 and 99 are the Code 128 code A, code B and code C switch symbols.
    /// </summary>
    private static char GetSubsetSwitchChar(Subset subset)
    {
      switch (subset)
      {
        case Subset.A:
          return 'e';
        case Subset.B:
          return 'd';
        case Subset.C:
          return 'c';
        default:
          throw new ArgumentException("subset");
      }
    }

    #endregion Code128 methods

    #region EncodeChar methods: EncodeCharInA, EncodeCharInB, EncodeTwoCharsInC

    /// <summary>
    /// Characters 32 to 95 move down by 32 and controls 0 to 31 move up by 64, so a space is 0 and
    /// a tab is 73. FNC1 to FNC4 map to 102, 97, 96 and 101.
    /// </summary>
    private static char EncodeCharInA(int charAsAscii)
    {
      if (charAsAscii >= 32 && charAsAscii <= 95)
        return (char)(charAsAscii - 32);

      if (charAsAscii >= 0 && charAsAscii <= 31) 
        return (char)(charAsAscii + 64);

      if (charAsAscii == BarcodeData.Fnc1) return 'f';
      if (charAsAscii == BarcodeData.Fnc2) return 'a';
      if (charAsAscii == BarcodeData.Fnc3) return '`';
      if (charAsAscii == BarcodeData.Fnc4) return 'e';
      
      throw new ArgumentException("trying to encode a char that should have been covered already");
    }

    /// <summary>
    /// Characters 32 to 127 move down by 32, so 'a' is 65. FNC4 is 100 in this set rather than 101.
    /// </summary>
    private static char EncodeCharInB(int charAsAscii)
    {
      if (charAsAscii >= 32 && charAsAscii <= 127)
        return (char)(charAsAscii - 32);

      if (charAsAscii == BarcodeData.Fnc1) return 'f';
      if (charAsAscii == BarcodeData.Fnc2) return 'a';
      if (charAsAscii == BarcodeData.Fnc3) return '`';
      if (charAsAscii == BarcodeData.Fnc4) return 'd';

      throw new ArgumentException("trying to encode a char that should have been covered already");
    }

    /// <summary>
    /// A two-digit number is its own value, and FNC1 is 102.
    /// </summary>
    private static char EncodeTwoCharsInC(int twoDigits)
    {
      if (twoDigits >= 0 && twoDigits <= 99) return (char)twoDigits;
      if (twoDigits == BarcodeData.Fnc1) return 'f';

      throw new ArgumentException("should pass FNC1 or a two digit number");
    }

    #endregion EncodeChar methods: EncodeCharInA, EncodeCharInB, EncodeTwoCharsInC

    #region smaller helper methods

    /// <summary>
    /// Only the leading run is counted, so a result of 1 means the first character is A-only and
    /// the next one is not.
    /// </summary>
    private static int CountSubsetAExclusiveChars(IEnumerable<int> input)
    {
      int count = 0;
      foreach (int charsAscii in input)
      {
        if (IsSubsetAExclusive(charsAscii))
          count++;
        else
          break;
      }
      return count;
    }

    private static int CountSubsetBExclusiveChars(IEnumerable<int> input)
    {
      int count = 0;
      foreach (int charsAscii in input)
      {
        if (IsSubsetBExclusive(charsAscii))
          count++;
        else
          break;
      }
      return count;
    }

    private static int CountConsecutiveDigits(IEnumerable<int> input)
    {
      int count = 0;
      foreach (int charsAscii in input)
      {
        if (charsAscii >= 48 && charsAscii <= 57)
          count++;
        else
          break;
      }
      return count;
    }

    /// <summary>
    /// Control characters exist only in subset A; Code128Auto uses this to decide shifts and
    /// switches.
    /// </summary>
    private static bool IsSubsetAExclusive(int charAsAscii)
    {
      return charAsAscii >= 0 && charAsAscii <= 31;
    }

    /// <summary>
    /// Characters 96 to 127 exist only in subset B.
    /// </summary>
    private static bool IsSubsetBExclusive(int charAsAscii)
    {
      return charAsAscii >= 96 && charAsAscii <= 127;
    }

    #endregion smaller helper methods
  }
}
