/*
 * 2024 is ROC year 113 (2024 − 1911). Month 13 and non-numeric text give null rather than an
 * exception.
 */
using CYBERIO.Invoice;

namespace CYBERIO.Invoice.Tests
{
    public class CYBERIOExtensionsTests
    {
        [Fact]
        public void RocPeriodsAndDatesConvertBothWays()
        {
            Assert.Equal("11302", new DateTime(2024, 2, 20).DateTimeToYYYMM());
            Assert.Equal(new DateTime(2024, 2, 1), "11302".YYYMMToDateTime());
            Assert.Equal(new DateTime(2024, 1, 5), "1130105".YYYMMToDateTimeDay());
            Assert.Equal("113", new DateTime(2024, 1, 5).GetTwYear());
            Assert.Null("11313".YYYMMToDateTime());
            Assert.Null("abc".YYYMMToDateTimeDay());
        }
    }
}
