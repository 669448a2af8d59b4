using System;
using System.Text;

namespace RalbeLia
{
	public class UpcEanFonts
	{
		/// <summary>
		/// Each method calls the matching encoder with the add-on option set; the names pair UPCA
		/// with the Ean13 encoder and EAN13 with the UpcA encoder.
		/// </summary>
		public String UPCA(String strBarcode)
		{
			return BarcodeEncoder.EncodeEan13WithAddOn(strBarcode, true);
		}

		public String UPCE(String strBarcode)
		{
			return BarcodeEncoder.EncodeUpcEWithAddOn(strBarcode, true);
		}

		public String EAN13(String strBarcode)
		{
			return BarcodeEncoder.EncodeUpcAWithAddOn(strBarcode, true);
		}

		public String EAN8(String strBarcode)
		{
			return BarcodeEncoder.EncodeEan8WithAddOn(strBarcode, true);
		}

		public String Mod10(String strBarcode)
		{
			return ModuloTen.Convert(strBarcode);
		}

    }
}
