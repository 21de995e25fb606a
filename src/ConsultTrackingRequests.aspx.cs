/*
 * Shows tracking requests for the chosen employees within a date range and caches the result in
 * the session-backed dtTrackingRequest, which every page load binds to the grid. A first load
 * writes a view audit, clears the cache and fills the date pickers from the filter dates saved in
 * EmployeeDetails. The consult button audits the search and calls GetTable. GetTable validates the
 * input, saves the dates back as filters, queries, binds and reports when nothing is found. Users
 * whose role has OnlyIsDataBool set only ever see their own employee's requests.
 */
using System;
using System.Drawing;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using TimeLogic;
using DevExpress.Web;
using DevExpress.XtraPrinting;
using Image = System.Web.UI.WebControls.Image;
using Shared = time.track.logic.Shared;

public partial class ConsultTrackingRequests : BasePageExtended
{
protected void Page_Load(object sender, EventArgs e)
    {
        // When access fails, the rest of the load is skipped.
        if(!ValidateUserAccess()) return;
		loadLanguageResources();

		if(!IsCallback && !IsPostBack) {
				
				// The view audit is written once per visit, in four languages.
				var ptStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("TrackingRequests", "PT"));
				var enStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("TrackingRequests", "EN"));
				var frStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("TrackingRequests", "FR"));
				var esStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("TrackingRequests", "ES"));

				TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", ptStringDetail, enStringDetail, frStringDetail, esStringDetail, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

				dtTrackingRequest = null;

				// Restores the last used filter dates, which GetTable saves after a valid search.
				ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
				ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

				// Users with this role only query their own requests, so the selector is hidden.
				if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool){
					SelectionTree.DdNodes.Visible = false;
					ASPxLabelDepartamento.Visible = false;
				}

        }
        // Binds on every request, including a first load where the cache is null and the grid is
        // empty.
        ASPxGridView1.KeyFieldName = "idTrackingRequests";
        ASPxGridView1.DataSource = dtTrackingRequest;
				ASPxGridView1.DataBind();

	}

  	void loadLanguageResources()
	{
		// Use the simplified approach for page title and breadcrumbs
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Time, time.track.logic.Resources.Localization.Resx.TrackingRequests);
        
		// Set active menu items using the simplified helper method
		SetActiveMenuItems("ParentTime", "TrackingRequests");
				
		// Configure grid using the simplified helper method
        ConfigureGridResources(ASPxGridView1);


		// Page header
		PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.TrackingRequests;

        // Labels
        ASPxLabelDepartamento.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";
        ASPxLabel3.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";

        // Buttons
        ASPxButton2.Text = time.track.logic.Resources.Localization.Resx.Consult;
        
        // Checkboxes
        ASPxCheckBoxSearchByOccurenceDate.Text = time.track.logic.Resources.Localization.Resx.SearchByDateOccurrence;


    }

    protected void ASPxCheckBoxFilter_CheckedChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Queries tracking requests for the chosen employees and dates, caches them and binds the
    /// grid.
    /// </summary>
    public void GetTable()
    {
        // An invalid range stops here with an error, before the cache is cleared, so the grid
        // keeps its last data.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateIsGreaterThanTheEndDate, "Error", "");
            ASPxDateEdit2.Focus();
            return;
        }

        // The dates are saved as filters only after the range passes validation.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        dtTrackingRequest = null;

        string idEmployees = "";

        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // The single employee id is wrapped in single quotes, e.g. 42 becomes '42'.
            idEmployees = string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees);
        }
        else
        {
            idEmployees = SelectionTree.GetSelectedIdEmployeesList();

            // An empty selection stops the search with a warning.
            if (idEmployees == "")
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }
        }

        var initialDate = ASPxDateEdit1.Date;
        var finalDate = ASPxDateEdit2.Date;
        // Extends the end date to the last second of that day so requests on the final day are
        // included; e.g. an end date of 10 March 00:00 becomes 10 March 23:59:59.
        finalDate = new DateTime(finalDate.Year, finalDate.Month, finalDate.Day, 23, 59, 59);

        // Always true here, since an empty selection returned earlier.
        if (idEmployees != "")
        {
            // The checkbox chooses whether the date range applies to the occurrence date.
            dtTrackingRequest = TimeTrackLogic.Logic.DbMethods.getTrackingRequestsCompleteByEmployeeAndDate(idEmployees, initialDate, finalDate, ASPxCheckBoxSearchByOccurenceDate.Checked);

        }

        ASPxGridView1.DataSource = dtTrackingRequest;
        ASPxGridView1.KeyFieldName = "idTrackingRequests";
        ASPxGridView1.DataBind();

        // A null or empty result leaves an empty grid and shows an info message.
        if (dtTrackingRequest == null || dtTrackingRequest.Rows.Count == 0)
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.DontExistDataForSelectedEmployeesAndInterval, "Info", "");
    }

    /// <summary>
    /// Records the search, with the selection text and both dates, before running it.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        var ptStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "PT"), time.track.logic.Shared.Rm_GetString("TrackingRequests", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var enStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "EN"), time.track.logic.Shared.Rm_GetString("TrackingRequests", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var frStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "FR"), time.track.logic.Shared.Rm_GetString("TrackingRequests", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var esStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "ES"), time.track.logic.Shared.Rm_GetString("TrackingRequests", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);

        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", ptStringDetail, enStringDetail, frStringDetail, esStringDetail, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        GetTable();

    }
    
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.Name == "dateApprovedRejected" || e.Column.Name == "dateDeleted")
        {
            // 1 January 1900 means no date, so such cells show blank.
            if (Convert.ToDateTime(e.Value).Equals(new DateTime(1900, 1, 1)))
            {
                e.DisplayText = " ";
            }
        }
        else if (e.Column.Name == "typeOfTracking")
        {
            // Known tracking types get localized labels; any other value keeps its raw text.
            if (e.Value.ToString() == "vacations")
            {
                e.DisplayText = time.track.logic.Resources.Localization.Resx.Vacations;
            }
            
            if (e.Value.ToString() == "absences")
            {
                e.DisplayText = time.track.logic.Resources.Localization.Resx.Absences;
            }
            
            if (e.Value.ToString() == "moviments")
            {
                e.DisplayText = time.track.logic.Resources.Localization.Resx.Movements;
            }

        }
        
    }
}
