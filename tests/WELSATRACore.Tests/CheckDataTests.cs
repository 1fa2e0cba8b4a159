/*
 * Tests the text checks of CheckData, which return a CheckResult telling well-formed in range from
 * bad format and out-of-range values.
 */
using DradeLin.WELSATRACore;
using Xunit;

namespace WELSATRACore.Tests
{
    public class CheckDataTests
    {
        [Fact]
        public void CheckHexAndDecimal()
        {
            // Hex digits of either case pass and the maximum is inclusive: "fF" is 255, while
            // "100" is 256 and over it.
            Assert.Equal(CheckResult.CheckRight, CheckData.CheckHex("fF", 255));
            Assert.Equal(CheckResult.FormatError, CheckData.CheckHex("", 255));
            Assert.Equal(CheckResult.FormatError, CheckData.CheckHex("1G", 255));
            Assert.Equal(CheckResult.UpMaxValue, CheckData.CheckHex("100", 255));

            Assert.Equal(CheckResult.CheckRight, CheckData.CheckDecimal("10", 10, 20));
            Assert.Equal(CheckResult.FormatError, CheckData.CheckDecimal("", 10, 20));
            // A minus sign is a format error, not a value below the minimum.
            Assert.Equal(CheckResult.FormatError, CheckData.CheckDecimal("-1", 10, 20));
            Assert.Equal(CheckResult.UpMaxValue, CheckData.CheckDecimal("21", 10, 20));
            Assert.Equal(CheckResult.LowMinValue, CheckData.CheckDecimal("9", 10, 20));
        }

        [Fact]
        public void CheckFloatTakesOnlyDigitPointDigit()
        {
            // Only digits, one point and a single digit after it pass: "3.55" and "35." are
            // refused, and 20.5 is above the 20 maximum.
            Assert.Equal(CheckResult.CheckRight, CheckData.CheckFloat("3.5", 20f));
            Assert.Equal(CheckResult.CheckRight, CheckData.CheckFloat("12.5", 20f));
            Assert.Equal(CheckResult.FormatError, CheckData.CheckFloat("", 20f));
            Assert.Equal(CheckResult.FormatError, CheckData.CheckFloat("35.", 20f));
            Assert.Equal(CheckResult.FormatError, CheckData.CheckFloat("3.55", 20f));
            Assert.Equal(CheckResult.FormatError, CheckData.CheckFloat("1a.5", 20f));
            Assert.Equal(CheckResult.UpMaxValue, CheckData.CheckFloat("20.5", 20f));
        }
    }
}
