using Syvator.Utils;
using Xunit;

namespace BackEnd.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void SignatureIsBase64HmacSha1()
        {
            Assert.Equal("3nybhbi3iqa8ino29wqQcBydtNk=", CryptoString.ComputeHMACSHA1Hash("The quick brown fox jumps over the lazy dog", "key"));
        }
    }
}
