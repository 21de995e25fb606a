using Xunit;

namespace TimeTrack.Tests
{
    [Collection("portal")]
    public class StartTests
    {
        readonly PortalFixture portal;
        public StartTests(PortalFixture portal) { this.portal = portal; }

        [Fact]
        public void PortalIsServedByAspNet()
        {
            var browser = new Browser(portal.BaseUrl);
            browser.Get("");
            Assert.Contains("FormLogin.aspx", browser.Url);
        }
    }
}
