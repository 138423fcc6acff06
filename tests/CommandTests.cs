using Valmebex.Logger.DeltaSeries.Commands;
using Xunit;

namespace Valmebex.Tests
{
    public class CommandTests
    {
        [Fact]
        public void ParsedCommandChangedAndWrittenBackKeepsItsValues()
        {
            FTPConfigure ftp = new FTPConfigure("#", "d");
            Assert.True(ftp.Parse("dFTPC=ftp.example.org,logger,secret,0"));
            Assert.Equal("ftp.example.org", ftp.FTPServerUrl.Value);
            Assert.False(ftp.HasChanges);

            ftp.Username.Value = "site7";
            Assert.True(ftp.HasChanges);
            Assert.Equal("#FTPC=,site7,,", ftp.ToString(CommandFormat.ChangesOnly));
            Assert.Equal("#FTPC=ftp.example.org,site7,,0", ftp.ToString(CommandFormat.Normal));
        }
    }
}
