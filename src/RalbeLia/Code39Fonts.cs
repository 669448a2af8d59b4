/*
 * Exposes Code 39 encoding by forwarding each string unchanged to static methods of
 * EvteNix.Code39F.
 */
using System;

namespace RalbeLia
{
	public class Code39Fonts : ICode39Fonts
	{
		public String Code39(String strBarcode)
		{
			return EvteNix.Code39F.Code39(strBarcode);
		}

		public String Code39Check(String strBarcode)
		{
			return EvteNix.Code39F.Code39Check(strBarcode);
		}
	}
}
