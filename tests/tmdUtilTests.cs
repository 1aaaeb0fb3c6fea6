using LANROTIX.LIB;
using System;
using Xunit;

namespace LANROTIX.Tests
{
    public class tmdUtilTests
    {
        /// <summary>
        /// Stoppage rows are stored to the minute and stop dates to the day.
        /// </summary>
        [Fact]
        public void DatesAreCutToTheMinuteOrTheDay()
        {
            var util = new tmdUtil();

            Assert.Equal("2024-03-01 09:05", util.tmdDateTime(new DateTime(2024, 3, 1, 9, 5, 59)));
            Assert.Equal("2024-03-01", util.tmdDate(new DateTime(2024, 3, 1, 23, 59, 0).ToString()));
        }
    }
}
