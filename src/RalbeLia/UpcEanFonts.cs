/*
 * Forwards each UPC-A, UPC-E, EAN-13 and EAN-8 call to the matching static UpcEanF method, always
 * passing true, and sends Mod10 to MyMath.Mod10.
 */
using System;
using System.Text;

namespace RalbeLia
{
	public class UpcEanFonts : IUpcEanFonts
	{
		public String UPCA(String strBarcode)
		{
			return UpcEanF.BCW_UPCA(strBarcode, true);
		}

		public String UPCE(String strBarcode)
		{
			return UpcEanF.BCW_UPCE(strBarcode, true);
		}

		public String EAN13(String strBarcode)
		{
			return UpcEanF.BCW_EAN13(strBarcode, true);
		}

		public String EAN8(String strBarcode)
		{
			return UpcEanF.BCW_EAN8(strBarcode, true);
		}

		public String Mod10(String strBarcode)
		{
			return MyMath.Mod10(strBarcode);
		}

    }
}
