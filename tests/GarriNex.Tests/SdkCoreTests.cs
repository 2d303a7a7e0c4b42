/*
 * Checks that the SDK core gives service properties only after Sdk.Login, starting from a fresh
 * Sdk.Boot in each test.
 */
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
            Assert.NotNull(core.GetServiceProperties());
        }
    }
}
