/*
 * Checks what the master pages give the signed-in pages: the SweetAlert2 script the alert box
 * calls, and the chat service behind the chat panel. The chat tests create employees with users
 * through the data layer. Each user signs in with a separate Browser, so each call carries that
 * user's own session cookie. The asmx methods are called with JSON bodies, and the d value of each
 * result is read with a regex. Conversations and participants are checked both through the service
 * and directly in the database.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The client side the masters give the pages: SweetAlert2 (npm) for ShowAlertBox, and the
    /// master's chat panel over Chat/ChatService.asmx, which reaches the signed-in session.
    /// </summary>
    [Collection("portal")]
    public class MasterPagesTests
    {
        static readonly DataLayerDtos db = new DataLayerDtos(PortalFixture.Connection, "");

        readonly PortalFixture portal;
        public MasterPagesTests(PortalFixture portal) { this.portal = portal; }

        [Fact]
        public void Master_LoadsTheSweetAlert2ScriptThatShowAlertBoxCalls()
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            // Captures the src of the script tag whose path contains sweetalert2; an empty capture
            // means the master did not render it.
            var src = Regex.Match(browser.Html, @"<script src=""([^""]*sweetalert2[^""]*)""").Groups[1].Value;
            Assert.NotEqual("", src);
            // Fetches that src with the same browser and expects the Swal name in the script body.
            Assert.Contains("Swal", browser.Get(src));
        }

        // No page of the first commit makes an employee with a user: the data layer does, before the sign-in.
        static void NewUser(string login, out Guid idEmployees)
        {
            var employee = new EmployeeDto { Name = login, Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            // The password equals the login, which is what the chat tests sign in with.
            MovementPanelsTests.NewUser(employee, login, role: Oids.idRolesAdmin);
            idEmployees = employee.IdEmployees;
        }

        // The chat panel's calls, with the browser's own session cookie.
        static string Call(Browser browser, string method, string json)
        {
            var r = browser.PostJson("Chat/ChatService.asmx/" + method, json);
            // A failing status fails the test with the method name and status; the body is then
            // read synchronously.
            Assert.True(r.IsSuccessStatusCode, method + ": " + r.StatusCode);
            return r.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void Chat_MessageSentToAContactIsReadByThemAfterASignIn_WithTheUnreadCount()
        {
            // Six hex digits of a new Guid keep each run's logins distinct from earlier users in
            // the database.
            string a = "chata" + Guid.NewGuid().ToString("N").Substring(0, 6), b = "chatb" + Guid.NewGuid().ToString("N").Substring(0, 6);
            NewUser(a, out var idA);
            NewUser(b, out var idB);

            var browserA = new Browser(portal.BaseUrl);
            portal.SignIn(browserA, a, a);
            Assert.Contains(idB.ToString(), browserA.Html); // the master's contacts
            // The conversation id comes back as the d value; every later call addresses the
            // conversation by it.
            var conversation = Regex.Match(Call(browserA, "FindOrCreatePrivateConversation", "{\"employeeId\":\"" + idB + "\"}"), "\"d\":\"([^\"]+)\"").Groups[1].Value;
            Assert.Contains("true", Call(browserA, "SendMessage", "{\"conversationId\":\"" + conversation + "\",\"messageText\":\"Hello from " + a + "\",\"attachmentIds\":[]}"));

            var browserB = new Browser(portal.BaseUrl);
            portal.SignIn(browserB, b, b);
            // B's master renders the unread count into its script at sign-in: one message from A,
            // not yet read.
            Assert.Contains("unreadChatMessagesCount: '1'", browserB.Html);
            Assert.Contains("Hello from " + a, Call(browserB, "GetConversationMessages", "{\"conversationId\":\"" + conversation + "\",\"offset\":0,\"pageSize\":50}"));
            // After B fetched the messages, B's conversation list shows Unread 0, so reading the
            // messages marks them read.
            Assert.Contains("\"Unread\":0", Call(browserB, "GetUserConversations", "{}"));
        }

        // The panel makes a group of ticked contacts, the others find it in their list, and its participants change.
        [Fact]
        public void Chat_GroupMadeInThePanel_IsListedForTheOthers_AndItsParticipantsChange()
        {
            string a = "chatg" + Guid.NewGuid().ToString("N").Substring(0, 6), b = a + "b", c = a + "c";
            NewUser(a, out var idA);
            NewUser(b, out var idB);
            NewUser(c, out var idC);
            var browserA = new Browser(portal.BaseUrl);
            portal.SignIn(browserA, a, a);
            var group = Regex.Match(Call(browserA, "CreateGroupConversation", "{\"groupName\":\"Team " + a + "\",\"employeeIds\":[\"" + idB + "\",\"" + idC + "\"]}"), "\"d\":\"([^\"]+)\"").Groups[1].Value;
            // The creator is a participant too: three ids, compared after sorting.
            Assert.Equal(new[] { idA, idB, idC }.OrderBy(x => x), db.GetChatConversationParticipants(Guid.Parse(group)).Select(p => p.IdEmployee).OrderBy(x => x));

            var browserC = new Browser(portal.BaseUrl);
            portal.SignIn(browserC, c, c);
            Assert.Contains("{\"Id\":\"" + group + "\",\"Name\":\"Team " + a + "\"", Call(browserC, "GetUserConversations", "{}"));
            Assert.Contains("\"Name\":\"" + b + "\"", Call(browserC, "GetConversationParticipants", "{\"conversationId\":\"" + group + "\"}"));

            // Updating with only A and B drops C; the database then holds those two, and C's list
            // no longer contains the group id.
            Assert.Contains("true", Call(browserA, "UpdateConversationParticipants", "{\"conversationId\":\"" + group + "\",\"groupName\":\"Team " + a + "\",\"employeeIds\":[\"" + idA + "\",\"" + idB + "\"]}"));
            Assert.Equal(new[] { idA, idB }.OrderBy(x => x), db.GetChatConversationParticipants(Guid.Parse(group)).Select(p => p.IdEmployee).OrderBy(x => x));
            Assert.DoesNotContain(group, Call(browserC, "GetUserConversations", "{}"));
        }
    }
}
