/*
 * Checks the UPC-A, UPC-E, EAN-13 and EAN-8 strings for both face names: check-digit calculation,
 * parity-row choice, trimming of padded input, two- and five-digit add-ons, and empty results for
 * wrong lengths or characters.
 */
using Xunit;

namespace RalbeLia.Tests
{
    public class UpcEanTests
    {
        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void UpcaAddsTheCheckDigit(string face)
        {
            var fonts = Faces.Create(face, "UpcEanFonts");
            // Check digit 2; left digits in set A, right in set C, first and check digit long.
            Assert.Equal("q{{{|aDGAAA{|{29145#|{{{s", fonts.UPCA("03600029145"));
            // A letter in place of the last digit gives an empty string.
            Assert.Equal("", fonts.UPCA("0360002914A"));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void UpceTakesItsParityRowFromTheCheckDigit(string face)
        {
            var fonts = Faces.Create(face, "UpcEanFonts");
            // 0123456 expands to 01234500006, check digit 5, parity row 5 BAABBA.
            Assert.Equal("q{{{|RCDUVG{~{{{v", fonts.UPCE("0123456"));
            // A leading 1 gives an empty string, while a leading 0 is encoded.
            Assert.Equal("", fonts.UPCE("1123456"));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Ean13TakesItsParityRowFromTheFirstDigit(string face)
        {
            var fonts = Faces.Create(face, "UpcEanFonts");
            // Check digit 1, parity row 4 ABAABB for 006381.
            Assert.Equal("u{{{|AQGDYR{|{333931|", fonts.EAN13("400638133393"));
            // Twelve digits are encoded; eleven give an empty string.
            Assert.Equal("", fonts.EAN13("40063813339"));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Ean8AddsTheCheckDigit(string face)
        {
            var fonts = Faces.Create(face, "UpcEanFonts");
            // Check digit 4; set A on the left, set C on the right.
            Assert.Equal("|JGDI{|{5074|", fonts.EAN8("9638507"));
            // Six digits give an empty string.
            Assert.Equal("", fonts.EAN8("963850"));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void PaddedDataIsTrimmedBeforeItIsChecked(string face)
        {
            var fonts = Faces.Create(face, "UpcEanFonts");
            Assert.Equal("q{{{|aDGAAA{|{29145#|{{{s", fonts.UPCA(" 03600029145 "));
            Assert.Equal("q{{{|RCDUVG{~{{{v", fonts.UPCE(" 0123456 "));
            Assert.Equal("u{{{|AQGDYR{|{333931|", fonts.EAN13(" 400638133393 "));
            Assert.Equal("|JGDI{|{5074|", fonts.EAN8(" 9638507 "));
            // Trimming does not rescue a letter in the data.
            Assert.Equal("", fonts.UPCA(" 0360002914A "));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void AddOnsSeparateTheirDigitsAndEndOnTheLastOne(string face)
        {
            var fonts = Faces.Create(face, "UpcEanFonts");
            // 34 % 4 = 2 -> parity BA: 3 in set B, 4 in set A.
            Assert.Equal("u{{{|AQGDYR{|{333931|}mOn:", fonts.EAN13("40063813339334"));
            // 1*3 + 2*9 + 3*3 + 4*9 + 5*3 = 81, 81 % 10 = 1 -> parity BABAA.
            Assert.Equal("u{{{|AQGDYR{|{333931|}mMn.nOn:n;", fonts.EAN13("40063813339312345"));
        }
    }
}
