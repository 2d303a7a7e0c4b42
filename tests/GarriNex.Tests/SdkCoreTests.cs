using EVDANO.Renrelia;
using Xunit;

namespace GarriNex.Tests
{
    public class SdkCoreTests
    {
        public SdkCoreTests() { Sdk.Boot(); }

        [Fact]
        public void ServicePropertiesComeOnlyAfterLogin()
        {
            RENRELIACore core = RENRELIACore.GetInstance();
            Assert.Null(core.GetServiceProperties());
            Sdk.Login();
            Assert.Equal("127.0.0.1:18080", core.GetServiceProperties().GetServerAddress(RENRELIAServiceProperties.RENRELIAServerName.RENRELIA_SERVERNAME_GAMESVR));
        }
    }
}
