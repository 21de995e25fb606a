/*
 * Shows a per-employee daily summary with zone information for a date range, using a DevExpress
 * report in a web document viewer. Page_Load restores the last dates and runs InitData on the
 * first load only. ButtonGenerateReport_Click validates the range, sets employeesReport for tree
 * users, then calls GenerateData, which fills result and selectedEmployees through
 * logicReportGeneral.ConsultData, and then GenerateReport, which renders
 * EmplDayResumeMovsWithZonesXtraReport from those two fields. Own-data roles see no tree and are
 * always reported alone.
 */
using DevExpress.Utils;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.Web;
using time.track.logic.Dtos;
using System;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using System.Linq;
using time.track.logic.Resources.Localization;
using time.track.logic;
using DataLayer;
using Reporting;

namespace time.track
{
    public partial class EmployeeDayResumeWithZones : BasePageExtended
    {

        /// <summary>
        /// Executes on each request. The access check and captions apply every time, while the
        /// dates and tables are set only when the request is neither a postback nor a callback.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // A failed access check stops all further setup for the request.
            if (!ValidateUserAccess())
                return;
            
            // Called before the first-load branch so localized texts are also present after
            // postbacks.
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("DailySummaryWithZones");
                // The editors start from the range that GenerateData last saved into
                // EmployeeDetails.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                InitData();
            }
        }

        /// <summary>
        /// Sets the breadcrumb, menu selection, page title and captions from Resx, adding a colon
        /// to the field labels.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Reports, Resx.DailySummaryWithZones);
            SetActiveMenuItems("ParentReports", "DailySummaryWithZones");

            PageHeaderLabel.Text = Resx.DailySummaryWithZones;
            ASPxLabel1.Text = Resx.Employees + ":";
            ASPxLabel3.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.EndDate + ":";
            ASPxButtonReport.Text = Resx.SeeReport;
        }

        /// <summary>
        /// Prepares the page for the user's role and creates placeholder tables that the first
        /// GenerateData call replaces.
        /// </summary>
        private void InitData()
        {
            // Own-data users cannot pick employees, so the tree, its drop-down and its caption are
            // disabled or hidden.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel1.Visible = false;
            }

            // Summary schema with five entry/exit pairs, text totals and float hour columns. It
            // only stands until ConsultData's table is assigned in GenerateData.
            result = new DataTable();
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

            // Employee placeholder that GenerateData overwrites with ConsultData's employee table.
            selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployee", typeof(string));
            selectedEmployees.Columns.Add("number", typeof(string));
            selectedEmployees.Columns.Add("name", typeof(string));
            selectedEmployees.Columns.Add("depName", typeof(string));

            // By default all employees from AllAuxTab are the source. The click handler swaps in
            // the tree selection before each run.
            employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
        }

        /// <summary>
        /// Builds the id list, runs the shared consult call and stores the summary and employee
        /// tables. Errors are logged and rethrown.
        /// </summary>
        private void GenerateData()
        {
            try
            {
                // Saved first so that the next first load restores this range even if the query
                // fails.
                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

                ArrayList employeeIds = new ArrayList();
                // An own-data user's id is the only one sent. Otherwise each employeesReport row
                // adds its idEmployees value as a string.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    employeeIds.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                }
                else 
                {
                    for (int i = 0; i < employeesReport.Rows.Count; i++)
                    {
                        employeeIds.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                    }
                }

                DataTable dtEmployeeDayResume = new DataTable();
                DataTable dtEmployeeDayResumeMovement = new DataTable();
                DataTable dtEmployeeDayResumeDay = new DataTable();
                DataTable dtEmployeeDayResumeEmployee = new DataTable();
                DataTable dtErrors = new DataTable();
                DataTable dtAbsence = new DataTable();
                DataTable dtEmployeeDayResumeAbsence = new DataTable();
                DataTable dtCodes = new DataTable();
                DataTable dtExtras = new DataTable();
                DataTable dtCredits = new DataTable();

                // Ten output tables are filled by ref, and only the summary and employee tables
                // are used afterwards. The positional flags match the daily-summary page's call
                // except the fourth trailing flag, which is true here; keep them aligned with the
                // ConsultData signature.
                logicReportGeneral.ConsultData(
                    TimeTrackLogic.Logic,
                    employeeIds,
                    ASPxDateEdit1.Date,
                    ASPxDateEdit2.Date,
                    TimeTrackLogic.Logic.Parameters.ParametersDto.ShowAbsencesColor,
                    false,
                    false,
                    false,
                    false,
                    false,
                    ref dtEmployeeDayResume,
                    ref dtErrors,
                    ref dtAbsence,
                    ref dtCodes,
                    ref dtCredits,
                    ref dtEmployeeDayResumeEmployee,
                    ref dtEmployeeDayResumeDay,
                    ref dtEmployeeDayResumeAbsence,
                    ref dtEmployeeDayResumeMovement,
                    ref dtExtras,
                    false,
                    false,
                    false,
                    true,
                    false,
                    false,
                    false
                );

                // From here on, GenerateReport reads these two fields; a null or empty result
                // means no report.
                result = dtEmployeeDayResume;
                selectedEmployees = dtEmployeeDayResumeEmployee;

                // Demo mode warns that the data may not follow the filters but still continues.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo) 
                {
                    ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");
                }
            }
            catch (Exception e)
            {
                // The rethrow lets the click handler hide the viewer and show its error alert.
                time.track.utils.Shared.Log.Error("", e);
                throw;
            }
        }

        /// <summary>
        /// Either hides the viewer with a no-data notice or opens the zones report built from
        /// result and selectedEmployees.
        /// </summary>
        private void GenerateReport()
        {
            // Hiding the viewer prevents an older report from remaining visible when the new range
            // has no rows.
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            }
            else
            {
                // Receives both tables, the range, the company name, the localized title and the
                // brand settings. The report is wrapped in a cached source before the viewer opens
                // it.
                EmplDayResumeMovsWithZonesXtraReport report = new EmplDayResumeMovsWithZonesXtraReport(TimeTrackLogic.Logic);
                report.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date,
                    TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, Resx.DailySummaryWithZones, TimeTrackLogic.BrandConfig);
                ASPxWebDocumentViewer1.Visible = true;
                CachedReportSourceWeb src = new CachedReportSourceWeb(report);
                this.ASPxWebDocumentViewer1.OpenReport(src);
            }
        }

        /// <summary>
        /// Entry point for the report button. It must run GenerateData before GenerateReport,
        /// because the latter reads only the fields the former sets.
        /// </summary>
        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            // Checks the order of the dates before any query runs; equal dates are accepted as one
            // day.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // This column layout is what GenerateData expects: it reads idEmployees from each row
            // of employeesReport.
            DataTable reportEmployees = new DataTable();
            reportEmployees.Columns.Add("idEmployees", typeof(string));
            reportEmployees.Columns.Add("number", typeof(int));
            reportEmployees.Columns.Add("name", typeof(string));
            reportEmployees.Columns.Add("department", typeof(string));

            try
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    GenerateData();
                    GenerateReport();
                }
                else
                {
                    // Looks up each selected node's Id among all employees, and only matches are
                    // added. If no node matches, the warning below is shown.
                    foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                    {
                        // A null number makes Convert.ToInt32 throw in the following line, which
                        // sends control to the catch at the end.
                        DataRow[] empRow = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));

                        if (empRow.Length > 0)
                            reportEmployees.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(empRow[0]["number"]), empRow[0]["name"].ToString(), empRow[0]["department"].ToString());
                    }

                    if (reportEmployees.Rows.Count == 0)
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                        return;
                    }

                    // GenerateData reads employeesReport, so it is set right before the call and
                    // cleared after the report opens.
                    employeesReport = reportEmployees;
                    GenerateData();
                    GenerateReport();
                    reportEmployees = null;
                    employeesReport = null;
                }
            }
            catch (Exception ex)
            {
                // Handles failures rethrown by GenerateData and from report building by hiding the
                // viewer and alerting with the no-data message at error level.
                time.track.utils.Shared.Log.Error("", ex);
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Error", "");
            }
        }
    }
}
