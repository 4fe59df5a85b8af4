using System.Linq;
using Xunit;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartupListsTheRegionsEventsAfterLogoffAndConnect()
        {
            using (var app = new TestApp())
            {
                Assert.Contains("item City Art Walk: City Art Walk", app.Screen);
                Assert.Contains("item Tech Expo: Tech Expo", app.Screen);
                Assert.StartsWith("api/logoff.jsp", app.Requests[0]);
                Assert.Contains(app.Requests, r => r.StartsWith("api/connect.jsp") && r.EndsWith("geolocation=12.9716,77.5946"));
            }
        }
    }
}
