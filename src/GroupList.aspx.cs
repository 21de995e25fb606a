/*
 * Backs a page that lists, adds, edits and deletes groups for the access-control, visitors or
 * sport variant chosen by the "option" query value. Groups are loaded into session on the first
 * request and the grid is bound to that list on every request. Each grid edit writes to the
 * database and then changes the session list. It then cancels the grid's own data operation and
 * rebinds, so the grid always shows the session copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static time.track.utils.Shared;
using DevExpress.Web.Data;
using DevExpress.XtraPrinting;
using DevExpress.Web;
using Newtonsoft.Json;
using Calendar = System.Web.UI.WebControls.Calendar;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Web.UI;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using System.Web.UI.WebControls.Expressions;

public partial class GroupList : BasePageExtended
{
    #region Private Properties

    /// <summary>
    /// Session copy of all groups, loaded only on the first request; the grid handlers change it in
    /// step with each database call.
    /// </summary>
    public List<GroupDto> GroupListDto
    {
        get { return (List<GroupDto>)Session["GroupListDto"]; }
        set { Session.Add("GroupListDto", value); }
    }

    private string option;

    #endregion Private Properties

    #region Events

    /// <summary>
    /// Any exception here is logged and not rethrown, so the page can still render without its
    /// data.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try

        {            
            option = Request.QueryString["option"] != null ? Request.QueryString["option"] : "0";

            Guid selectedFunctionId =
                option == "1" ? Oids.idFunctionsPortalAccessVisitorsGroups :
                option == "2" ? Oids.idFunctionsPortalAccessSportGroups :
                Oids.idFunctionsPortalAccessAccessControlGroups;

            bool hasModuleAccess =
                option == "1" ? (TimeTrackLogic?.fLicence?.ModuleVisitors ?? false) :
                option == "2" ? (TimeTrackLogic?.fLicence?.ModuleSport ?? false) :
                true;

            if (!ValidateUserAccess(selectedFunctionId, hasModuleAccess)) return;

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Groups");

                // Groups are fetched only on the first request; later requests keep using the
                // session list, so changes made elsewhere appear only after a fresh visit.
                GroupListDto = TimeTrackLogic.Logic.Database.GetAllGroupDto(false);
            }

            // Binding on every request, postbacks included, gives the grid's row events the data
            // they need to find keys and values.
            BindGridView();
        }
        catch (Exception exc)
        {
            Log.Error(exc.Message, exc);
        }
    }

    #endregion Events

    #region Methods

    private void loadLanguageResources()
    {
        PageHeaderLabel.Text = Resx.Groups;

        if (option == "1")
        {
            this.UpdateBreadcrumbText(Resx.Visitors, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentVisitors", "VisitorsGroups");
        }
        else if(option == "2")
        {
            this.UpdateBreadcrumbText(Resx.Sport, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentSport", "SportGroups");
        }
        else
        {
            this.UpdateBreadcrumbText(Resx.AccessManagement, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentAccessControl", "Groups");
        }


        this.ConfigureGridResources(this.ASPxGridView1);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = GroupListDto;
        ASPxGridView1.DataBind();
    }

    #endregion Methods

    #region Grid Events

    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        // Description and Code default to empty, Enable to true and the entry limits to 0 when the
        // form leaves them empty; Name is read directly, relying on row validation to require it.
        var validGroup = new GroupDto()
        {
            Name = e.NewValues["Name"].ToString(),
            Description = e.NewValues["Description"] != null ? e.NewValues["Description"].ToString() : string.Empty,
            Code = e.NewValues["Code"] != null ? e.NewValues["Code"].ToString() : string.Empty,
            Enable = SharedUtils.GetBool(e.NewValues["Enable"], true),
            DaillyEntries = SharedUtils.GetInt(e.NewValues["DaillyEntries"], 0),
            WeekEntries = SharedUtils.GetInt(e.NewValues["WeekEntries"], 0),
        };
        TimeTrackLogic.Logic.Database.AddGroupDto(validGroup);
        GroupListDto.Add(validGroup);

        // The grid is bound to a list rather than a data source control, so its own insert is
        // cancelled after the manual one and the edit form is closed before rebinding.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdGroups"];
        var groupToRemove = GroupListDto.FirstOrDefault(x => x.IdGroups == id);

        // A key not in the session list leaves the database untouched.
        if (groupToRemove != null)
        {
            TimeTrackLogic.Logic.Database.DeleteGroupDto(id);
            GroupListDto.Remove(groupToRemove);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdGroups"];
        var groupToUpdate = GroupListDto.FirstOrDefault(x => x.IdGroups == id);
        // The session object is changed in place before being saved, so the grid shows the new
        // values even before the list is reloaded.
        if(groupToUpdate != null)
        {
            groupToUpdate.Name = e.NewValues["Name"].ToString();
            groupToUpdate.Description = e.NewValues["Description"] != null ? e.NewValues["Description"].ToString() : string.Empty;
            groupToUpdate.Code = e.NewValues["Code"] != null ? e.NewValues["Code"].ToString() : string.Empty;
            groupToUpdate.Enable = SharedUtils.GetBool(e.NewValues["Enable"], true);
            groupToUpdate.DaillyEntries = SharedUtils.GetInt(e.NewValues["DaillyEntries"], 0);
            groupToUpdate.WeekEntries = SharedUtils.GetInt(e.NewValues["WeekEntries"], 0);
            TimeTrackLogic.Logic.Database.UpdateGroupDto(groupToUpdate);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        // Name and Code must be filled in before the inserting or updating handlers run.
        ValidateRequiredFields((ASPxGridView)sender, e, new[] { "Name", "Code" }, "Campo obrigatório");
    }

    // This is for removing via checkbox
    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // Reads the key of each ticked row, which may include rows on other grid pages.
            var listOfIds = ASPxGridView1.GetSelectedFieldValues("IdGroups");
            if(listOfIds.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }

            // Each id is deleted only if it is still in the session list; the success message is
            // shown even when none were found.
            foreach(object selectedId in listOfIds)
            {
                Guid idToDelete = Guid.Parse(selectedId.ToString());
                var groupToDelete = GroupListDto.FirstOrDefault(x => x.IdGroups == idToDelete);
                if (groupToDelete != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteGroupDto(idToDelete);
                    GroupListDto.Remove(groupToDelete);
                }
            }
            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.Groups), "Success");
            BindGridView();
        }
        catch (Exception exc)
        {
            Log.Error("Error delete! ", exc);
        }
    }

    #endregion Grid Events
}
