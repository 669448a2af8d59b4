/*
 * Wraps ITFF encoding. ITFCheck appends the MyMath.Mod10 result to the input before encoding, so
 * the check digit is encoded with the data.
 */
using System;
using System.Text;

namespace RalbeLia
{
	public class ITFFonts : IitfFonts
	{
		public String ITF(String strBarcode)
		{
            ITFF core = new ITFF();
            return core.Encode(strBarcode);
		}

		public String ITFCheck(String strBarcode)
		{
            ITFF core = new ITFF();
		    strBarcode += MyMath.Mod10(strBarcode);
            return core.Encode(strBarcode);
		}

		public String Mod10(String strBarcode)
		{
			return MyMath.Mod10(strBarcode);
		}
	}
}
