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
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();

            CustumAuthority.LicenseServerDir = "http://127.0.0.1:" + port + "/";
            CustumAuthority.GetData("redist", "activ");

            Assert.Empty(CustumAuthority.Authority);
            Assert.False(CustumAuthority.Authority_Export);
            Assert.False(CustumAuthority.Authority_Sbs);
            Assert.False(CustumAuthority.Authority_EquipmentFloor);
        }
    }
}
