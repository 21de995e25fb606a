/*
 * Lets a signed-in user change their own password. The page load checks access, then on the first
 * request only records a page-view audit, sets the localized labels and warns when the account
 * must replace its default password. The save handler checks the three fields in order and
 * confirms the old password by looking the user up with it. It then checks that the confirmation
 * matches and that the new password fits the configured pattern before storing it. On success it
 * shows a message that leads to the home URL and writes a system audit entry with the change text
 * in four languages.
 */
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.Web.Data;
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using time.track.logic.Resources.Localization;

public partial class Common_EditAcount : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A failed access check ends the whole load, so neither the audit nor the label setup runs
        // for that request.
        if (!ValidateUserAccess())
        {
            return;
        }

        // The audit, the labels and the default-password warning are set only on the initial
        // request, not on postbacks or callbacks.
        if (IsCallback == false && IsPostBack == false)
        {
            AddViewPageAudit("ChangePassword");

            this.loadLanguageResources();

            if (TimeTrackLogic.Logic.EmployeeDetails.User.ChangePasswordNextLogin == true)
            {
                this.ShowAlertBox(Resx.OnFirstUseYouHaveToChangeTheDefaultPasswordEnterTheRequestedData, "Info", "");
            }
        }


    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.ChangePassword);
        SetActiveMenuItems("ParentSettings", "ChangePassword");

        // header
        PageHeaderLabel.Text = Resx.ChangePassword;

        // body        
        LabelOldPass.Text = Resx.OldPassword + ":";
        LabelPassword.Text = Resx.NewPassword + ":";
        Label1.Text = Resx.ConfirmationOfTheNewPassword + ":";
        
        ASPxButtonSave.Text = Resx.Save;
    }

    protected void ButtonSave_Click(object sender, EventArgs e)
    {
       
        if (txtOldPass.Text == "")
        {
            ShowAlertBox(Resx.YouHaveToFillInTheOldPasswordField, "Warning", "");
            return;
        }
        if (txtNewPassword1.Text == "")
        {
            ShowAlertBox(Resx.YouHaveToFillInTheNewPasswordField, "Warning", "");
            return;
        }

        if (txtNewPassword2.Text == "")
        {
            ShowAlertBox(Resx.YouHaveToFillInTheFieldOfTheNewPasswordConfirmation, "Warning", "");
            return;
        }

        // The old password is verified by looking up a user row that matches both the current
        // username and the typed password. A null table and an empty table are both reported as a
        // wrong old password.
        DataTable u = TimeTrackLogic.Logic.DbMethods.getUsers(TimeTrackLogic.Logic.EmployeeDetails.User.Username, txtOldPass.Text);
        if (u == null)
        {
            ShowAlertBox(Resx.TheOldPasswordEnteredIsWrong, "Warning", "");
            return;
        }
        if (u.Rows.Count == 0)
        {
            ShowAlertBox(Resx.TheOldPasswordEnteredIsWrong, "Warning", "");
            return;
        }

        // This runs after the old-password lookup, so a wrong old password is reported first even
        // when the confirmation also differs.
        if (txtNewPassword1.Text != txtNewPassword2.Text)
        {
            ShowAlertBox(Resx.ConfirmationOfTheNewPassordIsNotCorrect, "Warning", "");
            return;
        }

        // The pattern comes from the portal parameters. IsMatch succeeds if any part of the text
        // matches, so only an anchored pattern constrains the whole password.
        Regex reg = new Regex(TimeTrackLogic.Logic.Parameters.ParametersDto.PortalPasswordRegex);
        if (!reg.IsMatch(txtNewPassword1.Text))
        {
            ShowAlertBox(Resx.ThePasswordDoesNotMeetTheMinimumSecurityRequirements, "Warning", "");
            return;
        }

        // Only -1 is treated as failure; any other return value counts as success.
        int er = TimeTrackLogic.Logic.DbMethods.changeUsersPass(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), txtNewPassword1.Text);

        if (er == -1)
        {
            ShowAlertBox(Resx.ThereWasAnErrorChangingThePassword, "Error", "");
            return;
        }
        else
        {
            ShowAlertBox(Resx.PasswordChangedSuccessfully, "Success", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);

            // With no arguments, string.Format only collapses doubled braces, and it throws if the
            // text holds a placeholder.
            string pt = string.Format(time.track.logic.Shared.Rm_GetString("EditPassword", "PT"));
            string en = string.Format(time.track.logic.Shared.Rm_GetString("EditPassword", "EN"));
            string fr = string.Format(time.track.logic.Shared.Rm_GetString("EditPassword", "FR"));
            string es = string.Format(time.track.logic.Shared.Rm_GetString("EditPassword", "ES"));
            // The audit is tagged with the current user's id and the "Portal" source, and it is
            // written after the success alert has been queued.
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        }
    }

}
