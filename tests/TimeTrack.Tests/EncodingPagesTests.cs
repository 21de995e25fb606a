using System;
using System.Collections.Generic;
using System.Net.Http;
using DataLayer;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The pages are served as UTF-8 with their charset, so a browser reads a page after a postback
    /// (which has no meta charset) as UTF-8 and posts its form back as UTF-8.
    /// </summary>
    [Collection("portal")]
    public class EncodingPagesTests
    {
        static readonly DataLayerDtos db = new DataLayerDtos(PortalFixture.Connection, "");

        readonly PortalFixture portal;
        public EncodingPagesTests(PortalFixture portal) { this.portal = portal; }

        [Fact]
        public void PagesAreServedAsUtf8_AndANameTypedAfterAPostbackIsStoredAsTyped()
        {
            using (var client = new HttpClient())
                Assert.Equal("utf-8", client.GetAsync(portal.BaseUrl + "Common/FormLogin.aspx").Result.Content.Headers.ContentType.CharSet);

            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("Configurations/DepartmentDetails.aspx");
            browser.Post(new Dictionary<string, string>(), "ButtonSave"); // no name: the page comes back from a postback
            string name = "Produção " + Guid.NewGuid().ToString("N").Substring(0, 6);
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name } }, "ButtonSave");

            Assert.Contains(db.GetAllDepartmentDto(), d => d.Name == name);
        }
    }
}
