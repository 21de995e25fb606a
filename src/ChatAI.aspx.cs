/*
 * Code-behind for a page that, once the access check passes, puts the signed-in employee's id,
 * name and photo URL into protected fields for the markup to read. A query flag switches it to a
 * popup master page.
 */
using time.track.logic;
using System;

public class ChatAI : BasePageExtended
{
    protected Guid CurrentUserId;
    protected string CurrentUserName;
    protected string CurrentUserPhoto;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxMemo ASPxMemoMessage;
    protected DevExpress.Web.ASPxButton ASPxButtonSend;

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The master page can only be changed in PreInit, so this check cannot move to Page_Load.
        if (Request.QueryString["popup"] == "true")
        {
            this.MasterPageFile = "~/MasterPages/Popups.master";
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // On a failed check the fields keep their defaults (empty Guid, null strings).
        if (!ValidateUserAccess())
        {
            return;
        }

        CurrentUserId = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;
        CurrentUserName = TimeTrackLogic.Logic.EmployeeDetails.Employee.Name;
        CurrentUserPhoto = TimeTrackLogic.GetEmployeePhotoUrl(TimeTrackLogic.Logic.EmployeeDetails.Employee);
    }
}
