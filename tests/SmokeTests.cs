using LANROTIX.LIB;
using Xunit;

namespace LANROTIX.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Bcc()
        {
            Assert.Equal(3, new tmdUtil().GetBCC(new byte[] { 2, 0x31, 0x32 }));
        }
    }
}
