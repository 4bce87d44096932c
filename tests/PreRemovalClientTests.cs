/*
 * Calls PreRemovalClient over BasicHttpBinding, once against a stub service process on a free
 * loopback port and once where nothing listens, which must raise EndpointNotFoundException.
 */
using System.ServiceModel;
using Wellavio.WebServices;
using Xunit;

namespace Wellavio.Tests
{
    public class PreRemovalClientTests
    {
        [Fact]
        public void ConfirmReturnsTheServiceResponse()
        {
            string address = "http://127.0.0.1:" + StubProcess.FreePort() + "/PreRemoval";
            // Disposing the stub at the end of the using block ends the service after the call.
            using (new StubProcess("PreRemovalService.exe", address))
            {
                PreRemovalClient client = new PreRemovalClient(new BasicHttpBinding(), new EndpointAddress(address));

                Assert.NotNull(client.Confirm(new ClientIdentifier()));
                client.Close();
            }
        }

        [Fact]
        public void ConfirmFailsWhereNothingListens()
        {
            string address = "http://127.0.0.1:" + StubProcess.FreePort() + "/PreRemoval";
            PreRemovalClient client = new PreRemovalClient(new BasicHttpBinding(), new EndpointAddress(address));

            Assert.Throws<EndpointNotFoundException>(() => client.Confirm(new ClientIdentifier()));
        }
    }
}
