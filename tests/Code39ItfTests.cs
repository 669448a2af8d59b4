/*
 * Runs every theory once per face name passed to Faces.Create, so each face must give the exact
 * same Code 39 and ITF strings, including the empty result for rejected input.
 */
using Xunit;

namespace RalbeLia.Tests
{
    public class Code39ItfTests
    {
        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Code39FramesValidData(string face)
        {
            var fonts = Faces.Create(face, "Code39Fonts");
            Assert.Equal("\u00E1ABC-12\u00FA", fonts.Code39("ABC-12"));
            // Lowercase letters reject the whole input, so the result is empty rather than a
            // partial barcode.
            Assert.Equal("", fonts.Code39("abc"));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Code39CheckAppendsTheSumModulo43(string face)
        {
            var fonts = Faces.Create(face, "Code39Fonts");
            // A + B + C = 10 + 11 + 12 = 33 -> 'X'.
            Assert.Equal("\u00E1ABCX\u00FA", fonts.Code39Check("ABC"));
            // An asterisk in the data also gives an empty string.
            Assert.Equal("", fonts.Code39Check("A*B"));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void ItfPadsAnOddLengthAndEncodesPairs(string face)
        {
            var fonts = Faces.Create(face, "ITFFonts");
            // 01 23 45 67 -> 33, 55, 77, 99 + 132.
            Assert.Equal("\u00CD!7Mc\u00CE", fonts.ITF("1234567"));
            Assert.Equal("", fonts.ITF("12A4"));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void ItfCheckEncodesTheCheckDigitInTheLastPair(string face)
        {
            var fonts = Faces.Create(face, "ITFFonts");
            // Mod 10 of 1234567 is 0: 12 34 56 70 -> 44, 66, 88, 70 + 32.
            Assert.Equal("\u00CD,BXf\u00CE", fonts.ITFCheck("1234567"));
            Assert.Equal("", fonts.ITFCheck("12A"));
        }
    }
}
