/*
 * Lists the clockings of every employee in the session's employee list between two dates, read
 * only. The first request records a page view, takes the dates from the session filters and
 * queries. Later postbacks and callbacks rebind the grid to the table kept in the session, so the
 * grid has data without a new query. The Consult button queries again for the chosen range.
 */
using System;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Resources.Localization;

/// <summary>
/// The clockings of the employees the user may see, for a period, read only: the start page of the
/// clockings-read function.
/// </summary>
public partial class AllMovements : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalMovimentsRead)) return;
        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Movements");
            ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            LoadData();
        }
        else if (dtAllMovements != null)
        {
            ASPxGridView1.DataSource = dtAllMovements;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.Movements);
        SetActiveMenuItems("ParentTime", "AllMovements");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = Resx.Movements;
        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";
        ASPxButtonConsult.Text = Resx.Consult;
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // An inverted range stops before querying, so the last results stay in the grid.
        if (ASPxDateEditStartDate.Date > ASPxDateEditEndDate.Date)
        {
            ShowAlertBox(Resx.TheStartDateIsGreaterThanTheEndDate, "Error");
            return;
        }
        LoadData();
    }

    private void LoadData()
    {
        string idsEmployees = string.Join(",", TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.Select(x => x.IdEmployees));
        // The end is stretched to the last second of the end day: end day D becomes D at 23:59:59,
        // so that whole day's clockings are included.
        dtAllMovements = TimeTrackLogic.Logic.DbMethods.GetEmployeeAllMovimentsByListIdEmployeesAndInterval(idsEmployees,
            ASPxDateEditStartDate.Date.Date, ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1));
        ASPxGridView1.DataSource = dtAllMovements;
        ASPxGridView1.DataBind();
    }
}
