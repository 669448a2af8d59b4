/*
 * Public Code 128 and GS1-128 entry points. Each method creates a new Code128F or Gs1128 and
 * forwards the input with a fixed subset or text format, so no state carries between calls.
 */
using System;
using System.Text;

namespace RalbeLia
{
    public class Code128Fonts : ICode128Fonts
    {
        public String Code128Auto(String strBarcode)
        {
            Code128F code128 = new Code128F();
            return code128.Encode(strBarcode, Code128Subset.Auto);
        }

        public String Code128A(String strBarcode)
        {
            Code128F code128 = new Code128F();
            return code128.Encode(strBarcode, Code128Subset.SubsetA);
        }

        public String Code128B(String strBarcode)
        {
            Code128F code128 = new Code128F();
            return code128.Encode(strBarcode, Code128Subset.SubsetB);
        }

        public String Code128C(String strBarcode)
        {
            Code128F code128 = new Code128F();
            return code128.Encode(strBarcode, Code128Subset.SubsetC);
        }

        /// <summary>
        /// Encodes the barcode itself through EncodeBarcode, while the FormatText methods call
        /// EncodeText for the readable text.
        /// </summary>
        public String GS1128(String str)
        {
            Gs1128 gs1128 = new Gs1128();
            return gs1128.EncodeBarcode(str);
        }

        /// <summary>
        /// The four numbered variants differ only in the Gs1AiTextFormat passed: parentheses with
        /// or without spaces, groups of four, or the plain text.
        /// </summary>
        public String GS1128FormatText(String strBarcode)
        {
            Gs1128 gs1128 = new Gs1128();
            return gs1128.EncodeText(strBarcode, Gs1AiTextFormat.ParenthesesAndSpaces);
        }

        public String GS1128FormatText2(String strBarcode)
        {
            Gs1128 gs1128 = new Gs1128();
            return gs1128.EncodeText(strBarcode, Gs1AiTextFormat.Parentheses);
        }

        public String GS1128FormatText3(String strBarcode)
        {
            Gs1128 gs1128 = new Gs1128();
            return gs1128.EncodeText(strBarcode, Gs1AiTextFormat.GroupByFour);
        }

        public String GS1128FormatText4(String strBarcode)
        {
            Gs1128 gs1128 = new Gs1128();
            return gs1128.EncodeText(strBarcode, Gs1AiTextFormat.None);
        }

        /// <summary>
        /// Takes the format as a string instead of a Gs1AiTextFormat value and hands it to
        /// EncodeText unchanged.
        /// </summary>
        public String GS1128FormatTextCustom(String strBarcode, String stringFormat)
        {
            Gs1128 gs1128 = new Gs1128();
            return gs1128.EncodeText(strBarcode, stringFormat);
        }

        /// <summary>
        /// Returns MyMath.Mod10 of the input directly, with no Code 128 encoding.
        /// </summary>
        public String Mod10(String strBarcode)
        {
            return MyMath.Mod10(strBarcode);
        }
    }
}
