/*
 * Logs the user out: records an audit entry and discards the session and forms-authentication
 * state. It then expires both cookies and redirects to the login page with a return address and,
 * when set, a brand flag.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using static time.track.utils.Shared;

public class LogOut : BasePageExtended
{
    protected System.Web.UI.HtmlControls.HtmlForm Form1;

    /// <summary>
    /// The audit call and the brand flag both read TimeTrackLogic, so they run before it is
    /// cleared. When TimeTrackLogic is null, the ?. skips the whole audit call, arguments included.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        // remova as informações de login do cookie do formulário
        TimeTrackLogic?.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b853", TimeTrackLogic.Logic.EmployeeDetails.User.Username, TimeTrackLogic.Logic.EmployeeDetails.User.Username,
        TimeTrackLogic.Logic.EmployeeDetails.User.Username, TimeTrackLogic.Logic.EmployeeDetails.User.Username, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        bool accessBrand = TimeTrackLogic != null && TimeTrackLogic.AccessBrand;

        TimeTrackLogic = null;
        Session.Remove("TimeTrackLogic");
        FormsAuthentication.SignOut();
        Session.Clear();
        Session.Abandon();

        HttpCookie aCookie = Request.Cookies["ASP.NET_SessionId"];  
        if (aCookie != null)
        {
            // A past expiry date makes the browser delete the cookie.
            aCookie.Expires = DateTime.Now.AddDays(-1);
            Response.Cookies.Add(aCookie);
        }

        HttpCookie authCookie = Request.Cookies[FormsAuthentication.FormsCookieName];
        if (authCookie != null)
        {
            authCookie.Expires = DateTime.Now.AddDays(-1);
            Response.Cookies.Add(authCookie);
        }

        // Adicionando o ReturnUrl para retorno à página que o usuário tentou acessar
        string returnUrl = HttpUtility.UrlEncode(Request.Url.PathAndQuery);
        string redirectUrl = FormsAuthentication.LoginUrl;

        // Chooses & or ? so that ReturnUrl joins any existing query string of the login URL.
        if (redirectUrl.IndexOf("?", StringComparison.Ordinal) >= 0)
        {
            redirectUrl = $"{redirectUrl}&ReturnUrl={returnUrl}";
        }
        else
        {
            redirectUrl = $"{redirectUrl}?ReturnUrl={returnUrl}";
        }

        // Appending with & is valid because redirectUrl always contains a query string at this
        // point.
        if (accessBrand)
        {
            redirectUrl += "&brand=access";
        }

        // Passing false does not end the response, so the rest of the page lifecycle still runs.
        Response.Redirect(redirectUrl, false);
    }


}
