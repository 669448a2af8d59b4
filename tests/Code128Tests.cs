using Xunit;

namespace RalbeLia.Tests
{
    public class Code128Tests
    {
        // Font characters: values 1..94 are value + 32, 95..99 are value + 132, 100..106 are
        // value + 100, and 0 is 232. The check value is one font character like any other.

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Code128AutoStartsInBAndSwitchesToCForTheDigits(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            // Start B (204), A B C, code C (99 -> 231), 12 34 56, check
            // (104 + 33 + 34*2 + 35*3 + 99*4 + 12*5 + 34*6 + 56*7) % 103 = 23 -> '7', stop (206).
            Assert.Equal("\u00CCABC\u00E7,BX7\u00CE", fonts.Code128Auto("ABC123456"));
            Assert.Equal("", fonts.Code128Auto(""));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Code128AEncodesUpperCaseAndRejectsLowerCase(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            // Start A (203), check (103 + 33 + 34*2 + 35*3) % 103 = 0 -> 232.
            Assert.Equal("\u00CBABC\u00E8\u00CE", fonts.Code128A("ABC"));
            Assert.Equal("", fonts.Code128A("abc"));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Code128BEncodesLowerCaseAndRejectsNonAscii(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            // Start B, check (104 + 65 + 66*2 + 67*3) % 103 = 90 -> 'z'.
            Assert.Equal("\u00CCabcz\u00CE", fonts.Code128B("abc"));
            // A tab goes out as Shift (98 -> 230) and its subset A value 73 ('i'); check
            // (104 + 33 + 98*2 + 73*3 + 34*4) % 103 = 70 -> 'f'.
            Assert.Equal("\u00CCA\u00E6iBf\u00CE", fonts.Code128B("A\tB"));
            Assert.Equal("", fonts.Code128B("\u00E9"));
        }

        [Theory]
        [InlineData("RalbeLia")]
        [InlineData("CRUFLRalbeLia")]
        public void Code128CPairsDigitsAndRejectsAnOddRun(string face)
        {
            var fonts = Faces.Create(face, "Code128Fonts");
            // Start C (205), 12 34, check (105 + 12 + 34*2) % 103 = 82 -> 'r'.
            Assert.Equal("\u00CD,Br\u00CE", fonts.Code128C("1234"));
            Assert.Equal("", fonts.Code128C("123"));
        }

        [Theory]
        [InlineData("RalbeLia", "Code128Fonts")]
        [InlineData("RalbeLia", "ITFFonts")]
        [InlineData("RalbeLia", "UpcEanFonts")]
        [InlineData("CRUFLRalbeLia", "Code128Fonts")]
        [InlineData("CRUFLRalbeLia", "UpcEanFonts")]
        public void Mod10WeighsThreeFromTheRight(string face, string className)
        {
            var fonts = Faces.Create(face, className);
            // 5*3 + 4 + 1*3 + 9 + 2*3 + 0 + 0*3 + 0 + 6*3 + 3 + 0*3 = 58 -> 2.
            Assert.Equal("2", fonts.Mod10("03600029145"));
            Assert.Equal("", fonts.Mod10("12A"));
        }
    }
}
