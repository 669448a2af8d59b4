/*
 * Checks text against a looked-up character set and frames it for a barcode font, optionally
 * appending a check character worked out modulo 43. Both methods strip a matching outer delimiter
 * pair when present and return an empty string if any character is outside the set. They then swap
 * one looked-up substring for another and wrap the result in either the original delimiter or
 * separate start and end strings.
 */
using System;

/// <summary>
///     0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%
/// </summary>
internal static class Code39Encoder
{
	private const string ValidCharacters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

	/// <summary>
	///     Encodes text string into Code39 font code with checksum
	/// </summary>
	/// <param name="s">String to encode</param>
	public static string EncodeWithChecksum(string s)
	{
		if(string.IsNullOrEmpty(s))
			return "";

		bool surrounded = false;
		// Length > 2 keeps at least one character between the stripped first and last characters.
		if(s.StartsWith(ResourceStrings.LookupString(19052)) && s.EndsWith(ResourceStrings.LookupString(19052)) && s.Length > 2)
		{
			s = s.Substring(1, s.Length - 2);
			surrounded = true;
		}

		// Sums each character's position in the lookup string. For example, positions 1, 2 and 40
		// sum to 43, and 43 % 43 = 0 appends the character at position 0.
		long checksum = 0;
		for(int i = 0; i < s.Length; i++)
		{
			int index = ResourceStrings.LookupString(19058).IndexOf(s.Substring(i, 1), StringComparison.InvariantCulture);
			if(index == -1)
				return "";

			checksum += index;
		}

		var code = s + ResourceStrings.LookupString(19058).Substring((int)(checksum % 43), 1);

		if(surrounded)
			return ResourceStrings.LookupString(19052) + code.Replace(ResourceStrings.LookupString(19102), ResourceStrings.LookupString(19100)) + ResourceStrings.LookupString(19052);

		return ResourceStrings.LookupString(19106) + code.Replace(ResourceStrings.LookupString(19102), ResourceStrings.LookupString(19100)) + ResourceStrings.LookupString(19104);
	}


	/// <summary>
	///     Encodes text string into Code39 font code without checksum
	/// </summary>
	/// <param name="s">String to encode</param>
	public static string ValidateAndFrame(string s)
	{
		if(string.IsNullOrEmpty(s))
			return "";

		bool surrounded = false;
		if(s.StartsWith(ResourceStrings.LookupString(19052)) && s.EndsWith(ResourceStrings.LookupString(19052)) && s.Length > 2)
		{
			s = s.Substring(1, s.Length - 2);
			surrounded = true;
		}

		for(int i = 0; i < s.Length; i++)
		{
			// Only membership is checked here; no positions are summed and no check character is
			// appended.
			if(!ResourceStrings.LookupString(19058).Contains(s.Substring(i, 1)))
				return "";
		}

		if(surrounded)
			return ResourceStrings.LookupString(19052) + s.Replace(ResourceStrings.LookupString(19102), ResourceStrings.LookupString(19100)) + ResourceStrings.LookupString(19052);

		return ResourceStrings.LookupString(19106) + s.Replace(ResourceStrings.LookupString(19102), ResourceStrings.LookupString(19100)) + ResourceStrings.LookupString(19104);
	}
}
