/*
 * Lists access schedules in an editable grid for one of three areas chosen by the option query
 * value: "1" visitors, "2" sport, and anything else access control. The full schedule list is read
 * once on the first request and kept in Session, and every later request binds the grid to that
 * copy. The insert, update and delete handlers write each change to the database, mirror it in the
 * Session list, cancel the grid's own data operation and rebind. A separate button deletes all
 * selected rows the same way.
 */
using DevExpress.Data;
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class AccessSchedulesList : BasePageExtended
{
    #region Properties

    /// <summary>
    /// Every edit handler changes both the database and this list, so the grid matches stored data
    /// without reloading it.
    /// </summary>
    public List<AccessScheduleDto> AccessScheduleList
    {
        get { return (List<AccessScheduleDto>)Session["AccessScheduleList"]; }
        set { Session.Add("AccessScheduleList", value); }
    }

    #endregion

    #region Variables

    private string option;

    #endregion

    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any failure here, including in the access check or binding, is only logged, and the page
        // renders with whatever was set before the exception.
        try
        {
            option = Request.QueryString["option"] != null ? Request.QueryString["option"] : "0";
            Guid idFunctionPortal = option == "1" ? Oids.idFunctionsPortalAccessVisitorsDailySchedule : option == "2" ? Oids.idFunctionsPortalAccessSportDailySchedule : Oids.idFunctionsPortalAccessAccessControlDailySchedule;
            if (!ValidateUserAccess(idFunctionPortal, option == "1" ? TimeTrackLogic?.fLicence?.ModuleVisitors ?? false : option == "2" ? TimeTrackLogic?.fLicence?.ModuleSport ?? false : true)) return;
            loadLanguageResources();
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("DailySchedule");
                AccessScheduleList = TimeTrackLogic.Logic.Database.GetAllAccessScheduleDto(false);
            }
            // Binding runs on every request so that paging, sorting and edit-form callbacks work
            // against the Session copy.
            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }
    /// <summary>
    /// Carrega os recursos de idioma para a página.
    /// </summary>
    private void loadLanguageResources()
    {
        PageHeaderLabel.Text = Resx.DailySchedule;

        if (option == "1")
        {
            UpdateBreadcrumbText(Resx.Visitors, PageHeaderLabel.Text);
            SetActiveMenuItems(parentMenu: "ParentVisitors", childMenu: "VisitorsDailySchedule");

        }
        else if (option == "2")
        {
            UpdateBreadcrumbText(Resx.Sport, PageHeaderLabel.Text);
            SetActiveMenuItems(parentMenu: "ParentSport", childMenu: "SportDailySchedule");
        }
        else
        {
            UpdateBreadcrumbText(Resx.AccessManagement, PageHeaderLabel.Text);
            SetActiveMenuItems(parentMenu: "ParentAccessControl", childMenu: "DailySchedule");
        }

        ConfigureGridResources(ASPxGridView1);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Faz o bind do GridView com a lista de dados 
    /// </summary>
    private void BindGridView()
    {
        ASPxGridView1.DataSource = AccessScheduleList;
        ASPxGridView1.DataBind();
    }

    #endregion

    #region Events

    /// <summary>
    /// DevExpress raises RowValidating first, so Name is present here. Description and Code become
    /// empty strings when left blank.
    /// </summary>
    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        var newLabor = new AccessScheduleDto
        {
            Name = e.NewValues["Name"].ToString(),
            Description = e.NewValues["Description"] != null ? e.NewValues["Description"].ToString() : string.Empty,
            Code = e.NewValues["Code"] != null ? e.NewValues["Code"].ToString() : string.Empty,
            Enable = SharedUtils.GetBool(e.NewValues["Enable"], true),
            Start = SharedUtils.GetDateTime(e.NewValues["Start"], false),
            Stop = SharedUtils.GetDateTime(e.NewValues["Stop"], SharedUtils.GetEndDay(DateTime.Now)),

        };
        // The database write comes before the list change, so if it throws, the Session list stays
        // unchanged.
        TimeTrackLogic.Logic.Database.AddAccessScheduleDto(newLabor);
        AccessScheduleList.Add(newLabor);

        // Cancelling stops the grid from inserting into its List data source itself. CancelEdit
        // closes the edit form, and the rebind shows the new row.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    /// <summary>
    /// A key that is not in the Session list is neither deleted from the database nor removed, but
    /// the grid is still rebound.
    /// </summary>
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdAccessSchedules"];
        var lab = AccessScheduleList.FirstOrDefault(x => x.IdAccessSchedules == id);
        if (lab != null)
        {
            TimeTrackLogic.Logic.Database.DeleteAccessScheduleDto(id);
            AccessScheduleList.Remove(lab);
        }
        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdAccessSchedules"];
        // The found object is edited in place, so the Session list already holds the new values
        // when UpdateAccessScheduleDto saves it.
        var existingLabor = AccessScheduleList.FirstOrDefault(x => x.IdAccessSchedules == id);
        if (existingLabor != null)
        {
            existingLabor.Name = e.NewValues["Name"].ToString();
            existingLabor.Description = e.NewValues["Description"] != null ? e.NewValues["Description"].ToString() : string.Empty;
            existingLabor.Code = e.NewValues["Code"] != null ? e.NewValues["Code"].ToString() : string.Empty;
            existingLabor.Enable = SharedUtils.GetBool(e.NewValues["Enable"], true);
            existingLabor.Start = SharedUtils.GetDateTime(e.NewValues["Start"], false);
            existingLabor.Stop = SharedUtils.GetDateTime(e.NewValues["Stop"], SharedUtils.GetEndDay(DateTime.Now));

            TimeTrackLogic.Logic.Database.UpdateAccessScheduleDto(existingLabor);
        }
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        // Errors on these four fields keep the edit form open and prevent RowInserting and
        // RowUpdating from running.
        ValidateRequiredFields((ASPxGridView)sender, e, new[] { "Name", "Code", "Start", "Stop" }, "Campo obrigatório");
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            var selectedRows = ASPxGridView1.GetSelectedFieldValues("IdAccessSchedules");
            if (selectedRows.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }

            // Example: with three rows selected and one id missing from the Session list, two
            // database deletes run, and the success alert is still shown.
            foreach (var row in selectedRows)
            {
                var idToDelete = Guid.Parse(row.ToString());
                var itemToDelete = AccessScheduleList.FirstOrDefault(x => x.IdAccessSchedules == idToDelete);
                if (itemToDelete != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteAccessScheduleDto(idToDelete);
                    AccessScheduleList.Remove(itemToDelete);
                }
            }

            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.BreakTypes), "Success");
            BindGridView();
        }
        catch (Exception ex)
        {
            // The user gets no alert here, and rows deleted before the failure stay deleted.
            Log.Error("Error delete! ", ex);
        }
    }
    #endregion
}
