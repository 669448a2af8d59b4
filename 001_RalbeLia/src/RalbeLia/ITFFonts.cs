using System;
using System.Text;

namespace RalbeLia
{
	public class ITFFonts
	{
		public String ITF(String strBarcode)
		{
            TwoOfFiveCore core = new TwoOfFiveCore();
            return core.GenerateString(strBarcode);
		}

		/// <summary>
		/// Adds the mod-10 result to the data before encoding, so the check digit is part of the
		/// interleaved pairs.
		/// </summary>
		public String ITFCheck(String strBarcode)
		{
            TwoOfFiveCore core = new TwoOfFiveCore();
		    strBarcode += ModuloTen.Convert(strBarcode);
            return core.GenerateString(strBarcode);
		}

		public String Mod10(String strBarcode)
		{
			return ModuloTen.Convert(strBarcode);
		}
	}
}
