/*
 * Lists schedule sequences in a grid, lets users with create rights start a new one, and deletes
 * rows while recording an audit entry. On the first request Page_Load fetches every sequence
 * through GetTable, which also stores the table in session. On postbacks and callbacks the grid
 * rebinds from that session copy instead of the database. RowDeleting removes a row through the
 * data layer, writes a four-language audit entry and then refetches the table.
 */
using DevExpress.Utils;
using DevExpress.Web;
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;

public partial class ConsultSequentialScales : BasePageExtended
{
    /// <summary>
    /// Session-backed table shared across this user's requests; the getter yields null until
    /// GetTable has run once in the session.
    /// </summary>
    public DataTable sessionSchedules2 { get { return (DataTable)Session["sessionSchedules2"]; } set { Session.Add("sessionSchedules2", value); } }

    /// <summary>
    /// Per-request field filled by GetTable; each new page instance starts with an empty table.
    /// </summary>
    DataTable sched = new DataTable();

    private void Page_Load(object sender, EventArgs e)
    {

        // Validate user authentication and access
        if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalSchedulesRead,
                              TimeTrackLogic?.fLicence?.ModuleScales ?? TimeTrackLogic?.IsCloud()))
            return;

        loadLanguageResources();

        // Only a first plain request queries the database; callbacks such as paging or delete
        // rebind from the session table, so they see the rows the user was shown.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ConsultPlanDaily");
            //user Edit Acess
            if (!(TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalSchedulesCreate)))
            {
                ButtonNew.Visible = false;
            }
            // The key field must match the column set as primary key in GetTable and the key read
            // through e.Keys in RowDeleting.
            ASPxGridView1.KeyFieldName = "idScheduleSequence";
            ASPxGridView1.DataSource = GetTable();
            ASPxGridView1.DataBind();
        }
        else
        {
            ASPxGridView1.DataSource = sessionSchedules2;
            ASPxGridView1.DataBind();
        }

        // Exposed to client script as cpEditRedirectUrl; the URL stops at the query parameter, so
        // a row key is expected to follow it.
        ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "AddSequentialScales.aspx?idScheduleSequence=";
    }

    /// <summary>
    /// Runs on every request, including callbacks, so labels and grid texts are set each time.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Schedules, Resx.SequentialScales);
        SetActiveMenuItems("ParentSchedules", "ConsultSequentialScales");

        // Configure grid resources
        ConfigureGridResources(ASPxGridView1,
                              Oids.idFunctionstimetrackPortalSchedulesUpdate,
                              Oids.idFunctionstimetrackPortalSchedulesDelete);

        PageHeaderLabel.Text = Resx.SequentialScales;
        ButtonNew.Text = Resx.New;
    }

    private DataTable GetTable()
    {
        sched = TimeTrackLogic.Logic.DbMethods.GetAllScheduleSequence();
        // An empty result gets no primary key, but it is still stored in session.
        if (sched.Rows.Count > 0)
        {
            sched.PrimaryKey = new DataColumn[] { sched.Columns["idScheduleSequence"] };
        }
        sessionSchedules2 = sched;
        return sched;
    }

    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType != GridViewRowType.Data)
            return;

        if (TimeTrackLogic == null || TimeTrackLogic.Logic == null)
            return;

        var employeeDetails = TimeTrackLogic.Logic.EmployeeDetails;
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Cancelling stops the grid from deleting from its own data source; the database row is
        // removed instead, and the grid is rebound after success.
        e.Cancel = true;
        string schedSequenceId = e.Keys["idScheduleSequence"].ToString();

        try
        {
            int result = TimeTrackLogic.Logic.DbMethods.DelScheduleSequence(schedSequenceId);
            // Any nonzero result counts as failure and skips both the audit and the refresh.
            if (result != 0)
            {
                ShowAlertBox(Resx.ErrorDeletingScaleSequential, "Error", string.Empty);
                return;
            }

            // Get schedule name for audit
            string scheduleName = "";
            // A new page instance is created per request, so the name is looked up in the table
            // kept in session state; scheduleName stays empty if no row matches.
            DataTable scheduleTable = sessionSchedules2 ?? sched;
            foreach (DataRow dr in scheduleTable.Rows)
            {
                if (dr["idScheduleSequence"].ToString() == schedSequenceId)
                {
                    scheduleName = dr["name"].ToString();
                    break;
                }
            }

            // Each description is the localized "SequentialScale" text, a space and the name; if
            // no row matched, the description ends in a trailing space.
            string ptDescription = string.Format("{0}", time.track.logic.Shared.Rm_GetString("SequentialScale", "PT") + " " + scheduleName);
            string enDescription = string.Format("{0}", time.track.logic.Shared.Rm_GetString("SequentialScale", "EN") + " " + scheduleName);
            string frDescription = string.Format("{0}", time.track.logic.Shared.Rm_GetString("SequentialScale", "FR") + " " + scheduleName);
            string esDescription = string.Format("{0}", time.track.logic.Shared.Rm_GetString("SequentialScale", "ES") + " " + scheduleName);

            TimeTrackLogic.Logic.Core.addSystemAudit(
                "4a6e396f-1d89-4f5d-b315-097aa408b858",
                ptDescription, enDescription, frDescription, esDescription,
                TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                "Portal");

            ShowAlertBox(Resx.ScaleSequentialSuccessfullyDeleted, "Success", string.Empty);
            ASPxGridView1.KeyFieldName = "idScheduleSequence";
            // Refetching updates both the grid and the session copy used by later callbacks.
            ASPxGridView1.DataSource = GetTable();
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // Failures in the delete, audit or refresh are logged with the id and shown as a
            // generic error; the grid is not rebound here.
            time.track.utils.Shared.Log.Error("Error delete scale: " + schedSequenceId, ex);
            ShowAlertBox(Resx.ErrorDeleting, "Error", string.Empty);
        }
    }

    protected void ASPxGridViewExporter1_RenderBrick(object sender, ASPxGridViewExportRenderingEventArgs e)
    {
        // Every exported cell gets a white background and 7 pt Arial; header cells are then
        // overridden with a WhiteSmoke background and black text.
        e.BrickStyle.BackColor = System.Drawing.Color.White;
        e.BrickStyle.Font = new System.Drawing.Font("Arial", 7f); //Ou qualquer outro tipo de letra

        if (e.RowType == GridViewRowType.Header)
        {
            e.BrickStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            e.BrickStyle.ForeColor = System.Drawing.Color.Black;
        }
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/SequentialScales/AddSequentialScales.aspx");
    }
}
