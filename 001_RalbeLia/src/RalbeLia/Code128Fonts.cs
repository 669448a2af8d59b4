using System;
using System.Text;

namespace RalbeLia
{
    public class Code128Fonts
    {
        /// <summary>
        /// Each call uses a new encoder, so calls share no state. An empty result means the data is
        /// empty or cannot be encoded in the chosen set.
        /// </summary>
        public String Code128Auto(String strBarcode)
        {
            Code128Encoder code128 = new Code128Encoder();
            return code128.Encode(strBarcode, Algorithm.Auto);
        }

        public String Code128A(String strBarcode)
        {
            Code128Encoder code128 = new Code128Encoder();
            return code128.Encode(strBarcode, Algorithm.A);
        }

        public String Code128B(String strBarcode)
        {
            Code128Encoder code128 = new Code128Encoder();
            return code128.Encode(strBarcode, Algorithm.B);
        }

        /// <summary>
        /// Code set C needs digits in pairs, with FNC1 allowed only between complete pairs;
        /// anything else returns an empty string.
        /// </summary>
        public String Code128C(String strBarcode)
        {
            Code128Encoder code128 = new Code128Encoder();
            return code128.Encode(strBarcode, Algorithm.C);
        }

        /// <summary>
        /// Builds the GS1-128 source text from the input string.
        /// </summary>
        public String GS1128(String str)
        {
            Code128FNC code128 = new Code128FNC();
            return code128.CreateSourceText(str);
        }

        /// <summary>
        /// The four numbered variants differ only in the FontFormat passed: parentheses or shift
        /// style, each with or without the check digit.
        /// </summary>
        public String GS1128FormatText(String strBarcode)
        {
            Code128FNC code128 = new Code128FNC();
            return code128.CreateHumanText(strBarcode, FontFormat.ParenthesisHumanCheck);
        }

        public String GS1128FormatText2(String strBarcode)
        {
            Code128FNC code128 = new Code128FNC();
            return code128.CreateHumanText(strBarcode, FontFormat.ParenthesisHuman);
        }

        public String GS1128FormatText3(String strBarcode)
        {
            Code128FNC code128 = new Code128FNC();
            return code128.CreateHumanText(strBarcode, FontFormat.ShiftHumanCheck);
        }

        public String GS1128FormatText4(String strBarcode)
        {
            Code128FNC code128 = new Code128FNC();
            return code128.CreateHumanText(strBarcode, FontFormat.ShiftHuman);
        }

        /// <summary>
        /// Same as the fixed variants, but the caller supplies the format string.
        /// </summary>
        public String GS1128FormatTextCustom(String strBarcode, String stringFormat)
        {
            Code128FNC code128 = new Code128FNC();
            return code128.CreateHumanText(strBarcode, stringFormat);
        }

        /// <summary>
        /// Returns only the mod-10 check result for the input; it does not add it to the barcode.
        /// </summary>
        public String Mod10(String strBarcode)
        {
            return ModuloTen.Convert(strBarcode);
        }
    }
}
