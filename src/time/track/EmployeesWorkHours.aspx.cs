/*
 * Builds a grid of working days per employee for a chosen date range and shows it in a report
 * viewer. The button runs LoadReport, which either loads fixed rows or calls GenerateData.
 * GenerateData clamps the range, collects the employees, adds one column per day through
 * createGridColumns and has FillEmployeeWorkDays mark each day and count totals. All these steps
 * share the result table, which GenerateReport hands to one of two report classes. The date fields
 * and the stored filter dates carry the range between requests.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxTreeList;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track
{
    public partial class EmployeesWorkHours : BasePageExtended
    {
        /// <summary>
        /// Schema clone of the employees table holding the rows picked in the selection tree;
        /// GenerateData copies it into result before the day columns are added.
        /// </summary>
        private DataTable employees;

        private void Page_Load(object sender, EventArgs e)
        {
            // Ends all page handling when the user lacks access to this report.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsWorkDays)) return;

            // Runs on every request, postbacks included, so labels and breadcrumb are set each
            // time.
            loadLanguageResources();

            // Filters are set up only on the first load, so later postbacks keep the dates the
            // user entered.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit(nameof(Resources.Localization.Resx.ReportWorkingDays));

                //Carrega as Definições dos filtros
                InitData();
            }
        }

        private void LoadReport()
        {
            // When this parameter flag is set, the filters are ignored: the range is forced and
            // two fixed rows are built instead of querying data.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                ShowAlertBox(Resources.Localization.Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");

                // The range is set before createGridColumns because the day columns are created
                // from these two fields.
                ASPxDateEdit1.Date = new DateTime(2021, 2, 1);
                ASPxDateEdit2.Date = new DateTime(2021, 2, 28);

                result = new DataTable();
                result.Columns.Add("idEmployee", typeof(string));
                result.Columns.Add("number", typeof(string));
                result.Columns.Add("name", typeof(string));
                result.Columns.Add("department", typeof(string));

                createGridColumns();

                // Rows.Add fills columns by position: four identity values, one value per day
                // column of the fixed range, then the three totals, so the array length must equal
                // the column count or Rows.Add throws.
                result.Rows.Add(new object[] { "83af10a4-e22f-4436-bd5a-aa1357952787", "1000", "Carlos Mendes", "Departamento Desenvolvimento Software", "", "", "", "", "", "", "", "", "", "","W", "W", "", "", "", "", "W", "W", "W", "", "", "W", "W", "W", "W", "W",  "", "", "18 dias", "10 dias", "0 dias" });
                result.Rows.Add(new object[] { "4df8fc8c-585c-44bd-a972-e556c728e050","1001", "Paulo Sousa", "Departamento Desenvolvimento Software","", "", "", "", "", "", "", "W", "W", "W", "W", "W", "", "", "", "", "W", "W", "W", "", "", "W", "W", "W", "W", "W", "", "", "13 dias", "13 dias", "0 dias" });
            }
            else if (GenerateData() <= 0)
            {
                // GenerateData returns -1 on a bad range, an empty selection or an exception;
                // clearing result makes GenerateReport show the no-data message rather than a
                // partial table.
                result = null;
            }   

            // Called on all three paths, so after each click the viewer is either refreshed or
            // hidden.
            GenerateReport();
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.Reports, Resources.Localization.Resx.ReportWorkingDays);
            SetActiveMenuItems("ParentReports", "ReportWorkingDays");
            PageHeaderLabel.Text = Resources.Localization.Resx.ReportWorkingDays;
            ASPxLabel3.Text = Resources.Localization.Resx.Employees + ":";
            ASPxLabel1.Text = Resources.Localization.Resx.EndDate + ":";
            ASPxLabel4.Text = Resources.Localization.Resx.StartDate + ":";
            ASPxButtonReport.Text = Resources.Localization.Resx.SeeReport;
        }

        private void InitData()
        {
            // Users whose role limits them to their own data get no employee tree, and
            // GenerateData then fills only their own figures.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel3.Visible = false;
            }

            // Pre-fills the range with the dates GenerateData stored on its last run.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
        }

        private void createGridColumns()
        {
            // Columns are named only by day of month, so a range longer than a month, or one
            // crossing a month end, repeats a name such as Day1 and DataTable.Columns.Add throws.
            // GenerateData keeps the end before the first day number that would repeat.
            for (DateTime d = ASPxDateEdit1.Date; d <= ASPxDateEdit2.Date; d = d.AddDays(1))
            {
                // FillEmployeeWorkDays writes to the same name built from the day of the month, so
                // both places must keep this pattern.
                result.Columns.Add("gridColumnEmployeeDay" + d.Day.ToString(), typeof(string));
            }

            // Added after the day columns; the fixed rows in LoadReport depend on this order
            // because they fill columns by position.
            result.Columns.Add("minWorkHours", typeof(string));
            result.Columns.Add("totalWorkHours", typeof(string));
            result.Columns.Add("totalExtraHours", typeof(string));
        }

        private int GenerateData()
        {
            // Failing here leaves result untouched, and LoadReport then sets it to null.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");

                return -1;
            }

            // The first day number to repeat is the start's day in the next month, or the 1st
            // after the next month when that month is too short to have it (30 Jan: 1 Mar).
            DateTime firstRepeat = ASPxDateEdit1.Date.AddMonths(1);
            if (firstRepeat.Day != ASPxDateEdit1.Date.Day) firstRepeat = firstRepeat.AddDays(1);
            // Example: a start of 10 April gives 10 May as the first repeat, so an end of 20 May
            // becomes 9 May. The clamped value is written back to the field, so the report and the
            // stored filter show the shortened range.
            if (ASPxDateEdit2.Date >= firstRepeat)
            {
                ASPxDateEdit2.Date = firstRepeat.AddDays(-1);
            }

            // Saved so that InitData can restore this range the next time the page is first
            // loaded.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            try
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // The whole employees table is copied, but only row 0 receives day marks and
                    // totals, computed for the logged-in employee's id.
                    result = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();

                    createGridColumns();

                    var idEmployee = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;

                    FillEmployeeWorkDays(idEmployee.ToString(), 0);
                }
                else
                {
                    // Clone copies the schema without rows, so rows taken from the same table fit
                    // by ItemArray.
                    employees = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Clone();

                    foreach (TreeListNode item in SelectionTree.TreeDeps.GetSelectedNodes())
                    {
                        // Each selected node's Id is matched against idEmployees; only the first
                        // match is kept, and nodes without a match are skipped.
                        DataRow[] dr = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((time.track.logic.Dtos.TreeDto)(item.DataItem)).Id.ToString()));
                        if (dr.Length > 0)
                        {
                            employees.Rows.Add(dr[0].ItemArray);
                        }
                    }

                    if (employees.Rows.Count == 0)
                    {
                        ShowAlertBox(Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                        return -1;
                    }

                    // Working on a copy keeps employees unchanged when createGridColumns widens
                    // result.
                    result = employees.Copy();

                    createGridColumns();

                    string idEmployee = string.Empty;

                    for (int i = 0; i < result.Rows.Count; i++)
                    {
                        // The id is read from idEmployees when that column exists, otherwise from
                        // id.
                        if(result.Columns.Contains("idEmployees")) 
                        {
                            idEmployee = result.Rows[i]["idEmployees"].ToString();
                        }
                        else
                        {
                            idEmployee = result.Rows[i]["id"].ToString();
                        }
                        
                        // Passing the row index makes FillEmployeeWorkDays write into the same row
                        // the id came from.
                        FillEmployeeWorkDays(idEmployee, i);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a repeated column name in createGridColumns, ends here
                // with -1.
                utils.Shared.Log.Error("", ex);
                return -1;
            }

            // Returns 1 only when the work above completed, so LoadReport builds a report from
            // what result holds.
            return 1;
        }

        /// <summary>
        /// Fills row i of result for one employee. Each row from GetWorkResume is one date and sets
        /// that day's cell, and the three totals are written even when no rows come back. Times are
        /// compared against midnight of their own date, so only the time of day counts and midnight
        /// means none.
        /// </summary>
        void FillEmployeeWorkDays(string idEmployee, int i)
        {
            try
            {
                int totalDaysMinWorkHours = 0;
                int totalDaysEfectiveWorkHours = 0;
                int totalDaysExtraWorkHours = 0;

                DateTime start = ASPxDateEdit1.Date;
                DateTime stop = ASPxDateEdit2.Date;

                DataTable dt = TimeTrackLogic.Logic.DbMethods.GetWorkResume(start, stop, idEmployee, "", false, false, false, false, false, false);

                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        DateTime date = Convert.ToDateTime(dt.Rows[j]["date"]);

                        DateTime mW = Convert.ToDateTime(dt.Rows[j]["minWorkHours"]);
                        DateTime effW = Convert.ToDateTime(dt.Rows[j]["efectiveWorkHours"]);
                        DateTime extW = Convert.ToDateTime(dt.Rows[j]["extraHours"]);

                        // A day is marked W when it is not flagged as a fault and has any
                        // effective time, for example 07:45.
                        if (!Convert.ToBoolean(dt.Rows[j]["fault"]) && effW != new DateTime(effW.Year, effW.Month, effW.Day, 0, 0, 0))
                        {
                            result.Rows[i]["gridColumnEmployeeDay" + date.Day.ToString()] = "W";
                        }

                        // Days with required time are counted, and among them the ones that also
                        // have effective time; days without required time count in neither total.
                        if (mW != new DateTime(mW.Year, mW.Month, mW.Day, 0, 0, 0))
                        {
                            totalDaysMinWorkHours++;

                            if (effW != new DateTime(effW.Year, effW.Month, effW.Day, 0, 0, 0))
                            {
                                totalDaysEfectiveWorkHours++;
                            }
                        }

                        // Extra time counts only on days without required time. += concatenates
                        // with the cell's text, so a worked day becomes "W E" and an unmarked one
                        // " E", because an empty DBNull cell converts to an empty string.
                        if (extW != new DateTime(extW.Year, extW.Month, extW.Day, 0, 0, 0) && (mW == new DateTime(mW.Year, mW.Month, mW.Day, 0, 0, 0)))
                        {
                            totalDaysExtraWorkHours++;
                            result.Rows[i]["gridColumnEmployeeDay" + date.Day.ToString()] += " E";
                        }
                    }
                }

                // Counts become text with a fixed unit suffix; when no rows were returned, all
                // three read 0.
                result.Rows[i]["minWorkHours"] = totalDaysMinWorkHours.ToString() + " dias";
                result.Rows[i]["totalWorkHours"] = totalDaysEfectiveWorkHours.ToString() + " dias";
                result.Rows[i]["totalExtraHours"] = totalDaysExtraWorkHours.ToString() + " dias";
            }
            catch (Exception ex)
            {
                // A failure is logged and leaves this row partly filled, and GenerateData goes on
                // with the next employee.
                utils.Shared.Log.Error("", ex);
            }
        }

        private void GenerateReport()
        {
            try
            {
                // Covers both the null that LoadReport sets and an empty table.
                if (result == null || result.Rows.Count == 0)
                {
                    ASPxWebDocumentViewer1.Visible = false;
                    ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info", "");
                }
                else if (TimeTrackLogic.Logic.Parameters.ParametersDto.ShowEmployeesDepartmentInAllReports)
                {
                    // The parameter picks the report class that also shows departments; both
                    // branches pass the same table and range to addData.
                    EmployeesWorkHoursWithDepartmentXtraReport report = new EmployeesWorkHoursWithDepartmentXtraReport(TimeTrackLogic.Logic);
                    report.addData(result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.BrandConfig);
                    ASPxWebDocumentViewer1.Visible = true;
                    // The report is wrapped in a cached source before the viewer opens it.
                    DevExpress.XtraReports.Web.CachedReportSourceWeb source = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
                    ASPxWebDocumentViewer1.OpenReport(source);
                }
                else
                {
                    EmployeesWorkHoursXtraReport report = new EmployeesWorkHoursXtraReport(TimeTrackLogic.Logic);
                    report.addData(result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.BrandConfig);
                    ASPxWebDocumentViewer1.Visible = true;
                    DevExpress.XtraReports.Web.CachedReportSourceWeb source = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
                    ASPxWebDocumentViewer1.OpenReport(source);
                }
            }
            catch (Exception e)
            {
                // Errors while building the report are logged, and the viewer keeps its current
                // state.
                utils.Shared.Log.Error("", e);
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            LoadReport();
        }

        protected void ASPxDateEdit1_DateChanged(object sender, EventArgs e)
        {
            // The start month's day count minus one, for example 29 for a start of 10 April, which
            // puts the end no later than 9 May.
            int daysMonth = DateTime.DaysInMonth(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month) - 1;

            // A start past the end moves the end to the start plus that span; otherwise the end is
            // pulled back only when it lies beyond the span.
            if (ASPxDateEdit1.Date.CompareTo(ASPxDateEdit2.Date) > 0)
            {
                ASPxDateEdit2.Date = ASPxDateEdit1.Date.AddDays(daysMonth);
            }
            else
            {
                if (ASPxDateEdit1.Date.AddDays(daysMonth).CompareTo(ASPxDateEdit2.Date) < 0)
                {
                    ASPxDateEdit2.Date = ASPxDateEdit1.Date.AddDays(daysMonth);
                }
            }
        }
    }
}
