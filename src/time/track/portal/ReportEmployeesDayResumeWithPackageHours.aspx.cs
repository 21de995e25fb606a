/*
 * Builds the daily package-hours summary for selected employees over a date range and shows it in
 * a DevExpress web document viewer. On first load Page_Load restores the last used range and
 * InitData prepares empty tables and a default employee list. The generate button validates the
 * range, puts the chosen employees in employeesReport, then calls GenerateData and GenerateReport
 * in that order. GenerateData fills the shared result and selectedEmployees tables from
 * Reporting.logicReportGeneral.ConsultData. GenerateReport reads those tables and opens one of two
 * layouts, chosen by the movement-details check box.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track.portal
{
    public partial class ReportEmployeesDayResumeWithPackageHours : BasePageExtended
    {
        /// <summary>
        /// The second argument to ValidateUserAccess is true in cloud mode or when the licence has
        /// ModulePackageHours; a null TimeTrackLogic or licence counts as false. When access is
        /// refused the method returns before any caption or control is set.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // Check permissions
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalPackageHoursReport, (TimeTrackLogic?.IsCloud() ?? false) || TimeTrackLogic?.fLicence?.ModulePackageHours == true)) { return; }

            // Runs on every request, postbacks included, so the localized captions are applied
            // each time.
            loadLanguageResources();

            // On a postback the date pickers keep the values the user posted rather than being
            // reset.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportPackageHour");

                //At first time, gets the selections
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                // GenerateData writes the chosen range back to these same EmployeeDetails
                // properties, so the range of the last report is offered again here; the period
                // page reads and writes them too.
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                InitData();
            }
        }

        /// <summary>
        /// ASPxLabel1 captions the employee selector, ASPxLabel3 the start date and ASPxLabel2 the
        /// end date.
        /// </summary>
        private void loadLanguageResources()
        {
            //Location in breadcrumb 
            UpdateBreadcrumbText(Resources.Localization.Resx.Time, Resources.Localization.Resx.DailySummaryOfPackageHours);
            // Set as active one of left menu items
            SetActiveMenuItems("ParentTime", "DailySummaryOfPackageHours");

            PageHeaderLabel.Text = Resources.Localization.Resx.DailySummaryOfPackageHours;
            ASPxLabel1.Text = Resources.Localization.Resx.Employees + ":";
            ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
            ASPxCheckBoxShowMovementsDetails.Text = Resources.Localization.Resx.ShowMovementDetails;
            ASPxButtonReport.Text = Resources.Localization.Resx.GenerateReport;
        }


        /// <summary>
        /// Leaves result and selectedEmployees as empty tables, so if GenerateReport runs before
        /// any data is loaded it finds zero rows and shows its no-data message.
        /// </summary>
        private void InitData()
        {
            // With Role.OnlyIsDataBool set, the user cannot choose employees: the tree, its node
            // drop-down and the Employees label are hidden, and GenerateData reports only on the
            // user's own employee.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                this.SelectionTree.TreeDeps.Enabled = false;
                this.SelectionTree.TreeDeps.Visible = false;
                this.SelectionTree.DdNodes.Visible = false;
                ASPxLabel1.Visible = false;
            }

            //Initialice Data DataTable
            result = new DataTable();
            // Day rows hold identity and department, date, weekDayName and weekCalc, five
            // movEntry/movExit pairs, text columns for expected, effective, extra and late time,
            // extraInfo, absenceInfo, hasErrors, and four Single columns for the same four times.
            result.Columns.Add("idEmployee", typeof(System.String));
            result.Columns.Add("number", typeof(System.Int32));
            result.Columns.Add("name", typeof(System.String));
            result.Columns.Add("depName", typeof(System.String));
            result.Columns.Add("date", typeof(System.String));
            result.Columns.Add("weekDayName", typeof(System.String));
            result.Columns.Add("weekCalc", typeof(System.Int32));
            result.Columns.Add("movEntry1", typeof(System.String));
            result.Columns.Add("movExit1", typeof(System.String));
            result.Columns.Add("movEntry2", typeof(System.String));
            result.Columns.Add("movExit2", typeof(System.String));
            result.Columns.Add("movEntry3", typeof(System.String));
            result.Columns.Add("movExit3", typeof(System.String));
            result.Columns.Add("movEntry4", typeof(System.String));
            result.Columns.Add("movExit4", typeof(System.String));
            result.Columns.Add("movEntry5", typeof(System.String));
            result.Columns.Add("movExit5", typeof(System.String));
            result.Columns.Add("expectedHours", typeof(System.String));
            result.Columns.Add("efectiveHours", typeof(System.String));
            result.Columns.Add("extraHours", typeof(System.String));
            result.Columns.Add("late", typeof(System.String));
            result.Columns.Add("extraInfo", typeof(System.String));
            result.Columns.Add("absenceInfo", typeof(System.String));
            result.Columns.Add("hasErrors", typeof(System.String));
            result.Columns.Add("HoursExpectedWork", typeof(System.Single));
            result.Columns.Add("HoursEfectiveWork", typeof(System.Single));
            result.Columns.Add("HoursLateTime", typeof(System.Single));
            result.Columns.Add("HoursExtra", typeof(System.Single));

            //DataTable with data of selected employees
            selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployee", typeof(System.String));
            selectedEmployees.Columns.Add("number", typeof(System.String));
            selectedEmployees.Columns.Add("name", typeof(System.String));
            selectedEmployees.Columns.Add("depName", typeof(System.String));


            // Default list of every employee; the click handler replaces it with the tree
            // selection before GenerateData runs.
            employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
        }

        /// <summary>
        /// Any exception is only logged, so the caller still goes on to GenerateReport with
        /// whatever result holds at that moment.
        /// </summary>
        private void GenerateData()
        {           
            try
            {
                // Saved before querying so that the next first load of this page or of the period
                // page starts with this range.
                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

                //Initialice Data DataTable
                result = new DataTable();
                // result is rebuilt empty first; if ConsultData throws, it stays a zero-row table
                // and GenerateReport shows the no-data alert instead of an older report.
                result.Columns.Add("idEmployee", typeof(System.String));
                result.Columns.Add("number", typeof(System.Int32));
                result.Columns.Add("name", typeof(System.String));
                result.Columns.Add("depName", typeof(System.String));
                result.Columns.Add("date", typeof(System.String));
                result.Columns.Add("weekDayName", typeof(System.String));
                result.Columns.Add("weekCalc", typeof(System.Int32));
                result.Columns.Add("movEntry1", typeof(System.String));
                result.Columns.Add("movExit1", typeof(System.String));
                result.Columns.Add("movEntry2", typeof(System.String));
                result.Columns.Add("movExit2", typeof(System.String));
                result.Columns.Add("movEntry3", typeof(System.String));
                result.Columns.Add("movExit3", typeof(System.String));
                result.Columns.Add("movEntry4", typeof(System.String));
                result.Columns.Add("movExit4", typeof(System.String));
                result.Columns.Add("movEntry5", typeof(System.String));
                result.Columns.Add("movExit5", typeof(System.String));
                result.Columns.Add("expectedHours", typeof(System.String));
                result.Columns.Add("efectiveHours", typeof(System.String));
                result.Columns.Add("extraHours", typeof(System.String));
                result.Columns.Add("late", typeof(System.String));
                result.Columns.Add("extraInfo", typeof(System.String));
                result.Columns.Add("absenceInfo", typeof(System.String));
                result.Columns.Add("hasErrors", typeof(System.String));
                result.Columns.Add("HoursExpectedWork", typeof(System.Single));
                result.Columns.Add("HoursEfectiveWork", typeof(System.Single));
                result.Columns.Add("HoursLateTime", typeof(System.Single));
                result.Columns.Add("HoursExtra", typeof(System.Single));

                //DataTable with data of selected employees
                selectedEmployees = new DataTable();
                selectedEmployees.Columns.Add("idEmployee", typeof(System.String));
                selectedEmployees.Columns.Add("number", typeof(System.String));
                selectedEmployees.Columns.Add("name", typeof(System.String));
                selectedEmployees.Columns.Add("depName", typeof(System.String));

                ArrayList alEmployees = new ArrayList();
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // Restricted roles always query only the logged-in user's employee, whatever
                    // employeesReport holds.
                    alEmployees.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                }
                else
                {
                    for (int i = 0; i < employeesReport.Rows.Count; i++)
                    {
                        alEmployees.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                    }
                }

                // Each table goes to ConsultData by ref and may be replaced; only
                // dtProcessDaysDetail and dtAbsencesAux are read afterwards.
                DataTable dtProcessDaysDetail = new DataTable();
                DataTable dtExtradaysDetail = new DataTable();
                DataTable dtAbsenceDaysDetail = new DataTable();
                DataTable dtTasksDetail = new DataTable();
                DataTable dtStopsDetail = new DataTable();
                DataTable dtAbsencesAux = new DataTable();
                DataTable dtUserFieldsDays = new DataTable();
                DataTable dtUserFieldsEmployees = new DataTable();
                DataTable dtMovsWithProjects = new DataTable();
                DataTable dtPackageHours = new DataTable();

                // The end bound is stretched to the last second of the chosen end day: add one
                // day, then subtract one second, so an end date at midnight becomes 23:59:59 of
                // that same day. The start date is passed unchanged. The check box sent here also
                // picks the layout in GenerateReport.
                Reporting.logicReportGeneral.ConsultData(TimeTrackLogic.Logic, alEmployees, ASPxDateEdit1.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), TimeTrackLogic.Logic.Parameters.ParametersDto.ShowAbsencesColor, false, false, false, ASPxCheckBoxShowMovementsDetails.Checked, false, ref dtProcessDaysDetail, ref dtExtradaysDetail, ref dtAbsenceDaysDetail, ref dtTasksDetail, ref dtStopsDetail, ref dtAbsencesAux, ref dtUserFieldsDays, ref dtUserFieldsEmployees, ref dtMovsWithProjects, ref dtPackageHours);
                // These replace the empty tables built above: day rows go to result, employee rows
                // from dtAbsencesAux go to selectedEmployees.
                result = dtProcessDaysDetail;
                selectedEmployees = dtAbsencesAux;

                // Warning demo portal with limited employee and dates filters
                if(TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                {
                    ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");
                }                
            }
            catch (Exception ex)
            {
                // Logged with an empty message and no alert; the user sees only what
                // GenerateReport does next.
                time.track.utils.Shared.Log.Error("", ex);
            }
        }

        /// <summary>
        /// Hides the viewer and alerts when result is null or has no rows; otherwise both layouts
        /// get the same addData arguments and differ only in report class.
        /// </summary>
        private void GenerateReport()
        {
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            }
            else if (ASPxCheckBoxShowMovementsDetails.Checked == true)
            {
                // addData receives the employee rows, day rows, the dates as picked (not the
                // stretched end bound), company name and brand configuration.
                var report = new EmplDayResumeMovsWithPackageHoursAndMovsDetailsXtraReport(TimeTrackLogic.Logic);
                report.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);
                ASPxWebDocumentViewer1.Visible = true;

                // The filled report is wrapped in a CachedReportSourceWeb, which
                // ASPxWebDocumentViewer1.OpenReport takes here.
                DevExpress.XtraReports.Web.CachedReportSourceWeb r_Source =
                       new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);

                ASPxWebDocumentViewer1.OpenReport(r_Source);
            }
            else
            {
                var report = new EmplDayResumeMovsWithPackageHoursXtraReport(TimeTrackLogic.Logic);
                report.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);
                ASPxWebDocumentViewer1.Visible = true;

                DevExpress.XtraReports.Web.CachedReportSourceWeb r_Source =
                       new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);

                ASPxWebDocumentViewer1.OpenReport(r_Source);
            }
        }

        #region Controls Events

        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {

            // Equal dates pass and give a single-day report; only a start later than the end is
            // rejected, and nothing is generated.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            }
            else
            {
                //Add employee info in DataTable
                DataTable reportEmployees = new DataTable();
                // The idEmployees column name must match what GenerateData reads from
                // employeesReport.
                reportEmployees.Columns.Add("idEmployees", typeof(System.String));
                reportEmployees.Columns.Add("number", typeof(System.Int32));
                reportEmployees.Columns.Add("name", typeof(System.String));
                reportEmployees.Columns.Add("department", typeof(System.String));

                try
                {
                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                    {
                        GenerateData();
                        GenerateReport();
                    }
                    else
                    {
                        // Each selected node's Id is looked up in AllAuxTab.Employees; a node with
                        // no matching row adds nothing.
                        foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                        {
                            DataRow[] row = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));
                            if (row.Length > 0)
                            {
                                reportEmployees.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(row[0]["number"]), row[0]["name"].ToString(), row[0]["department"].ToString());
                            }
                        }

                        if (reportEmployees.Rows.Count == 0)
                        {
                            ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                        }
                        else
                        {
                            // GenerateData takes the selection from employeesReport, so it is
                            // assigned right before the call.
                            employeesReport = reportEmployees;
                            GenerateData();
                            GenerateReport();
                            reportEmployees = null;
                            employeesReport = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures in the lookup, such as a number value Convert.ToInt32 cannot
                    // convert, end here and are only logged.
                    time.track.utils.Shared.Log.Error("", ex);
                }
            }
        }

        #endregion
    }
}
