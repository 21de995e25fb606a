/*
 * Produces an hours-per-employee report from logicReportHoursByEmployeesWhitoutSchedule, querying
 * over whole days. The first request seeds the two date editors from the filter dates kept on
 * EmployeeDetails, and InitData sets up empty tables and a default employee source. The report
 * button validates the range and turns the tree selection into an employee table. GenerateData
 * then has ConsultData fill result and selectedEmployees, and GenerateReport passes them to
 * EmplOutServiceXtraReport in the web document viewer. Users whose role has OnlyIsDataBool set
 * never see the tree and only get their own employee id.
 */
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.Web;
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using time.track;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static time.track.utils.Shared;
using Reporting;

public class ReportHoursByEmployeesWhitoutSchedule : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    /// <summary>
    /// ASPxLabel1 captions the employee tree, ASPxLabel3 the start editor ASPxDateEdit1 and
    /// ASPxLabel2 the end editor ASPxDateEdit2, as loadLanguageResources assigns them.
    /// </summary>
    protected ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel3;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel2;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(object sender, EventArgs e)
    {
        bool? hasAccess = TimeTrackLogic?.fLicence?.ModuleTaskManagement;
        // A refused access check returns before captions or data are touched. The null-conditional
        // reads turn a missing TimeTrackLogic or fLicence into a null flag instead of an
        // exception.
        if (!ValidateUserAccess(null, hasAccess))
        {
            return;
        }

        loadLanguageResources();
        // Captions are set on every request, but this block runs only on the first load that is
        // neither a callback nor a postback.
        if (!IsCallback && !IsPostBack)
        {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            AddViewPageAudit("ReportDailySummary");
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            // GenerateData stores each chosen range in these same properties, so a fresh load
            // shows the last range used.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.HoursByEmployees);
        // The breadcrumb and header reuse the HoursByEmployees texts; only the active menu item
        // identifies this page.
        SetActiveMenuItems("ParentTaskManagement", "ReportHoursByEmployeesWhitoutSchedule");

        PageHeaderLabel.Text = Resx.HoursByEmployees;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }

    private void InitData()
    {
        // Restricted users have the tree, its dropdown and its caption hidden, because their
        // report only ever covers their own employee id.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }
        //INICIALIZO DATATABLE
        result = new DataTable();
        // result gets a defined empty schema here; GenerateData later replaces the whole table
        // with the one ConsultData fills.
        result.Columns.Add("idEmployee", typeof(string));
        result.Columns.Add("number", typeof(int));
        result.Columns.Add("name", typeof(string));
        result.Columns.Add("depName", typeof(string));
        result.Columns.Add("date", typeof(string));
        result.Columns.Add("weekDayName", typeof(string));
        result.Columns.Add("weekCalc", typeof(int));

        result.Columns.Add("movEntry1", typeof(string));
        result.Columns.Add("movExit1", typeof(string));
        result.Columns.Add("movEntry2", typeof(string));
        result.Columns.Add("movExit2", typeof(string));
        result.Columns.Add("movEntry3", typeof(string));
        result.Columns.Add("movExit3", typeof(string));
        result.Columns.Add("movEntry4", typeof(string));
        result.Columns.Add("movExit4", typeof(string));
        result.Columns.Add("movEntry5", typeof(string));
        result.Columns.Add("movExit5", typeof(string));

        result.Columns.Add("expectedHours", typeof(string));
        result.Columns.Add("efectiveHours", typeof(string));
        result.Columns.Add("extraHours", typeof(string));
        result.Columns.Add("late", typeof(string));
        result.Columns.Add("extraInfo", typeof(string));
        result.Columns.Add("absenceInfo", typeof(string));
        result.Columns.Add("hasErrors", typeof(string));

        result.Columns.Add("HoursExpectedWork", typeof(float));
        result.Columns.Add("HoursEfectiveWork", typeof(float));
        result.Columns.Add("HoursLateTime", typeof(float));
        result.Columns.Add("HoursExtra", typeof(float));

        //INICIALIZO SEGUNDO DATATABLE
        selectedEmployees = new DataTable();
        selectedEmployees.Columns.Add("idEmployee", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(string));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("depName", typeof(string));

        // Defaults to every employee; the click handler replaces it with the selected employees
        // before generating.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }

    /// <summary>
    /// Restricted users contribute only their own id, and everyone else contributes each
    /// idEmployees value of employeesReport, so that field must be set first. Any exception is only
    /// logged, which leaves result and selectedEmployees at their earlier values for the
    /// GenerateReport call that follows.
    /// </summary>
    private void GenerateData()
    {
        try
        {
            //ASIGNO LAS FECHAS DEFINIDAS POR EL USUARIO EN EL FORMULARIO
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            //CREO Y ASIGNO DATOS AL ARRAYLIST
            ArrayList employeesList = new ArrayList();
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                employeesList.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    employeesList.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                }
            }

            DataTable dtData = new DataTable();
            DataTable dtSelectedEmployees = new DataTable();

            // The start is cut to midnight and the end stretched to the last second of its day. An
            // end value of 14:30 becomes 23:59:59 of that same day, so choosing one date in both
            // editors covers that whole day. The stored filter dates and the report header still
            // get the unadjusted editor values.
            logicReportHoursByEmployeesWhitoutSchedule.ConsultData(TimeTrackLogic.Logic, employeesList,
                                                                    ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1),
                                                                    ref dtData, ref dtSelectedEmployees);


            result = dtData;
            selectedEmployees = dtSelectedEmployees;
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    private void GenerateReport()
    {
        // A null or empty result hides the viewer and shows an info alert instead of opening an
        // empty report.
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }

        EmplOutServiceXtraReport innerReport = new EmplOutServiceXtraReport(TimeTrackLogic.Logic);
        innerReport.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, TimeTrackLogic.BrandConfig);


        ASPxWebDocumentViewer1.Visible = true;
        var source = new CachedReportSourceWeb(innerReport);
        ASPxWebDocumentViewer1.OpenReport(source);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Equal dates pass; only a start later than the end is rejected.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        DataTable dtFilterEmployees = new DataTable();
        // The column name idEmployees matches what GenerateData reads from employeesReport.
        dtFilterEmployees.Columns.Add("idEmployees", typeof(string));
        dtFilterEmployees.Columns.Add("number", typeof(int));
        dtFilterEmployees.Columns.Add("name", typeof(string));
        dtFilterEmployees.Columns.Add("department", typeof(string));

        try
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    // Each selected node's TreeDto Id is looked up among all employees. Nodes with
                    // no matching row are skipped and only the first match is kept, so three
                    // employee nodes plus one non-matching node give three rows.
                    DataRow[] dataRow = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select($"idEmployees = '{((TreeDto)node.DataItem).Id}'");

                    if (dataRow.Length != 0)
                    {
                        dtFilterEmployees.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(dataRow[0]["number"]), dataRow[0]["name"].ToString(), dataRow[0]["department"].ToString());
                    }
                }
                if (dtFilterEmployees.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }
                employeesReport = dtFilterEmployees;

                GenerateData();
                GenerateReport();
                dtFilterEmployees = null;
                // employeesReport is cleared after use; every click rebuilds it from the tree
                // before GenerateData runs.
                employeesReport = null;
            }
        }
        catch (Exception ex)
        {
            // Failures are logged only; the user sees no alert from this handler.
            Log.Error("", ex);
        }
    }
}
