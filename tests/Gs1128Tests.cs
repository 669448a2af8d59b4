/*
 * Checks GS1-128 encoding and its text formatters against one three-field sample, both through
 * Faces.Create and directly on Code128Fonts. Every entry point parses the same fields, recomputes
 * the GTIN check digit and returns an empty string for unknown application identifiers, wrong
 * lengths or letters in the checked digits.
 */
using Xunit;

namespace RalbeLia.Tests
{
    public class Gs1128Tests
    {
        /// <summary>
        /// (01) carries 14 digits and (17) six, both fixed; (10) comes last, so no FNC1 follows it
        /// either.
        /// </summary>
        const string Data = "(01)09501101530003(17)140704(10)AB-123";

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Gs1128EncodesTheFieldsWithoutFnc1AfterAFixedLengthField(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            // Start C (205), FNC1 (202), 01 09 50 11 01 53 00 03 17 14 07 04 10, code B (200),
            // AB-123, check 61 -> ']', stop (206).
            Assert.Equal("\u00CD\u00CA!)R+!U\u00E8#1.'$*\u00C8AB-123]\u00CE", fonts.GS1128(Data));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Gs1128FormatTextGroupsTheGtinDigits(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            // Only the GTIN digits are split into groups; the (17) and (10) values stay whole.
            Assert.Equal("(01) 0 95 01101 53000 3 (17) 140704 (10) AB-123", fonts.GS1128FormatText(Data));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Gs1128FormatText2PutsEachAiInParentheses(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            Assert.Equal(Data, fonts.GS1128FormatText2(Data));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Gs1128FormatText3GroupsByFour(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            // The four-character groups run across field boundaries and ignore the parentheses.
            Assert.Equal("0109 5011 0153 0003 1714 0704 10AB -123", fonts.GS1128FormatText3(Data));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Gs1128FormatText4GivesThePlainText(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            Assert.Equal("01095011015300031714070410AB-123", fonts.GS1128FormatText4(Data));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Gs1128FormatTextCustomFillsTheMarksAndAppendsTheRest(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            // The template has 16 question marks, which take the first 16 plain-text characters;
            // the remaining 16 characters are appended after it.
            Assert.Equal("GTIN 01 095011015300031714070410AB-123",
                fonts.GS1128FormatTextCustom(Data, "GTIN ?? ??????????????"));
        }

        [Theory]
        [InlineData("0109501101530003171407041012345")]
        [InlineData("^F10109501101530003171407041012345")]
        public void RawAiDigitsSplitIntoTheSameFields(string raw)
        {
            var fonts = new Code128Fonts();
            // Without parentheses the fields are split by the fixed lengths of 01 and 17, and a
            // leading ^F1 does not change the result.
            Assert.Equal("(01)09501101530003(17)140704(10)12345", fonts.GS1128FormatText2(raw));
            Assert.Equal(fonts.GS1128("(01)09501101530003(17)140704(10)12345"), fonts.GS1128(raw));
        }

        [Fact]
        public void ASuppliedCheckDigitIsRecomputed()
        {
            // The supplied final 9 is replaced by the computed check digit 3.
            Assert.Equal("(01)09501101530003", new Code128Fonts().GS1128FormatText2("(01)09501101530009"));
        }

        [Theory]
        [InlineData("(77)12")]
        [InlineData("(17)1407045")]
        [InlineData("(01)123")]
        [InlineData("(01)095011015300A3")]
        public void UnknownAisBadLengthsAndLettersInTheCheckedDigitsGiveNothing(string data)
        {
            var fonts = new Code128Fonts();
            Assert.Equal("", fonts.GS1128(data));
            Assert.Equal("", fonts.GS1128FormatText(data));
        }
    }
}
