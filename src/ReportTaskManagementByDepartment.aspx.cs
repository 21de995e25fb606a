/*
 * Builds a report of worked hours for the chosen tasks, grouped by cost center, employee and
 * department. Page_Load checks access, sets the labels and, on the first request only, seeds the
 * date range and loads the task table. The click handler maps selected tree nodes to task codes
 * and employee ids. It then queries the hours through
 * logicReportTaskManagementByDepartment.ConsultData and stores the returned tables and total in
 * page fields. GenerateReport then reads those fields and opens the report in the web viewer.
 */
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using Reporting;
using time.track;
using static time.track.utils.Shared;
using DataLayer;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

public partial class ReportTaskManagementByDepartment : BasePageExtended
{
    #region events
    private void Page_Load(object sender, EventArgs e)
	{

        #region UserValidation
        // When the access check fails the handler returns before any label text or data is set;
        // the null-conditional chain passes a null licence rather than throwing if TimeTrackLogic
        // or fLicence is null.
        if (!ValidateUserAccess(licenceToCheck: TimeTrackLogic?.fLicence?.ModuleTaskManagement))
            return;
        #endregion UserValidation

        // This runs on every request, postbacks and callbacks included, so header and label text
        // are reassigned each time.
        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportDailySummary");
            // The editors are seeded from the stored filters only on the first request, so a
            // postback keeps the dates the user entered; the click handler writes them back to
            // these same filters.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            // InitData also runs only on the first request; the click handler later reads dtTasks
            // loaded here to turn selected node ids into task codes.
            InitData();
        }
	}

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, "Horas por funcionário/ departamento/ centro de custo");
        SetActiveMenuItems("ParentTaskManagement", "ReportTaskManagementByDepartment"); 

        PageHeaderLabel.Text = "Horas por funcionário/ departamento/ centro de custo";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabelCostCenter.Text = Resx.Task + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;

    }
    #endregion events

    #region methods
    private void InitData()
    {
        // These empty tables give the report fields a defined schema before any query; a
        // successful click replaces both with the tables ConsultData returns.
        resultReportTaskManagementByDepartment = new System.Data.DataTable();
        resultReportTaskManagementByDepartment.Columns.Add("idTaskManagement", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("idTaskManagementUnits", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("code", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("name", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("date", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("efectiveHours", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("efectiveMinutes", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("extraInfo", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("taskManagementIndexType", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("taskManagementIndexValue", typeof(string));
        resultReportTaskManagementByDepartment.Columns.Add("converted", typeof(bool));

        selectCostCenter = new System.Data.DataTable();
        selectCostCenter.Columns.Add("idEmployee", typeof(string));
        selectCostCenter.Columns.Add("number", typeof(string));
        selectCostCenter.Columns.Add("name", typeof(string));
        selectCostCenter.Columns.Add("depName", typeof(string));
        dtTasks = TimeTrackLogic.Logic.DbMethods.getAllTaskManagement("", false, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), true, false, false);
    }

    private void GenerateReport()
    {
        // A null or empty result hides the viewer and shows an info alert instead of opening an
        // empty report.
        if (resultReportTaskManagementByDepartment == null || resultReportTaskManagementByDepartment.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }
        XtraReportTaskManagementByDepartment report = new XtraReportTaskManagementByDepartment(TimeTrackLogic.Logic);
        // The report receives the employee table, the result rows, the total and both dates, with
        // the title passed as fixed text.
        report.addData(selectCostCenter, resultReportTaskManagementByDepartment, totalFinal, ASPxDateEdit1.Date, ASPxDateEdit2.Date, "Horas por funcionário/departamento/centro de custo",TimeTrackLogic.BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb source = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(source);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Equal dates are accepted; only a start later than the end is rejected, and in that case
        // the filters are not updated.
        if(ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");

            return;
        }

        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        try
        {
            string taskList = "";
            Dictionary<string, Tuple<string, string>> tasksByCostCenter = new Dictionary<string, Tuple<string, string>>();
            // Each selected node id is looked up in dtTasks, and nodes with no task row are
            // skipped. For tasks A1 and B2 that both sit in cost center 7, taskList becomes 'A1',
            // 'B2' and tasksByCostCenter maps "7" to the cost center name with that same quoted
            // list.
            foreach (TreeListNode tln in this.SelectionTree.TreeDeps.GetSelectedNodes())
            {
                var rows = dtTasks.Select(string.Format("idTaskManagement = '{0}'", ((TreeDto)tln.DataItem).Id.ToString()));

                if (rows.Length > 0)
                {
                    taskList += taskList == "" ? string.Format("'{0}'", rows[0]["code"]) : string.Format(", '{0}'", rows[0]["code"]);

                    if(!tasksByCostCenter.ContainsKey(rows[0]["idCostCenter"].ToString()))
                    {
                        tasksByCostCenter.Add(rows[0]["idCostCenter"].ToString(), new Tuple<string, string>(rows[0]["costCenter"].ToString(), string.Format("'{0}'", rows[0]["code"])));
                    }
                    else
                    {
                        // Tuple items are read-only, so appending a code means replacing the entry
                        // with a new tuple that keeps the name and extends the list.
                        tasksByCostCenter[rows[0]["idCostCenter"].ToString()] = new Tuple<string, string>(rows[0]["costCenter"].ToString(), tasksByCostCenter[rows[0]["idCostCenter"].ToString()].Item2 + string.Format(", '{0}'", rows[0]["code"]));
                    }
                }
            }

            string employeeList = "";
            ArrayList depList = new ArrayList(); ;
            // Users limited to their own data get only their own employee id and department, and
            // the tree is ignored. Other users get every selected node that matches an employee,
            // and each department is added once.
            if(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                employeeList = "'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'";
                depList.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment);
            }
            else
            {
                foreach (TreeListNode tln in this.SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    var rows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)tln.DataItem).Id.ToString()));

                    if (rows.Length > 0)
                    {
                        employeeList += employeeList == "" ? string.Format("'{0}'", rows[0]["idEmployees"]) : string.Format(", '{0}'", rows[0]["idEmployees"]);

                        if (!depList.Contains(rows[0]["idDepartment"].ToString()))
                        {
                            depList.Add(rows[0]["idDepartment"].ToString());
                        }
                    }
                }
            }

            // This check runs after both lists are built but before any query; if no selected node
            // matched a task, the user is alerted and no report is made.
            if(tasksByCostCenter.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseATask, "Error", "");

                return;
            }

            DataTable result = new System.Data.DataTable();
            DataTable selectedEmployees = new System.Data.DataTable();
            int total = 0;
            // ConsultData returns its three outputs through ref parameters, and they are copied
            // into the page fields that GenerateReport reads.
            Reporting.logicReportTaskManagementByDepartment.ConsultData(TimeTrackLogic.Logic, tasksByCostCenter, depList, employeeList, taskList, ASPxDateEdit1.Date, ASPxDateEdit2.Date, ref result, ref selectedEmployees, ref total);
            resultReportTaskManagementByDepartment = result;
            selectCostCenter = selectedEmployees;
            totalFinal = total;

            GenerateReport();
        }
        catch (Exception ex)
        {
            // Any exception during selection or querying is logged with an empty message; the user
            // sees no alert and the viewer is not touched.
            Log.Error("", ex);
        }
    }

    #endregion methods
}
