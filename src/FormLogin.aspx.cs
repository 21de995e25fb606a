using System;
using System.Web.Security;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

/// <summary>
/// The sign-in page and the program's start: it loads the installation (or sends a new install to
/// FormDatabase), checks the login and password against the Users table, loads the user's details,
/// rights and menu, audits the attempt and issues the forms authentication ticket.
/// </summary>
public partial class FormLogin : BasePageExtended
{
    #region Logic

    private void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Each new visit of no signed-in user, and a post whose session has expired, starts from
            // a fresh TimeTrack; without a database this redirects to FormDatabase.
            if ((!IsCallback && !IsPostBack && TimeTrackLogic?.Logic?.EmployeeDetails?.User == null) || TimeTrackLogic == null)
            {
                if (!LoadTimeTrack(true, ""))
                    return;
            }

            loadLanguageResources();
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    private void loadLanguageResources()
    {
        LabelCopyright.Text = DateTime.Now.Year.ToString() + " Copyright © " + TimeTrackLogic.TitleApplication;

        ButtonOk.Text = Resources.Localization.Resx.Enter;
        ASPxTextBoxLogin.NullText = Resources.Localization.Resx.Login;
        ASPxTextBoxPassword.NullText = Resources.Localization.Resx.Password;
    }

    #endregion

    protected void cmdLogin_Click(object sender, EventArgs e)
    {
        try
        {
            if (ASPxTextBoxLogin.Text == "")
            {
                ShowAlertBox(Resources.Localization.Resx.TheUsernameFieldIsRequired, "warning", "");
                return;
            }

            // GetUserDto with an empty password looks the user up by login alone, so an empty
            // password is refused before the lookup.
            if (ASPxTextBoxPassword.Text == "")
            {
                ShowAlertBox(string.Format(Resources.Localization.Resx._0_IsRequired, Resources.Localization.Resx.Password), "warning", "");
                return;
            }

            var user = TimeTrackLogic.Logic.Database.GetUserDto(login: ASPxTextBoxLogin.Text, password: ASPxTextBoxPassword.Text);
            if (user == null)
            {
                // The failed attempt is recorded against the user of that login when it exists,
                // else against the system user.
                var loginUser = TimeTrackLogic.Logic.Database.GetUserDto(login: ASPxTextBoxLogin.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b854", ASPxTextBoxLogin.Text, ASPxTextBoxLogin.Text,
                    ASPxTextBoxLogin.Text, ASPxTextBoxLogin.Text, (loginUser?.IdUsers ?? Oids.idUsers).ToString(), "Portal");

                ShowAlertBox(Resources.Localization.Resx.UserNotFound, "error", "");
                return;
            }

            // The details, rights, menu and home page of the user are loaded before anything reads
            // them.
            TimeTrackLogic.Logic.LoadEmployeeDetails("Portal", user);
            TimeTrackLogic.LoadParameters(true);

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b852", user.Username, user.Username,
                user.Username, user.Username, user.IdUsers.ToString(), "Portal");

            FormsAuthentication.SetAuthCookie(user.Username, false);

            // The page the user was sent away from is reopened, except the logout page, which
            // would end the new session at once.
            string returnUrl = Request.QueryString["ReturnUrl"];
            if (!string.IsNullOrEmpty(returnUrl) && returnUrl.IndexOf("Logout.aspx", StringComparison.OrdinalIgnoreCase) < 0)
                Page.Response.Redirect(FormsAuthentication.GetRedirectUrl(user.Username, false), false);
            else
                Page.Response.Redirect(TimeTrackLogic.AccessBrand ? TimeTrackLogic.Logic.EmployeeDetails.HomeUrlAccess : TimeTrackLogic.Logic.EmployeeDetails.HomeUrl, false);
        }
        catch (Exception ex)
        {
            Log.Error("cmdLogin_Click: ", ex);
        }
    }
}
