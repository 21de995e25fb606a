/*
 * Reports minutes and cost per employee and sector for the nodes picked in the selection tree,
 * over a date range. Page_Load checks the task management licence and sets captions on every
 * request. On first load it seeds the date editors from the stored filters and binds an empty
 * table. ButtonGenerateReport_Click fills resultEmployeesBySectors from GetEmployeeSector and
 * appends a total row. Later postbacks and callbacks rebind the grid to that same field.
 */
using System;
using System.Data;
using DevExpress.Web;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;

public partial class ReportTaskManagementHoursOfEmployeesBySectors : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        var licenceTask = TimeTrackLogic?.fLicence?.ModuleTaskManagement;

        // Returns before captions or binding when ValidateUserAccess rejects the user or the
        // licence.
        if (!ValidateUserAccess(licenceTask: licenceTask))
            return;

        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("HoursOfEmployeesBySectors");

            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            InitData();
        }
        else
        {
            // Rebinding on every postback and callback gives the grid the last generated table, so
            // paging and sorting work on the current report.
            ASPxGridView1.DataSource = resultEmployeesBySectors;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.HoursOfEmployeesBySectors);
        SetActiveMenuItems("ParentTaskManagement", "HoursOfEmployeesBySectors");

        PageHeaderLabel.Text = Resx.HoursOfEmployeesBySectors;
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxButtonReport.Text = Resx.Consult;

        // Each column is cast to GridViewDataTextColumn, so a column of another type throws
        // InvalidCastException. Every name test runs against each column.
        for (int i = 0; i < ASPxGridView1.Columns.Count; i++)
        {
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("task"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Task;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("sector"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Sector;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("employeeNumber"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Number;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("totalMinutes"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.TotalMinutes;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("cost"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Value;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("employee"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Employee;
            }

        }

    }

    private void InitData()
    {
        resultEmployeesBySectors = new DataTable();
        ASPxGridView1.DataSource = resultEmployeesBySectors;
        ASPxGridView1.DataBind();
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        try
        {
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // Selected ids become a quoted, comma-separated list. For example, ids A and B give
            // 'A', 'B'. The list is built before the empty-selection check below.
            string nodesCodes = "";
            foreach (var node in this.SelectionTree.TreeDeps.GetSelectedNodes())
            {
                if (nodesCodes != "")
                    nodesCodes += ", ";

                nodesCodes += string.Format("'{0}'", ((TreeDto)node.DataItem).Id.ToString());

            }

            if (string.IsNullOrEmpty(this.SelectionTree.DdNodes.Text))
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            // The end bound is the last second of the end day, so day D becomes D at 23:59:59 and
            // that whole day is included.
            resultEmployeesBySectors = TimeTrackLogic.Logic.DbMethods.GetEmployeeSector(nodesCodes, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
            int totalMinutes = 0;
            double value = 0;
            // Convert.ToInt32 throws on a DBNull minutes value, and the catch then only logs
            // without rebinding the grid. A cost that GetDouble can't read counts as 0.
            foreach (DataRow row in resultEmployeesBySectors.Rows)
            {
                totalMinutes += Convert.ToInt32(row["totalMinutes"]);
                value += SharedUtils.GetDouble(row["cost"], 0);
            }

            // The total row holds the label in the task column plus both sums. For example, rows
            // of 90 and 30 minutes costing 12.5 and 7.5 give 120 and 20. Its other columns stay
            // empty.
            DataRow total = resultEmployeesBySectors.NewRow();
            total["task"] = Resx.Total;
            total["totalMinutes"] = totalMinutes;
            total["cost"] = value;
            resultEmployeesBySectors.Rows.Add(total);

            ASPxGridView1.DataSource = resultEmployeesBySectors;
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // Failures are only logged, and the user sees no alert.
            Shared.Log.Error("", ex);
        }
    }
}
