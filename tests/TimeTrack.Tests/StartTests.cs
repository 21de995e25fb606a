/*
 * Checks how the running portal lets users in and out. Every test opens its own Browser on the
 * fixture's base address and then reads browser.Url to see where each request ended up after
 * redirects. portal.SignIn posts the login form, by default as the administrator, and returns the
 * page it lands on.
 */
using System.Collections.Generic;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>The start: the first run (in the fixture), sign-in with its refusals, and sign-out.</summary>
    [Collection("portal")]
    public class StartTests
    {
        readonly PortalFixture portal;
        public StartTests(PortalFixture portal) { this.portal = portal; }

        [Fact]
        public void AdministratorSignsInAndLandsOnTheHomePageWithTheMenu()
        {
            var browser = new Browser(portal.BaseUrl);
            browser.Get("");
            // An unauthenticated request to the site root ends on the login form.
            Assert.Contains("Common/FormLogin.aspx", browser.Url);
            var html = portal.SignIn(browser);
            Assert.Contains("Common/DashboardStack.aspx", browser.Url);
            Assert.Contains("id='ParentSettings'", html);
            Assert.Contains("/Configurations/ListAlarm.aspx", html);
        }

        [Fact]
        public void WrongPasswordAndEmptyLoginAreRefusedWithTheirOwnMessages()
        {
            var browser = new Browser(portal.BaseUrl);
            var html = portal.SignIn(browser, "admin", "wrong");
            Assert.Contains("FormLogin.aspx", browser.Url);
            Assert.Contains("User not found", html);
            // After a refused login, the username typed stays in the login box.
            Assert.Matches("name=\"ASPxTextBoxLogin\"[^>]*value=\"admin\"", html);
            html = portal.SignIn(browser, "", "x");
            Assert.Contains("FormLogin.aspx", browser.Url);
            Assert.Contains("The username field is required", html);
        }

        [Fact]
        public void LogOutEndsTheSession_AlsoAfterTheLoginPageIsOpenedAgain()
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            // Opening the login page again while signed in must leave the session alive, as the
            // dashboard request right after shows.
            browser.Get("Common/FormLogin.aspx");
            browser.Get("Common/DashboardStack.aspx");
            Assert.Contains("DashboardStack.aspx", browser.Url);
            browser.Get("Common/Logout.aspx");
            Assert.Contains("FormLogin.aspx", browser.Url);
            // After logout, a protected page sends the browser back to the login form.
            browser.Get("Common/DashboardStack.aspx");
            Assert.Contains("FormLogin.aspx", browser.Url);
        }

        [Fact]
        public void PasswordChangeLinkIsRefusedWithoutThePortalModule()
        {
            var browser = new Browser(portal.BaseUrl);
            // No sign-in and a random id: the page shows its refusal text and renders the OK
            // button disabled.
            var html = browser.Get("Common/FormChangePassword.aspx?id=" + System.Guid.NewGuid());
            Assert.Contains("para utilizar o Portal", html);
            Assert.Matches("name=\"ButtonOk\"[^>]*disabled", html);
        }
    }
}
