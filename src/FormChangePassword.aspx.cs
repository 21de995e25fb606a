/*
 * Completes a password reset from a request link without a signed-in user. The page load loads the
 * application context for the client named in the query string when none is loaded yet. It stops
 * when the license has expired or the portal module is off. On the first GET it checks that the
 * request id exists, is unused and is under 30 minutes old. The submit handler validates the new
 * password, rereads the request, changes the password of the user in the cached row, writes an
 * audit entry and marks the request used. The id, the client and the request row live in session
 * between these steps. The language buttons switch the UI culture and relabel the controls.
 */
using time.track.logic;
using DevExpress.Web;
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;
using static time.track.utils.Shared;
using time.track.logic.Resources.Localization;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

public partial class FormChangePassword : BasePageExtended
{
    private void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The context is loaded only when none exists yet. The client is stored in session,
            // and it is empty when the query has no client parameter.
            if (TimeTrackLogic == null || TimeTrackLogic.Logic == null)
            {
                this.client = "";
                if (Request.QueryString["client"] != null)
                {
                    this.client = Request.QueryString["client"];
                }
                
                // A failed load sends the user back to the login page with an invalid-link
                // message.
                if(!this.LoadTimeTrack(false, this.client))
                {
                    this.ShowAlertBox(Resx.TheLinkIsNotValid, "warning", "FormLogin.aspx");
                    return;
                }

                LabelCopyright.Text = DateTime.Now.Year + " Copyright © " + TimeTrackLogic.TitleApplication;

                // In cloud mode a client name is required, and it is checked only after the load
                // has succeeded.
                if (TimeTrackLogic.UseCloud && string.IsNullOrEmpty(this.client))
                {
                    Log.Debug("client not found");
                    this.ShowAlertBox(Resx.TheLinkIsNotValid, "warning", "FormLogin.aspx");
                    return;
                }
            }

            // The license checks run on every request, postbacks included, not only on the first
            // GET.
            if (TimeTrackLogic.Logic.Parameters.TimeTrackPermitions.AppVersionType == time.track.logic.Version.VersionType.LicenseExpired)
            {
                Log.Debug("Licence BLOCK");
                this.ShowAlertBox("Não tem permissões para utilizar a aplicação! Contacte o fornecedor!", "error", "");
                Response.Redirect("http://www.google.com");
                return;
            }

            // With the portal module off, the page still renders, but the button and both password
            // boxes are disabled and the link check and labels are skipped.
            if (!TimeTrackLogic.fLicence.ModulePortal)
            {
                Log.Debug("module portal is not enabled");
                this.ShowAlertBox("Não tem permissões para utilizar o Portal! Contacte o fornecedor!", "error", "");
                ButtonOk.Enabled = false;
                txtNewPassword1.Enabled = false;
                txtNewPassword2.Enabled = false;
                return;
            }
            // The reset link is validated here only on the first GET; postbacks rely on the request id
            // and row stored in session then, and the submit reads the request again to recheck
            // its window and used flag.
            if (IsCallback==false && IsPostBack == false)
            {
                // The id is reset to empty first, so a missing id parameter cannot reuse an id
                // left in session by an earlier visit.
                idUsersPasswordRequestChange = "";
                if (Request.QueryString["id"] != null)
                {
                    idUsersPasswordRequestChange = Request.QueryString["id"];
                }
                if (idUsersPasswordRequestChange != "") 
                {
                    dtUsersPasswordRequestChange = TimeTrackLogic.Logic.DbMethods.GetUsersPasswordRequestChange(idUsersPasswordRequestChange);
                    if (dtUsersPasswordRequestChange != null && dtUsersPasswordRequestChange.Rows.Count > 0)
                    {
                        // The link is valid while createdAt plus 30 minutes is strictly later than
                        // now. For example, a request created at 10:00 passes at 10:29 and fails
                        // at exactly 10:30.
                        DateTime createdAt = Convert.ToDateTime(dtUsersPasswordRequestChange.Rows[0]["createdAt"]);
                        bool passwordChanged = Convert.ToBoolean(dtUsersPasswordRequestChange.Rows[0]["passwordChanged"]);
                        // A request already marked as used is rejected whatever its age.
                        if (passwordChanged == false)
                        {
                            if (!((createdAt.AddMinutes(30)) > DateTime.Now))
                            {
                                Log.Debug("date to change password (30) already passed");
                                this.ShowAlertBox(Resx.ThePasswordChangeTimeHasPassed, "warning", TimeTrackLogic.PortalUrl + "Common/FormLogin.aspx");
                                return;
                            }
                        }
                        else
                        {
                            Log.Debug("password already been changed");
                            this.ShowAlertBox(Resx.ThePasswordHasAlreadyBeenChanged, "warning", TimeTrackLogic.PortalUrl + "Common/FormLogin.aspx");
                            return;
                        }
                    }
                    else {
                        Log.Debug("id not found");
                        this.ShowAlertBox(Resx.TheLinkIsNotValid, "warning", TimeTrackLogic.PortalUrl + "Common/FormLogin.aspx");
                        return;
                    }
                }
                else {
                    Log.Debug("id is EMPTY");
                    this.ShowAlertBox(Resx.TheLinkIsNotValid, "warning", TimeTrackLogic.PortalUrl + "Common/FormLogin.aspx");
                    return;
                }
            }

            // The labels are set on postbacks too, because the link-check block above runs only on
            // the first GET.
            this.loadLanguageResources();
        }
        catch (System.Exception ex)
        {
            // Any exception is logged with an empty message, and the page renders without an
            // alert.
            Log.Error("", ex);
        }

    }

    private void loadLanguageResources()
    {
        ButtonOk.Text = Resx.Confirm;
        txtNewPassword1.NullText = Resx.Password;
        txtNewPassword2.NullText = Resx.ConfirmationOfTheNewPassword;
    }

    protected void LinkButtonPT_Click(object sender, EventArgs e)
    {
        try
        {
            // The culture is set on the current thread for this request only; languageSession
            // keeps the choice. Each language handler swallows any exception, such as one from an
            // unknown culture name.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-PT");
            languageSession = "PT";
            this.loadLanguageResources();
        }
        catch (System.Exception)
        {
            
        }

    }
    protected void LinkButtonEN_Click(object sender, EventArgs e)
    {
        try
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            languageSession = "EN";
            this.loadLanguageResources();
        }
        catch (System.Exception)
        {
            
        }

    }
    protected void LinkButtonFR_Click(object sender, EventArgs e)
    {
        try
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            languageSession = "FR";
            this.loadLanguageResources();
        }
        catch (System.Exception)
        {
            
        }

    }
    protected void LinkButtonES_Click(object sender, EventArgs e)
    {
         try
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-ES");
            languageSession = "ES";
            this.loadLanguageResources();
        }
       catch (System.Exception)
        {
            
        }

    }
    /// <summary>
    /// Despite its name, this handler submits the new password for the reset request held in
    /// session.
    /// </summary>
    protected void cmdLogin_Click(object sender, EventArgs e)
    {
        try
        {
            if (txtNewPassword1.Text == "")
            {
                this.ShowAlertBox(Resx.YouHaveToFillInTheNewPasswordField, "warning", "");
                return;
            }
            if (txtNewPassword2.Text == "")
            {
                this.ShowAlertBox(Resx.YouHaveToFillInTheFieldOfTheNewPasswordConfirmation, "warning", "");
                return;
            }
            if (txtNewPassword1.Text != txtNewPassword2.Text)
            {
                this.ShowAlertBox(Resx.ConfirmationOfTheNewPassordIsNotCorrect, "warning", "");
                return;
            }
            Regex reg = new Regex(TimeTrackLogic.Logic.Parameters.ParametersDto.PortalPasswordRegex);
            if (!reg.IsMatch(txtNewPassword1.Text))
            {
                this.ShowAlertBox(Resx.ThePasswordDoesNotMeetTheMinimumSecurityRequirements, "warning", "");
                return;
            }
            // The user id comes from the row cached in session at first load, not from the reread.
            // If the session no longer holds that row, this line throws and the outer catch only
            // logs it.
            string idUsers = dtUsersPasswordRequestChange.Rows[0]["idUsers"].ToString();
            // The request is reread by the session id, with the same used flag and 30-minute rule,
            // so a link used or expired since the page was opened is rejected here.
            DataTable dtRequestNow = TimeTrackLogic.Logic.DbMethods.GetUsersPasswordRequestChange(idUsersPasswordRequestChange);
            if (dtRequestNow == null || dtRequestNow.Rows.Count == 0
                || Convert.ToBoolean(dtRequestNow.Rows[0]["passwordChanged"])
                || !(Convert.ToDateTime(dtRequestNow.Rows[0]["createdAt"]).AddMinutes(30) > DateTime.Now))
            {
                Log.Debug("password request no longer valid");
                this.ShowAlertBox(Resx.TheLinkIsNotValid, "warning", TimeTrackLogic.PortalUrl + "Common/FormLogin.aspx");
                return;
            }
            // The password is changed before the request is marked used. A -1 result therefore
            // leaves the request open, and it can be retried within its window.
            int success = TimeTrackLogic.Logic.DbMethods.changeUsersPass(idUsers, txtNewPassword1.Text);
            if (success == -1) {
                this.ShowAlertBox(Resx.ThereWasAnErrorChangingThePassword, "error", "");
                return;
            }

            string pt = string.Format(time.track.logic.Shared.Rm_GetString("EditPassword", "PT"));
            string en = string.Format(time.track.logic.Shared.Rm_GetString("EditPassword", "EN"));
            string fr = string.Format(time.track.logic.Shared.Rm_GetString("EditPassword", "FR"));
            string es = string.Format(time.track.logic.Shared.Rm_GetString("EditPassword", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", pt, en, fr, es, idUsers, "Portal");

            // Marking the request used makes both the first-load check and the recheck above
            // reject this link from now on.
            TimeTrackLogic.Logic.DbMethods.UpdateUsersPasswordRequestChange(idUsersPasswordRequestChange, true);

            this.ShowAlertBox(Resx.PasswordChangedSuccessfully, "success", TimeTrackLogic.PortalUrl + "Common/FormLogin.aspx");
        }
        catch (System.Exception ex)
        {
            Log.Error("cmdLogin_Click: ", ex);
        }
    }

    protected void TextBoxLogin_TextChanged(object sender, EventArgs e)
    {

    }

    #region Session Properties
    /// <summary>
    /// Session.Add replaces any value already stored under the key, and the getter returns null
    /// when the key is absent. These keys are shared by every page in the same session.
    /// </summary>
    public string idUsersPasswordRequestChange
    {
        set { Session.Add("idUsersPasswordRequestChange", value); }
        get
        {
            if (Session["idUsersPasswordRequestChange"] != null)
            {
                return (string)Session["idUsersPasswordRequestChange"];
            }
            else
            {
                return null;
            }
        }
    }
    /// <summary>
    /// The client is kept in session so that later requests reuse the value read from the query
    /// string.
    /// </summary>
    public string client
    {
        set { Session.Add("client", value); }
        get
        {
            if (Session["client"] != null)
            {
                return (string)Session["client"];
            }
            else
            {
                return null;
            }
        }
    }
    /// <summary>
    /// The whole request table is kept in session so the submit can read idUsers without querying
    /// again.
    /// </summary>
    public DataTable dtUsersPasswordRequestChange
    {
        set { Session.Add("dtUsersPasswordRequestChange", value); }
        get
        {
            if (Session["dtUsersPasswordRequestChange"] != null)
            {
                return (DataTable)Session["dtUsersPasswordRequestChange"];
            }
            else
            {
                return null;
            }
        }
    }
    #endregion

}
