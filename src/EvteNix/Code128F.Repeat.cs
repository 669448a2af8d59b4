/*
 * Turns a string into Code 128 symbol characters for a barcode font. Encode wraps the input in
 * BarcodeData and stores it and the requested subset in instance fields; CheckValid and then
 * BuildPattern read those fields, so both depend on Encode having set them. Empty or invalid input
 * yields "". Each builder emits a start value, the data values, a checksum and the stop value,
 * mapping every value to a font character through EncodeValueIntoFont. The checksum is the start
 * value plus each following value times its position, taken modulo 103. Auto mode picks its start
 * subset from the input and switches or shifts between A, B and C as digit runs or
 * subset-exclusive characters appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace EvteNix
{
	internal class Code128F
	{
		private BarcodeData theBarcode;
		/// <summary>
		/// The start and stop constants are used as numbers: 'g', 'h', 'i' and 'j' are char codes
		/// 103 to 106. EncodeValueIntoFont turns these symbol values into 0xCB to 0xCE.
		/// </summary>
		private const char C128_START_SYM_A = 'g';
		private const char C128_START_SYM_B = 'h';
		private const char C128_START_SYM_C = 'i';
		private const char C128_STOP_SYM = 'j';

		private enum Subset
		{
			A,
			B,
			C
		}

		private Code128Subset theSubset;
		public string Encode(string input, Code128Subset subset)
		{
			theBarcode = new BarcodeData(input);
			theSubset = subset;

			if (CheckValid())
			{
				return BuildPattern();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Maps a symbol value onto a font character: 1 to 94 shift up by 32 (33 becomes 65), and
		/// 95 to 99 shift by 132 (95 becomes 227). Values 0 and 100 to 106 take fixed codes, and
		/// anything else returns -1.
		/// </summary>
		private static int EncodeValueIntoFont(int value)
		{
			//Default is unspecified
			if (value == 0)
			{
				return 0xE8;
			}
			//Encode values of 1 - 94
			if (value > 0 && value <= 94)
			{
				return value + 32;
			}
			//Encode values of 95 - 99
			if (value >= 95 && value <= 99)
			{
				return value + 132;
			}
			//Encode special functions
			switch (value)
			{
				case 100:
					return 0xC8;
				case 101:
					return 0xC9;
				case 102:
					return 0xCA;
				case 103:
					return 0xCB;
				case 104:
					return 0xCC;
				case 105:
					return 0xCD;
				case 106:
					return 0xCE;
				default:
					return -1;
			}
		}

		private bool CheckValid()
		{
			if (theBarcode.TheInts.Count == 0)
			{
				return false;
			}
			switch (theSubset)
			{
				case Code128Subset.Auto:
					return IsValidAuto(theBarcode.TheInts);
				case Code128Subset.A:
					return IsValidA(theBarcode.TheInts);
				case Code128Subset.B:
					return IsValidB(theBarcode.TheInts);
				case Code128Subset.C:
					return IsValidC(theBarcode.TheInts);
				default:
					throw new InvalidEnumArgumentException("Specified Subset was an invalid value");
			}
		}

		private string BuildPattern()
		{
			switch (theSubset)
			{
				case Code128Subset.Auto:
					return Code128Auto(theBarcode.TheInts);
				case Code128Subset.A:
					return Code128A(theBarcode.TheInts);
				case Code128Subset.B:
					return Code128B(theBarcode.TheInts);
				case Code128Subset.C:
					return Code128C(theBarcode.TheInts);
				default:
					throw new InvalidEnumArgumentException("Specified Subset was an invalid value");
			}
		}

		/// <summary>
		/// Accepts ASCII 0 to 127 and the four FNC markers, the union of subsets A and B that Auto
		/// can move between.
		/// </summary>
		private static bool IsValidAuto(IEnumerable<int> input)
		{
			foreach (int currAscii in input)
			{
				if (currAscii >= 0 && currAscii <= 127)
				{
					continue; //Char is either in A or B subset 
				}
				else if (currAscii == BarcodeData.Fnc1Char ||
									currAscii == BarcodeData.Fnc2Char ||
									currAscii == BarcodeData.Fnc3Char ||
									currAscii == BarcodeData.Fnc4Char)
				{
					continue; //Char is either in A or B subset 
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Subset A covers only 0 to 95, control characters plus space through underscore, so
		/// lowercase letters fail.
		/// </summary>
		private static bool IsValidA(IEnumerable<int> input)
		{
			foreach (int currAscii in input)
			{
				if (currAscii >= 0 && currAscii <= 95)
				{
					continue; //Char is in A subset 
				}
				else if (currAscii == BarcodeData.Fnc1Char ||
									currAscii == BarcodeData.Fnc2Char ||
									currAscii == BarcodeData.Fnc3Char ||
									currAscii == BarcodeData.Fnc4Char)
				{
					continue; //Char is in A subset 
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		private static bool IsValidB(IEnumerable<int> input)
		{
			foreach (int currAscii in input)
			{
				if (currAscii >= 0 && currAscii <= 127)
				{
					continue; //Char is either in A or B subset 
				}
				else if (currAscii == BarcodeData.Fnc1Char ||
									currAscii == BarcodeData.Fnc2Char ||
									currAscii == BarcodeData.Fnc3Char ||
									currAscii == BarcodeData.Fnc4Char)
				{
					continue; //Char is either in A or B subset 
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Digits must come in even-length runs, and FNC1 may only sit between such runs. "12",
		/// FNC1, "3456" passes, while "123" or any letter fails; the final run is checked by the
		/// return.
		/// </summary>
		private static bool IsValidC(IEnumerable<int> input)
		{
			int consecCount = 0;
			foreach (int currAscii in input)
			{
				if (currAscii >= '0' && currAscii <= '9')
				{
					consecCount++;
				}
				else if (currAscii == BarcodeData.Fnc1Char)
				{
					if (MyMath.IsOdd(consecCount))
					{
						return false;
					}
					consecCount = 0;
				}
				else
				{
					return false;
				}
			}
			return MyMath.IsEven(consecCount);
		}
		private string Code128B(IEnumerable<int> input)
		{
			// The checksum starts at the start value 104 with weight 1, and each emitted value
			// then takes the next weight 1, 2, 3 and so on. For input "A": 104 + 33 × 1 = 137, and
			// 137 mod 103 = 34.
			int checksum = C128_START_SYM_B;
			StringBuilder pattern = new StringBuilder();
			pattern.Append((char)EncodeValueIntoFont(C128_START_SYM_B));
			int weight = 1;
			foreach (int currVal in input)
			{
				// Control characters 0 to 31 are not in B. They are written as the shift value
				// 0x62 followed by their subset A value, each taking its own weight.
				if (IsSubsetAExclusive(currVal))
				{
					pattern.Append((char)EncodeValueIntoFont(0x62));
					checksum += 0x62 * (weight);
					weight++;
					int encodedCharInA = EncodeCharInA(currVal);
					pattern.Append((char)EncodeValueIntoFont(encodedCharInA));
					checksum += encodedCharInA * (weight);
					weight++;
				}
				else
				{
					int encodedVal = EncodeCharInB(currVal);

					pattern.Append((char)EncodeValueIntoFont(encodedVal));
					checksum += encodedVal * (weight);
					weight++;
				}
			}
			checksum %= 103;
			pattern.Append((char)EncodeValueIntoFont(checksum));
			pattern.Append((char)EncodeValueIntoFont(C128_STOP_SYM));
			return pattern.ToString();
		}
		/// <summary>
		/// Same as Code128B but every character, FNC markers included, goes through EncodeCharInA.
		/// IsValidA has already limited the input to values that method accepts.
		/// </summary>
		private static string Code128A(IEnumerable<int> input)
		{
			int checksum = C128_START_SYM_A;
			StringBuilder pattern = new StringBuilder();
			pattern.Append((char)EncodeValueIntoFont(C128_START_SYM_A));
			int weight = 1;
			foreach (int currVal in input)
			{
				int encodedVal = EncodeCharInA(currVal);
				pattern.Append((char)EncodeValueIntoFont(encodedVal));
				checksum += encodedVal * (weight);
				weight++;
			}
			checksum %= 103;
			pattern.Append((char)EncodeValueIntoFont(checksum));
			pattern.Append((char)EncodeValueIntoFont(C128_STOP_SYM));
			return pattern.ToString();
		}
		/// <summary>
		/// Packs digit pairs into one value each: the first digit times ten plus the second. An
		/// FNC1 at a pair start becomes a value of its own. For "1234": 105 + 12 × 1 + 34 × 2 =
		/// 185, and 185 mod 103 = 82. It relies on IsValidC so that every FNC1 falls where a pair
		/// starts.
		/// </summary>
		private static string Code128C(List<int> input)
		{
			int checksum = C128_START_SYM_C;
			StringBuilder pattern = new StringBuilder();
			pattern.Append((char)EncodeValueIntoFont(C128_START_SYM_C));
			int weight = 1;
			int twoDigits = 0;
			bool isFirst = true;
			bool isValid = false;
			for (int i = 0; i < input.Count; i++)
			{
				if (isFirst)
				{
					if (input[i] == BarcodeData.Fnc1Char)
					{
						twoDigits = BarcodeData.Fnc1Char;
						isValid = true;
					}
					else
					{
						twoDigits = MyMath.ToDigit((char)input[i]) * 10;
					}
					isFirst = false;
				}
				else
				{
					twoDigits += MyMath.ToDigit((char)input[i]);
					isValid = true;
				}

				if (isValid)
				{
					int encodedVal = EncodeTwoCharsInC(twoDigits);
					pattern.Append((char)EncodeValueIntoFont(encodedVal));
					checksum += encodedVal*(weight);
					weight++;
					isValid = false;
					isFirst = true;
				}
			}
			checksum %= 103;
			pattern.Append((char)EncodeValueIntoFont(checksum));
			pattern.Append((char)EncodeValueIntoFont(C128_STOP_SYM));
			return pattern.ToString();
		}

		private static string Code128Auto(List<int> input)
		{
			// Builds a string of raw symbol values first, then the checksum and stop. Every
			// character goes through EncodeValueIntoFont only at the end.
			StringBuilder pattern = new StringBuilder();
			var currSubset = DetermineStartSubset(input);
			switch (currSubset)
			{
				case Subset.A:
					pattern.Append(C128_START_SYM_A);
					break;
				case Subset.B:
					pattern.Append(C128_START_SYM_B);
					break;
				case Subset.C:
					pattern.Append(C128_START_SYM_C);
					break;
			}
			int processedChars = 0;

			while (processedChars < input.Count)
			{
				// Each pass works on the unprocessed tail. It either emits values and advances
				// processedChars or only appends a switch code.
				var inputRemainingChars = input.GetRange(processedChars, input.Count - processedChars);

				if (currSubset == Subset.C)
				{
					// FNC1 counts as one item here, so digitsCount is the number of input items
					// this pass can consume; "12", FNC1, "34" gives 5.
					var digitsCount = CountConsecutiveDigitsOrFnc1AsOneDigit(inputRemainingChars);

					int digitsCounter = 0;
					for (int i = 0; i < digitsCount; i++)
					{
						var digit = inputRemainingChars[i];
						if (digit == BarcodeData.Fnc1Char)
						{
							pattern.Append(EncodeTwoCharsInC(BarcodeData.Fnc1Char));
							digitsCounter += 1;
						}
						else
						{
							if (i + 1 < digitsCount) // check if we can access next element
							{
								int encodedVal = ((inputRemainingChars[i] - 48)*10) + (inputRemainingChars[i + 1] - 48);
								pattern.Append(EncodeTwoCharsInC(encodedVal));
								i += 1; // loop will add 1 so performs effectively +2
								digitsCounter += 2;
							}

						}
					}

					processedChars += digitsCounter;

					// An unpaired last digit is left over and coded in another subset. For "12345"
					// the pairs 12 and 34 are emitted, and DetermineStartSubset of the single '5'
					// returns B. So 'd' (100) switches to B and the next pass writes '5'.
					if (digitsCounter != digitsCount && processedChars < input.Count)
					{
						// non digit character follows
						var digit = inputRemainingChars[digitsCounter];
						// we choose code set for this character
						currSubset = DetermineStartSubset(new List<int> { digit });
						pattern.Append(GetSubsetSwitchChar(currSubset));
					}
					else if (processedChars < input.Count && digitsCount == 0)
					{
						// pick another subset
						currSubset = DetermineStartSubset(input.GetRange(processedChars, input.Count - processedChars));
						pattern.Append(GetSubsetSwitchChar(currSubset));

					}
				}
				else if (currSubset == Subset.A)
				{
					// Four or more leading digits, with FNC1 counted as two, latch to C.
					if (CountConsecutiveDigitsOrFnc1(inputRemainingChars) >= 4)
					{
						currSubset = Subset.C;
						pattern.Append(GetSubsetSwitchChar(currSubset));
					}
					else if (CountSubsetBExclusiveChars(inputRemainingChars) == 1)
					{
						pattern.Append('b');
						pattern.Append(EncodeCharInB(inputRemainingChars[0]));
						processedChars += 1;
					}
					else if (CountSubsetBExclusiveChars(inputRemainingChars) > 1)
					{
						currSubset = Subset.B;
						pattern.Append(GetSubsetSwitchChar(currSubset));
					}
					else
					{
						pattern.Append(EncodeCharInA(inputRemainingChars[0]));
						processedChars += 1;
					}

				}
				else if (currSubset == Subset.B)
				{
					if (CountConsecutiveDigitsOrFnc1(inputRemainingChars) >= 4)
					{
						currSubset = Subset.C;
						pattern.Append(GetSubsetSwitchChar(currSubset));
					}
					else if (CountSubsetAExclusiveChars(inputRemainingChars) == 1)
					{
						pattern.Append('b');
						pattern.Append(EncodeCharInA(inputRemainingChars[0]));
						processedChars += 1;
					}
					else if (CountSubsetAExclusiveChars(inputRemainingChars) > 1)
					{
						currSubset = Subset.A;
						pattern.Append(GetSubsetSwitchChar(currSubset));
					}
					else
					{
						pattern.Append(EncodeCharInB(inputRemainingChars[0]));
						processedChars += 1;
					}
				}
			}

			int checksum = 0;
			// The start value at index 0 and the first data value at index 1 both weigh 1, then
			// index i weighs i. For "A": 'h' (104) + 33 × 1 = 137, and 137 mod 103 = 34.
			for (int i = 0; i < pattern.Length; i++)
			{
				checksum += pattern[i] * (i == 0 ? 1 : i);
			}
			checksum %= 103;
			// The checksum is stored as a raw value like the others, so the font mapping below
			// covers it too.
			pattern.Append((char)checksum);
			pattern.Append(C128_STOP_SYM);
			string output = pattern.ToString();

			string result = "";
			foreach (char value in output)
			{
				result += ((char)EncodeValueIntoFont(value));
			}
			return result;
		}

		/// <summary>
		/// Length of the leading digit run. An FNC1 counts as two when it follows an even count and
		/// stops the count when it follows an odd one. "12", FNC1, "34" gives 6; "1", FNC1 gives 1.
		/// </summary>
		private static int CountConsecutiveDigitsOrFnc1(List<int> input)
		{
			int counter = 0;
			foreach (int currValue in input)
			{
				if (currValue >= '0' && currValue <= '9')
				{
					counter++;
				}
				else if (currValue == BarcodeData.Fnc1Char)
				{
					if (MyMath.IsEven(counter))
					{
						//Value is allowed within digit string
						counter += 2;
						continue;
					}
					return counter;
				}
				else
				{
					return counter; //Current value breaks consecutiveness
				}
			}
			return counter;
		}

		/// <summary>
		/// Like CountConsecutiveDigitsOrFnc1 but an FNC1 counts one and resets the
		/// digits-since-FNC1 tally. Digits use continue and so skip the reset at the bottom of the
		/// loop.
		/// </summary>
		private static int CountConsecutiveDigitsOrFnc1AsOneDigit(List<int> input)
		{
			int counter = 0;
			int digitsSinceFnc1 = 0;
			foreach (int currValue in input)
			{
				switch (currValue)
				{
					case var value when value >= '0' && value <= '9':
						{
							counter++;
							digitsSinceFnc1++;
							continue;
						}

					case BarcodeData.Fnc1Char:
						{
							if (MyMath.IsEven(digitsSinceFnc1))
							{
								counter++;
							}
							else
							{
								return counter;
							}
							break;
						}
					default:
						{
							return counter; //Current value breaks consecutiveness
						}
				}
				digitsSinceFnc1 = 0;
			}
			return counter;
		}

		/// <summary>
		/// Two leading digits, or four and more, choose C, so one or three do not. Otherwise the
		/// first A-only character seen before any B-only one chooses A. Everything else, empty
		/// input included, gives B: "\nab" gives A, "ab\n" gives B.
		/// </summary>
		private static Subset DetermineStartSubset(List<int> input)
		{
			int theCount = CountConsecutiveDigitsOrFnc1(input);
			if (theCount == 2)
			{
				return Subset.C;
			}
			else if (theCount >= 4)
			{
				return Subset.C;
			}
			bool seenBExclusive = false;
			foreach (int currCh in input)
			{
				if (IsSubsetBExclusive(currCh))
				{
					seenBExclusive = true;
				}
				if (seenBExclusive)
				{
					continue; //Keep looking 
				}
				if (IsSubsetAExclusive(currCh))
				{
					return Subset.A;
				}
				else
				{
					continue; //Keep looking 
				}
			}
			return Subset.B;
		}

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
					throw new ArgumentException("Not a valid subset");
			}
		}
		/// <summary>
		/// Space to underscore map to 0 to 63 ('A', 65, becomes 33), and control codes 0 to 31 map
		/// to 64 to 95. The FNC markers take fixed values 102, 97, 96 and 101. Any other value
		/// throws.
		/// </summary>
		private static char EncodeCharInA(int charAsAscii)
		{
			//Space(0x20 hex) - _(0x5F hex) maps at ASCII 0 - 63
			if (charAsAscii >= 0x20 && charAsAscii <= 0x5F)
			{
				return (char)(charAsAscii - 32);
			}
			//NUL(0 dec) - US(0x1F hex) maps at ASCII 64 - 95
			if (charAsAscii >= 0 && charAsAscii <= 0x1F)
			{
				return (char)(charAsAscii + 64);
			}
			if (charAsAscii == BarcodeData.Fnc1Char)
			{
				return 'f';
			}
			if (charAsAscii == BarcodeData.Fnc2Char)
			{
				return 'a';
			}
			if (charAsAscii == BarcodeData.Fnc3Char)
			{
				return '`';
			}
			if (charAsAscii == BarcodeData.Fnc4Char)
			{
				return 'e';
			}
			throw new ArgumentException("Char was outside of valid range");
		}
		/// <summary>
		/// Space to DEL map to 0 to 95. Control codes throw here, so Code128B shifts them into A
		/// first. FNC4 maps to 100 here, not 101 as in A.
		/// </summary>
		private static char EncodeCharInB(int charAsAscii)
		{
			//Space(0x20 hex) - DEL(0x7F hex) maps at ASCII 0 - 95
			if (charAsAscii >= 0x20 && charAsAscii <= 0x7F)
			{
				return (char)(charAsAscii - 32);
			}
			if (charAsAscii == BarcodeData.Fnc1Char)
			{
				return 'f';
			}
			if (charAsAscii == BarcodeData.Fnc2Char)
			{
				return 'a';
			}
			if (charAsAscii == BarcodeData.Fnc3Char)
			{
				return '`';
			}
			if (charAsAscii == BarcodeData.Fnc4Char)
			{
				return 'd';
			}
			throw new ArgumentException("Char was outside of valid range");
		}

		private static char EncodeTwoCharsInC(int twoDigits)
		{
			//All digits are in ASCII subset C
			if (twoDigits >= 0 && twoDigits <= 99)
			{
				return (char)twoDigits;
			}
			if (twoDigits == BarcodeData.Fnc1Char)
			{
				return 'f';
			}
			throw new ArgumentException("int was outside of valid range");
		}
		/// <summary>
		/// Counts only the leading run: the first non-exclusive character ends it, so "\n\nA\n"
		/// gives 2.
		/// </summary>
		private static int CountSubsetAExclusiveChars(IEnumerable<int> input)
		{
			int count = 0;
			foreach (int currValue in input)
			{
				if (IsSubsetAExclusive(currValue))
				{
					count++;
					continue; //Keep looking 
				}
				else
				{
					return count; //Non-exclusive char found 
				}
			}
			return count;
		}
		private static int CountSubsetBExclusiveChars(IEnumerable<int> input)
		{
			int count = 0;
			foreach (int currValue in input)
			{
				if (IsSubsetBExclusive(currValue))
				{
					count++;
					continue; //Keep looking 
				}
				else
				{
					return count; //Non-exclusive char found 
				}
			}
			return count;
		}
		private static int CountConsecutiveDigits(IEnumerable<int> input)
		{
			int count = 0;
			foreach (int currValue in input)
			{
				if (currValue >= '0' && currValue <= '9')
				{
					count++;
				}
				else
				{
					return count; //Non-digit char found 
				}
			}
			return count;
		}
		/// <summary>
		/// Values 0 to 31 exist only in subset A; values 96 to 127 exist only in subset B.
		/// </summary>
		private static bool IsSubsetAExclusive(int charAsAscii)
		{
			return (charAsAscii >= 0 && charAsAscii <= 31);
		}
		private static bool IsSubsetBExclusive(int charAsAscii)
		{
			return (charAsAscii >= 96 && charAsAscii <= 127);
		}
	}
}
