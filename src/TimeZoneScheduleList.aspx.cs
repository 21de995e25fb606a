/*
 * Lists weekly schedule records in a grid, caching them in session under "TimeZoneList". The first
 * GET loads them from the database; postbacks and callbacks rebind from the cached copy. Inline
 * edits and deletes go straight to the database and are followed by a reload. Full editing happens
 * on the details page, reached through a URL that is passed to client script.
 */
using DevExpress.Web;
using DevExpress.Web.Data;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Shared = time.track.logic.Shared;

public class TimeZoneScheduleList : BasePageExtended
{
    private string option;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ButtonNew;
    protected DevExpress.Web.ASPxGridView ASPxGridView1;
    protected DevExpress.Web.GridViewCommandColumnCustomButton seeButton;
    protected DevExpress.Web.GridViewCommandColumnCustomButton gridEditButton;
    protected DevExpress.Web.GridViewCommandColumnCustomButton deleteButton;
    protected GenericExport btnExport;
    /// <summary>
    /// Lives in session so callbacks can rebind without querying again; it is null until GetData
    /// has run in the session.
    /// </summary>
    public List<TimeZoneDto> TimeZoneList
    {
        get { return (List<TimeZoneDto>)Session["TimeZoneList"]; }
        set { Session.Add("TimeZoneList", value); }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        option = Request.QueryString["option"] != null ? Request.QueryString["option"] : "0";
        Guid idFunction = option == "1" ? Oids.idFunctionsPortalAccessVisitorsWeeklySchedule : option == "2" ? Oids.idFunctionsPortalAccessSportWeekSchedule : Oids.idFunctionsPortalAccessAccessControlWeeklySchedule;
        bool licenceModule = option == "1" ? TimeTrackLogic?.fLicence?.ModuleVisitors ?? false : option == "2" ? TimeTrackLogic?.fLicence?.ModuleSport ?? false : true;
        if (!ValidateUserAccess(idFunction, licenceModule))
        {
            return;
        }

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("WeeklySchedule");
            GetData();
        }
        else
        {
            // The grid's DataSource does not survive a postback, so it is rebound before the grid
            // handles its events.
            BindGridView();
        }

        // Exposed to client script as cpEditRedirectUrl; it ends at "id=" so a row key can be
        // appended.
        ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "TimeZoneScheduleDetails.aspx?option=" + option + "&id=";
    }

    private void GetData()
    {
        // Replaces the session copy with fresh database data and then rebinds.
        TimeZoneList = TimeTrackLogic.Logic.Database.GetAllTimeZoneDto(false);
        BindGridView();
    }

    private void loadLanguageResources()
    {
        PageHeaderLabel.Text = Resx.WeeklySchedule;

        if (option == "1")
        {
            UpdateBreadcrumbText(Resx.Visitors, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentVisitors", "VisitorsWeeklySchedule");
        }
        else if (option == "2")
        {
            UpdateBreadcrumbText(Resx.Sport, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentSport", "SportWeeklySchedule");
        }
        else
        {
            UpdateBreadcrumbText(Resx.AccessManagement, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentAccessControl", "WeeklySchedule");
        }

        ButtonNew.Text = Resx.New;

        ConfigureGridResources(ASPxGridView1);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeZoneList;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        // Cancelling stops the grid's own delete; the record is deleted here and the list is
        // reloaded.
        e.Cancel = true;
        try
        {
            // An unparsable key shows the error alert and deletes nothing.
            if (Guid.TryParse(e.Keys["IdTimeZones"].ToString(), out var id))
            {
                TimeTrackLogic.Logic.Database.DeleteTimeZoneDto(id);
                ShowAlertBox(Resx.SuccessfullyDeleted, "Success");
                GetData();
            }
            else
            {
                ShowAlertBox(Resx.ErrorDeleting, "Error");
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error("Error delete: " + ex.Message, ex);
            ShowAlertBox(Resx.ErrorDeleting, "Error");
        }
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/AccessControl/TimeZoneScheduleDetails.aspx?option=" + option);
    }

    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["IdTimeZones"];
        // Changes go to the cached object, which is then saved. If the key is not in the cached
        // list, nothing is saved, but the editor still closes.
        var dto = TimeZoneList?.FirstOrDefault(x => x.IdTimeZones == id);
        if (dto != null)
        {
            dto.Name = e.NewValues["Name"].ToString();
            dto.Active = SharedUtils.GetBool(e.NewValues["Active"], true);
            TimeTrackLogic.Logic.Database.UpdateTimeZoneDto(dto);
        }
        // Cancelling plus CancelEdit closes the editor, and the reload shows stored values, since
        // the update result is not checked.
        e.Cancel = true;
        this.ASPxGridView1.CancelEdit();
        GetData();
    }

    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        ValidateRequiredFields((ASPxGridView)sender, e, new string[] { "Name", "Active" }, "Campo obrigatório");
    }
}
