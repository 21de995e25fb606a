/*
 * Lists the signed-in employee's mailbox messages in a grid and lets them mark a message as read.
 * Every request reloads the table through loadGrid, with the show-read checkbox passed as a filter
 * flag, while the four-language page-view audit is written only on the first, non-callback load.
 * Row preparation hides the mark-read button on rows whose readed value is 1, and that button's
 * command marks the message with the given id and reloads.
 */
using DevExpress.Web;
using System;
using System.Web.SessionState;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;


public partial class MailBox : BasePageExtended
{
    private DataTable dtMailBox;
    private void Page_Load(object sender, EventArgs e)
    {
        // Validar acesso ao utilizador
        if (!ValidateUserAccess(null, null)) return;
        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            string resourceStrInformation = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("MailBox", "PT"));
            string resourceStrInformationEN = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("MailBox", "EN"));
            string resourceStrInformationFR = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("MailBox", "FR"));
            string resourceStrInformationES = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("MailBox", "ES"));

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", resourceStrInformation, resourceStrInformationEN, resourceStrInformationFR, resourceStrInformationES,
                TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        }
            // The grid is reloaded and bound on every request, postbacks and callbacks included,
            // so it always has a data source when row events run.
            loadGrid();
            ASPxGridView1.KeyFieldName = "idMailBox";
            ASPxGridView1.DataSource = this.dtMailBox;
            ASPxGridView1.DataBind();
    }
    private void loadLanguageResources()
    {
        //Menu
        UpdateBreadcrumbText("", "");
        SetActiveMenuItems("", "");

        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = Resx.MailBox;
        ASPxCheckBoxShowReaded.Text = Resx.ShowMessagesRead;
    }
    private void loadGrid()
    {
        try
        {
            // Messages are filtered by the signed-in employee's id, and the checkbox state decides
            // whether read messages are included; if the call throws, the error is logged and
            // dtMailBox keeps its earlier value.
            dtMailBox = TimeTrackLogic.Logic.DbMethods.GetMailBox(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), ASPxCheckBoxShowReaded.Checked, -1);
            ASPxGridView1.DataSource = this.dtMailBox;
            ASPxGridView1.KeyFieldName = "idMailBox";
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("GetTable erro:" + ex);
        }
    }
    protected void ButtonReaded_Command(object sender, CommandEventArgs e)
    {
        try
        {
            // The command argument carries the message id; a failure while marking or reloading is
            // logged, and the grid keeps its current content.
            var id = e.CommandArgument.ToString();
            TimeTrackLogic.Logic.DbMethods.UpdateMailBoxReaded(id);
            loadGrid();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("", ex);
        }
    }
    protected void ASPxCheckBoxShowReaded_CheckedChanged(object sender, EventArgs e)
    {
        // Toggling the checkbox reloads straight away, since the flag is only read inside
        // loadGrid.
        loadGrid();
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        // The button is looked up before the row-type check, and it is only used for data rows
        // after that check passes.
        var button = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["readed"] as GridViewDataColumn, "ButtonReaded");
        if (e.RowType != GridViewRowType.Data || TimeTrackLogic is null || TimeTrackLogic.Logic is null || TimeTrackLogic.Logic.EmployeeDetails is null)  {  return; }
        e.Row.Height = Unit.Pixel(34);
        // Only a stored value of exactly 1 hides the button; any other number leaves it visible so
        // the message can still be marked as read.
        if (Convert.ToInt32(e.GetValue("readed")) == 1)
        {
            button.Visible = false;
        }
        else
        {
            button.Visible = true;
        }


    }
}
