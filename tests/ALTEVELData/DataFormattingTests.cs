using System.Globalization;
using ALTEVEL.Data;
using Xunit;

namespace Tests.ALTEVELData
{
    public class DataFormattingTests
    {
        [Fact]
        public void SafeFormat_FormatsAGoodPatternAndAppendsTheArgumentsToABrokenOne()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            Assert.Equal("Hi 5", "Hi {0}".SafeFormat(5));
            Assert.Equal("Hi {0, 5, ", "Hi {0".SafeFormat(5, null));
        }
    }
}
