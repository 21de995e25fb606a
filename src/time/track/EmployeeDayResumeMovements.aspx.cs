/*
 * Shows a per-employee daily summary of clock movements and hour totals for a chosen date range in
 * a DevExpress web document viewer. On the first load, Page_Load restores the last-used dates and
 * InitData prepares empty tables and the default employee source. The report button runs
 * ButtonGenerateReport_Click, which validates the dates, resolves the chosen employees into
 * employeesReport, and then calls GenerateData and GenerateReport in that order. GenerateData
 * fills dtEmployeeDayResumeMovements and selectedEmployees from logicReportGeneral.ConsultData,
 * and GenerateReport reads only those two fields. Users whose role has OnlyIsDataBool set never
 * use the selection tree and get only their own data.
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
    public partial class EmployeeDayResumeMovements : BasePageExtended
    {

        /// <summary>
        /// Runs on every request, including postbacks and callbacks. Labels are reset each time,
        /// but the date editors and tables are initialised only on the first plain load, so values
        /// entered by the user are not overwritten on postback.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // Nothing below runs when ValidateUserAccess returns false, so neither labels nor data
            // are set up for that request.
            if (!ValidateUserAccess())
                return;
            
            // Placed before the first-load check so that breadcrumb, menu highlight and captions
            // are set on postbacks and callbacks too.
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportDailySummary");
                // These are the dates GenerateData stores on each report run, so returning to the
                // page shows the previous filter again.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                InitData();
            }
        }

        /// <summary>
        /// Fills the breadcrumb, the active menu entries and the control captions from Resx; field
        /// labels get a trailing colon appended.
        /// </summary>
        private void loadLanguageResources() 
        {
            UpdateBreadcrumbText(Resx.Reports, Resx.ReportDailySummary);
            SetActiveMenuItems("ParentReports", "ReportDailySummaryMovements");

            PageHeaderLabel.Text = Resx.ReportDailySummary;
            ASPxLabel1.Text = Resx.Employees + ":";
            ASPxLabel3.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.EndDate + ":";
            ASPxButtonReport.Text = Resx.SeeReport;
        }

        /// <summary>
        /// Hides the employee selection for own-data users, builds empty result tables, and sets
        /// every known employee as the default report source.
        /// </summary>
        private void InitData()
        {
            // The tree, its drop-down and its label are hidden for own-data users because the
            // click handler and GenerateData never read the tree for them.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel1.Visible = false;
            }

            // The summary schema has identity columns, five entry/exit pairs as text, and the hour
            // totals both as text and as float columns. GenerateData replaces this table with the
            // one ConsultData returns, so this schema only holds until the first report is
            // generated.
            dtEmployeeDayResumeMovements = new DataTable();
            dtEmployeeDayResumeMovements.Columns.Add("idEmployee", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("number", typeof(int));
            dtEmployeeDayResumeMovements.Columns.Add("name", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("depName", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("date", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("weekDayName", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("weekCalc", typeof(int));
            dtEmployeeDayResumeMovements.Columns.Add("movEntry1", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("movExit1", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("movEntry2", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("movExit2", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("movEntry3", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("movExit3", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("movEntry4", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("movExit4", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("movEntry5", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("movExit5", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("expectedHours", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("efectiveHours", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("extraHours", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("late", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("extraInfo", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("absenceInfo", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("hasErrors", typeof(string));
            dtEmployeeDayResumeMovements.Columns.Add("HoursExpectedWork", typeof(float));
            dtEmployeeDayResumeMovements.Columns.Add("HoursEfectiveWork", typeof(float));
            dtEmployeeDayResumeMovements.Columns.Add("HoursLateTime", typeof(float));
            dtEmployeeDayResumeMovements.Columns.Add("HoursExtra", typeof(float));


            // Placeholder employee table in the same four-column shape. GenerateData likewise
            // overwrites it with ConsultData's employee table.
            selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployee", typeof(string));
            selectedEmployees.Columns.Add("number", typeof(string));
            selectedEmployees.Columns.Add("name", typeof(string));
            selectedEmployees.Columns.Add("depName", typeof(string));

            // Every employee in AllAuxTab is the default source. For tree users, the click handler
            // overwrites it with the selection just before GenerateData reads it.
            employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
        }

        /// <summary>
        /// Queries the summary for the chosen employees and range and stores the results in the
        /// page fields used by GenerateReport. Any failure propagates to the caller.
        /// </summary>
        private void GenerateData() 
        {
            try
            {
                // Stored before the query, so Page_Load restores these dates next time even if the
                // query below throws.
                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
                
                ArrayList employeeIds = new ArrayList();
                // Own-data users contribute only their own id. Everyone else contributes one id
                // per row of employeesReport, read from its idEmployees column, so any table
                // assigned to employeesReport must have that column.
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

                // ConsultData fills ten tables through ref parameters, and only
                // dtEmployeeDayResume and dtEmployeeDayResumeEmployee are kept below. The boolean
                // flags are positional, so their order must match the ConsultData parameter list.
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
                    false,
                    false,
                    false,
                    false
                );

                // Replaces the InitData tables. GenerateReport treats a null or empty summary as
                // having no data.
                dtEmployeeDayResumeMovements = dtEmployeeDayResume;
                selectedEmployees = dtEmployeeDayResumeEmployee;

                // In demo mode the results are still shown, but an info alert warns that they may
                // not follow the filters.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo) 
                {
                    ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");
                }
            }
            catch (Exception e)
            {
                // Logs and rethrows, so the click handler's catch hides the viewer and shows the
                // error alert.
                time.track.utils.Shared.Log.Error("", e);
                throw;
            }
        }

        /// <summary>
        /// Opens the report only when there are summary rows; otherwise the viewer is hidden and an
        /// info alert is shown.
        /// </summary>
        private void GenerateReport()
        {
            // Hiding the viewer here prevents a report from an earlier run from staying on screen
            // next to the no-data alert.
            if (dtEmployeeDayResumeMovements == null || dtEmployeeDayResumeMovements.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            }
            else
            {
                // The report receives the employee list, the summary rows, the range, the company
                // name, the localized title and the brand settings. The cached source wraps the
                // report for the viewer.
                EmplDayResumeMovsES_XtraReport report = new EmplDayResumeMovsES_XtraReport(TimeTrackLogic.Logic);
                report.addData(selectedEmployees, dtEmployeeDayResumeMovements,
                    ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, Resx.DailySummaryByEmployee, TimeTrackLogic.BrandConfig);
                ASPxWebDocumentViewer1.Visible = true;
                CachedReportSourceWeb src = new CachedReportSourceWeb(report);
                this.ASPxWebDocumentViewer1.OpenReport(src);
            }
        }

        /// <summary>
        /// Validates the range, resolves which employees to report on, and then runs GenerateData
        /// followed by GenerateReport, which depends on the fields GenerateData sets.
        /// </summary>
        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            // A start after the end is rejected before any query runs. Equal dates pass and give a
            // single-day range.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // Column names must match what GenerateData reads, in particular idEmployees.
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
                    // Each selected node's Id is looked up in the employee table. Nodes with no
                    // matching employee row are skipped, so a selection without any match ends in
                    // the warning below.
                    foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                    {
                        DataRow[] empRow = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));

                        // Convert.ToInt32 throws on a null number; that exception is handled by
                        // the catch at the end of this method.
                        if (empRow.Length > 0)
                            reportEmployees.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(empRow[0]["number"]), empRow[0]["name"].ToString(), empRow[0]["department"].ToString());
                    }

                    if (reportEmployees.Rows.Count == 0)
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                        return;
                    }

                    // Must be assigned before GenerateData, which builds its id list from
                    // employeesReport. It is cleared again once the report is opened.
                    employeesReport = reportEmployees;
                    GenerateData();
                    GenerateReport();
                    reportEmployees = null;
                    employeesReport = null;
                }
            }
            catch (Exception ex) 
            {
                // Catches the rethrow from GenerateData and any failure in GenerateReport, hides
                // the viewer, and reports the failure with the no-data text at error level.
                time.track.utils.Shared.Log.Error("", ex);
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Error", "");
            }
        }
    }
}
