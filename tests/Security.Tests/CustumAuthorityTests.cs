/*
 * Checks that GetData with an unreachable server leaves the authority list empty and every
 * authority flag false.
 */
using System.Net;
using System.Net.Sockets;
using ElreTor;
using Xunit;

namespace Security.Tests
{
    public class CustumAuthorityTests
    {
        [Fact]
        public void GetDataWithNoServerGrantsNothing()
        {
            // Port 0 lets the system pick a free port, and stopping the listener releases it so
            // nothing should be listening there.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            CustumAuthority.LicenseServerDir = "http://127.0.0.1:" + port + "/";
            CustumAuthority.GetData("redist", "activ");

            Assert.Empty(CustumAuthority.Authority);
            Assert.False(CustumAuthority.Authority_Export);
            Assert.False(CustumAuthority.Authority_Sbs);
            Assert.False(CustumAuthority.Authority_EquipmentFloor);
        }
    }
}
