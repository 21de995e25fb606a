/*
 * Builds the package-hours report accumulated by period for one or more employees and displays it
 * in a DevExpress web document viewer. Page_Load checks access and, on the first request, restores
 * the shared date range and runs InitData. The generate button checks the dates, gathers selected
 * employees into employeesReport, and then calls GenerateData before GenerateReport. GenerateData
 * fills result and selectedEmployees from
 * Reporting.logicReportPackageHoursDetailsPeriod.ConsultData. GenerateReport turns them into an
 * XtraReportPackageHoursDetailsPeriod, or alerts when there are no rows.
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
    public partial class ReportPackageHoursDetailsPeriod : BasePageExtended
    {
        /// <summary>
        /// Access depends on ValidateUserAccess, given true only in cloud mode or with the
        /// ModulePackageHours licence flag; nulls along that chain count as false and end the
        /// request early.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // Check permissions
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalPackageHoursReport, (TimeTrackLogic?.IsCloud() ?? false) || TimeTrackLogic?.fLicence?.ModulePackageHours == true)) { return; }

            loadLanguageResources();

            // Callbacks and postbacks skip this block, so user-entered dates are not overwritten.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("AccumulatedByPeriod");

                //At first time, gets the selections
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                // Same EmployeeDetails range that GenerateData stores and that the daily summary
                // page also uses, so the two pages share the last chosen period.
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                InitData();
            }
        }

        private void loadLanguageResources()
        {
            //Location in breadcrumb 
            UpdateBreadcrumbText(Resources.Localization.Resx.Time, Resources.Localization.Resx.AccumulatedByPeriod);
            // Set as active one of left menu items
            SetActiveMenuItems("ParentTime", "AccumulatedByPeriod");

            PageHeaderLabel.Text = Resources.Localization.Resx.AccumulatedByPeriod;
            ASPxLabel1.Text = Resources.Localization.Resx.Employees + ":";
            ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
            ASPxButtonReport.Text = Resources.Localization.Resx.GenerateReport;
        }


        /// <summary>
        /// Runs only on first load: hides employee selection for restricted roles, creates empty
        /// tables, and sets the default employee list.
        /// </summary>
        private void InitData()
        {
            // For Role.OnlyIsDataBool users the selector and its label are hidden; the report then
            // covers only their own employee.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                this.SelectionTree.TreeDeps.Enabled = false;
                this.SelectionTree.TreeDeps.Visible = false;
                this.SelectionTree.DdNodes.Visible = false;
                ASPxLabel1.Visible = false;
            }

            //Initialice Data DataTable
            result = new DataTable();
            // ConsultData replaces this table later; an empty one here gives GenerateReport zero
            // rows, and so its no-data alert, before any query has run.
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


            // Every employee by default; the click handler swaps in the tree selection.
            employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
        }

        /// <summary>
        /// Data is fetched only through ConsultData; exceptions are logged and swallowed, so
        /// GenerateReport still runs afterwards.
        /// </summary>
        private void GenerateData()
        {
            try
            {
                // Stored before the query so the period persists even if the query then fails.
                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

                //Initialice Data DataTable
                result = new DataTable();
                // Reset to an empty table so a failed query leaves zero rows, not the data of an
                // earlier report.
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
                    // The user's own employee id is the only one queried for restricted roles.
                    alEmployees.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                }
                else
                {
                    for (int i = 0; i < employeesReport.Rows.Count; i++)
                    {
                        // Each row's idEmployees becomes one entry; both the selection table and
                        // AllAuxTab.Employees carry that column.
                        alEmployees.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                    }
                }

                // Passed by ref for ConsultData to fill or replace.
                DataTable dtData = new DataTable();
                DataTable dtEmployees = new DataTable();

                // The end bound becomes the last second of the chosen end day by adding one day
                // and subtracting one second; an end date at midnight turns into 23:59:59 of that
                // day. The start date goes in as picked.
                Reporting.logicReportPackageHoursDetailsPeriod.ConsultData(TimeTrackLogic.Logic, alEmployees, ASPxDateEdit1.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), ref dtData, ref dtEmployees);
                // dtData supplies the period rows and dtEmployees the employee rows that addData
                // receives later.
                result = dtData;
                selectedEmployees = dtEmployees;

                // Warning demo portal with limited employee and dates filters
                if(TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                {
                    // This alert appears alongside the report; generation is not stopped.
                    ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");
                }
            }
            catch (Exception ex)
            {
                // No user message here; the following GenerateReport call decides what is shown.
                time.track.utils.Shared.Log.Error("", ex);
            }
        }

        /// <summary>
        /// A null or empty result hides the viewer and alerts; otherwise one report is built from
        /// result and selectedEmployees.
        /// </summary>
        private void GenerateReport()
        {
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            }
            else
            {
                var report = new XtraReportPackageHoursDetailsPeriod(TimeTrackLogic.Logic);
                // The picked dates, not the stretched end bound, go to the report with company
                // name and brand configuration.
                report.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);
                ASPxWebDocumentViewer1.Visible = true;

                // ASPxWebDocumentViewer1.OpenReport is given the report wrapped in a
                // CachedReportSourceWeb.
                DevExpress.XtraReports.Web.CachedReportSourceWeb r_Source =
                       new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);

                ASPxWebDocumentViewer1.OpenReport(r_Source);
            }
        }

        #region Controls Events

        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {

            // A start after the end is refused with an error; identical dates are allowed.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            }
            else
            {
                //Add employee info in DataTable
                DataTable reportEmployees = new DataTable();
                // GenerateData reads only idEmployees from this table, by that exact column name.
                reportEmployees.Columns.Add("idEmployees", typeof(System.String));
                reportEmployees.Columns.Add("number", typeof(System.Int32));
                reportEmployees.Columns.Add("name", typeof(System.String));
                reportEmployees.Columns.Add("department", typeof(System.String));

                try
                {
                    // Restricted users have no tree, so generation starts at once.
                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                    {
                        GenerateData();
                        GenerateReport();
                    }
                    else
                    {
                        // Selected node Ids with no row in AllAuxTab.Employees are skipped; each
                        // match adds one row.
                        foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                        {
                            DataRow[] row = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));
                            if (row.Length > 0)
                            {
                                reportEmployees.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(row[0]["number"]), row[0]["name"].ToString(), row[0]["department"].ToString());
                            }
                        }

                        // True when nothing was selected or none of the selected nodes matched an
                        // employee.
                        if (reportEmployees.Rows.Count == 0)
                        {
                            ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                        }
                        else
                        {
                            // GenerateData reads the employees through this field, so it must be
                            // set first.
                            employeesReport = reportEmployees;
                            GenerateData();
                            GenerateReport();
                            // Both references are dropped after the report opens; the next click
                            // builds a new selection.
                            reportEmployees = null;
                            employeesReport = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the lookup or generation are logged here without an alert.
                    time.track.utils.Shared.Log.Error("", ex);
                }
            }
        }

        #endregion
    }
}
