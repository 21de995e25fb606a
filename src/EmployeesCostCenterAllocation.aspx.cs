/*
 * Lets a user list employees' cost-center allocations for a date range in a grid and delete single
 * entries. Page_Load checks access, and on the first request it sets labels, records an audit and
 * fills the date editors from the stored filters. On every request it then binds the grid from the
 * shared TimeTrackLogic.GridDataTable. The consult button validates the dates and calls GetTable
 * to refill that table, and the delete command also calls GetTable after removing an entry.
 */
using time.track.logic;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using DevExpress.Web;
using System.Collections.Generic;
using Resx = time.track.logic.Resources.Localization.Resx;
using System.Linq;
using time.track.logic.Dtos;
using System.Web.UI.WebControls.WebParts;

public partial class EmployeesCostCenterAllocation : BasePageExtended
{
    void Page_Load(object sender, EventArgs e)
    {
        // When access fails the method returns before binding, so the grid gets no data.
        if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalEmployeesCostCenterAllocation))
            return;

        if (!IsCallback && !IsPostBack)
        {
            loadLanguageResources();

            
            AddViewPageAudit("EmployeesCostCenterAllocation");

            InitData();
        }

        // This runs on every request, including callbacks and postbacks, so the grid is always
        // bound from whatever GridDataTable currently holds.
        BindGridDataTable(ASPxGridView1);
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, "Alocação centros de custo");
        SetActiveMenuItems("ParentEmployees", "EmployeesCostCenterAllocation");

        PageHeaderLabel.Text = "Alocação centros de custo";
        ASPxLabelDepartments.Text = Resx.Departments + ":";
        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";
        ASPxButtonConsult.Text = Resx.Consult;

        ConfigureGridResources(ASPxGridView1);
    }

    private void GetTable()
    {

        // The table is cleared before querying, so if no employee is selected the shared state
        // holds an empty table instead of the earlier results.
        TimeTrackLogic.GridDataTable = new DataTable();

        // The chosen dates are saved back to the filters, and InitData reads them to prefill the
        // editors when the page next opens.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEditStartDate.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEditEndDate.Date;
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // With the OnlyIsDataBool role, only the logged-in employee's id is queried.
            TimeTrackLogic.GridDataTable = TimeTrackLogic.Logic.DbMethods.GetEmployeesCostCenterAllocation(TimeTrackLogic.LoggedIdEmployees.ToString(), ASPxDateEditStartDate.Date.Date, SharedUtils.GetEndDay(ASPxDateEditEndDate.Date));
        }
        else
        {
            List<TreeDto> lstIdsDeps = GetSelectedItems(SelectionTree.TreeDeps, time.track.utils.Enums.TreeChildType.Employee);

            if (lstIdsDeps.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }
            // Each id is quoted and the ids are joined, so A and B become 'A', 'B'.
            TimeTrackLogic.GridDataTable = TimeTrackLogic.Logic.DbMethods.GetEmployeesCostCenterAllocation(string.Join(", ", lstIdsDeps.Select(dto => string.Format("'{0}'", dto.Id))), ASPxDateEditStartDate.Date.Date, SharedUtils.GetEndDay(ASPxDateEditEndDate.Date));
        }

        if (TimeTrackLogic.GridDataTable.Rows.Count == 0)
        {
            ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info", "");
        }
        BindGridDataTable(ASPxGridView1);

    }

    private void InitData()
    {


        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {

            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            ASPxLabelDepartments.Visible = false;

            SelectionTree.DdNodes.Visible = false;
        }
         
        // The table is cleared so the first load shows an empty grid, because Page_Load binds it
        // right after InitData.
        TimeTrackLogic.GridDataTable = null;
        ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
        

    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // Only a start date later than the end date is rejected, so equal dates pass.
        if (this.ASPxDateEditStartDate.Date > this.ASPxDateEditEndDate.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        GetTable();
    }

    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        try
        {
            string idAll = e.CommandArgument.ToString();
            // The command argument is the id to delete. If the delete fails, the error is logged
            // and GetTable is skipped, so the grid is not refreshed.
            TimeTrackLogic.Logic.DbMethods.DeleteEmployeesCostCenterAllocation(idAll);
            GetTable();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error refuse absence", ex);

        }
    }
}
