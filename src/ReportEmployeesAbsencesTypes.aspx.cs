/*
 * Builds an absence report grouped by employee and absence reason, for a chosen date range and
 * chosen reasons, and shows it in a DevExpress web document viewer. Page_Load checks access and
 * sets the labels, and on first load it restores the saved date filters and fills the reason list.
 * The button handler checks the inputs and turns the selected employees and reasons into quoted id
 * lists. It then fetches absence rows and a work summary, and folds the absence rows into one row
 * per employee and reason, adding up hours, full days and day labels. The folded table is handed
 * to one of two report classes, picked by the show-days check box.
 */
using System;
using System.Data;
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using time.track;
using time.track.logic;
using static time.track.logic.Utils;
using Resources = time.track.logic.Resources;

public partial class ReportEmployeesAbsencesTypes : BasePageExtended
{
    /// <summary>
    /// Runs on every request, including postbacks and callbacks, so labels are set each time. The
    /// date filters and the reason list are set only on the first GET, so the user's own choices
    /// survive postbacks.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        // When ValidateUserAccess returns false, the rest of the page setup is skipped.
        if(!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsAbsences)) return;

        // The query string flags fall back to true for extraHours and false for nightWork when the
        // value is missing or cannot be read.
        showExtraHours = SharedUtils.GetBool(Request.QueryString["extraHours"], true);
        nightWork = SharedUtils.GetBool(Request.QueryString["nightWork"], false);
        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("AbsencesType");
            // The start and end dates come from EmployeeDetails, which the report button writes
            // back to. A range chosen earlier is therefore shown again here.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.AbsencesVacations, Resources.Localization.Resx.AbsencesType);
        SetActiveMenuItems("ParentAbsencesVacations", "AbsencesType");
        PageHeaderLabel.Text = Resources.Localization.Resx.AbsencesType;
        ASPxLabel1.Text = Resources.Localization.Resx.Employees + ":";
        ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
        ASPxLabel4.Text = Resources.Localization.Resx.AbsenceReason + ":";
        ASPxButtonReport.Text = Resources.Localization.Resx.SeeReport;        
    }

    /// <summary>
    /// Sets up the employee selector for the current role, prepares empty tables, and binds the
    /// absence reasons into the list box inside the drop-down.
    /// </summary>
    private void InitData()
    {
        // When the role's OnlyIsDataBool flag is set, the department tree and its label are
        // hidden. The report button then uses only the signed-in user's own employee id.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            this.SelectionTree.TreeDeps.Enabled = false;
            this.SelectionTree.TreeDeps.Visible = false;
            this.SelectionTree.DdNodes.Visible = false;
            this.ASPxLabel1.Visible = false;
        }

        // The button handler replaces this table with the query result before anything reads it.
        result = new DataTable();
        result.Columns.Add(new DataColumn("idEmployee", typeof(string)));
        result.Columns.Add(new DataColumn("number", typeof(int)));
        result.Columns.Add(new DataColumn("name", typeof(string)));
        result.Columns.Add(new DataColumn("depName", typeof(string)));
        result.Columns.Add(new DataColumn("date", typeof(string)));
        result.Columns.Add(new DataColumn("weekDayName", typeof(string)));
        result.Columns.Add(new DataColumn("weekCalc", typeof(int)));
        result.Columns.Add(new DataColumn("movEntry1", typeof(string)));
        result.Columns.Add(new DataColumn("movExit1", typeof(string)));
        result.Columns.Add(new DataColumn("movEntry2", typeof(string)));
        result.Columns.Add(new DataColumn("movExit2", typeof(string)));
        result.Columns.Add(new DataColumn("movEntry3", typeof(string)));
        result.Columns.Add(new DataColumn("movExit3", typeof(string)));
        result.Columns.Add(new DataColumn("movEntry4", typeof(string)));
        result.Columns.Add(new DataColumn("movExit4", typeof(string)));
        result.Columns.Add(new DataColumn("movEntry5", typeof(string)));
        result.Columns.Add(new DataColumn("movExit5", typeof(string)));
        result.Columns.Add(new DataColumn("expectedHours", typeof(string)));
        result.Columns.Add(new DataColumn("efectiveHours", typeof(string)));
        result.Columns.Add(new DataColumn("extraHours", typeof(string)));
        result.Columns.Add(new DataColumn("late", typeof(string)));
        result.Columns.Add(new DataColumn("extraInfo", typeof(string)));
        result.Columns.Add(new DataColumn("absenceInfo", typeof(string)));
        result.Columns.Add(new DataColumn("hasErrors", typeof(string)));
        result.Columns.Add(new DataColumn("HoursExpectedWork", typeof(float)));
        result.Columns.Add(new DataColumn("HoursEfectiveWork", typeof(float)));
        result.Columns.Add(new DataColumn("HoursLateTime", typeof(float)));
        result.Columns.Add(new DataColumn("HoursExtra", typeof(float)));


        selectedEmployees = new DataTable();
        selectedEmployees.Columns.Add(new DataColumn("idEmployee", typeof(string)));
        selectedEmployees.Columns.Add(new DataColumn("number", typeof(string)));
        selectedEmployees.Columns.Add(new DataColumn("name", typeof(string)));
        selectedEmployees.Columns.Add(new DataColumn("depName", typeof(string)));

        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;

        // The reason list box sits inside the drop-down template and is found by the id "listBox".
        // The same lookup is repeated in the click handler to read the selection.
        ASPxListBox cb = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        cb.Items.Clear();
        cb.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ReasonList;
        cb.ValueField = "IdReasons";
        cb.TextField = "Name";
        cb.DataBind();
    }
    /// <summary>
    /// The checks run in a fixed order: date order, then employees, then reasons. Each failing
    /// check shows an alert and returns before any database call.
    /// </summary>
    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Only a start date later than the end date is rejected. Equal dates give a single-day
        // report.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }
        // The dates are saved before the other checks, so they are kept even if the employee or
        // reason check fails afterwards.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        string selectedEmplList = "";
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // The id is wrapped in single quotes so it has the same shape as the comma-separated
            // quoted list that GetSelectedIdEmployeesList returns.
            selectedEmplList = "'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'";
        }
        else
        {
            selectedEmplList = this.SelectionTree.GetSelectedIdEmployeesList();
        }

        // An empty string means no employee was selected, so no query is made.
        if (selectedEmplList == "")
        {
            ShowAlertBox(Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
            return;
        }

        ASPxListBox cb = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        if(cb.SelectedItems.Count == 0)
        {
            ShowAlertBox("Tem de escolher pelo menos um motivo de ausência!", "Warning", "");
            return;
        }

        string reasonList = "";
        foreach (ListEditItem item in cb.SelectedItems)
        {
            Guid reasonId;
            // Values that do not parse as a Guid, and Guid.Empty, are skipped. Two valid picks g1
            // and g2 give the string 'g1', 'g2'.
            if (Guid.TryParse(item.Value.ToString(), out reasonId) && reasonId != Guid.Empty)
            {
                reasonList += reasonList == "" ? string.Format("'{0}'", reasonId) : string.Format(", '{0}'", reasonId);
            }
        }

        // The end bound is the end day plus one day minus one second, which is 23:59:59 of the end
        // day, so absences on that whole day are included. The radio list value is passed on as an
        // integer.
        result = TimeTrackLogic.Logic.DbMethods.GetEmployeesDatePeriodAbsencesByReasons(selectedEmplList, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), reasonList, Convert.ToInt32(this.ASPxRadioButtonList.Value));
        if (result == null || result.Rows.Count == 0)
        {
            this.ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }
        else
        {
            // The report table keeps a running total per employee and reason. countFaults holds
            // the summed time as a TimeSpan, and absenceDays counts how many source rows were
            // merged.
            DataTable xr_data = new DataTable();
            xr_data.Columns.Add(new DataColumn("idEmployee", typeof(string)));
            xr_data.Columns.Add(new DataColumn("idReason", typeof(string)));
            xr_data.Columns.Add(new DataColumn("number", typeof(int)));
            xr_data.Columns.Add(new DataColumn("employeeName", typeof(string)));
            xr_data.Columns.Add(new DataColumn("reason", typeof(string)));
            xr_data.Columns.Add(new DataColumn("entireDays", typeof(string)));
            xr_data.Columns.Add(new DataColumn("absenceTime", typeof(string)));
            xr_data.Columns.Add(new DataColumn("absenceCompleteDays", typeof(int)));
            xr_data.Columns.Add(new DataColumn("absenceDays", typeof(int)));
            xr_data.Columns.Add(new DataColumn("countFaults", typeof(TimeSpan)));
            xr_data.Columns.Add(new DataColumn("days", typeof(string)));
            xr_data.Columns.Add(new DataColumn("rhEmployeeNumber", typeof(string)));
            xr_data.Columns.Add(new DataColumn("department", typeof(string)));

            // The work summary for the same employees and range is used twice: to count full
            // absence days, and to map each absence start to the working day it falls in.
            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetWorkResume(ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "", selectedEmplList);
            foreach (DataRow dr in result.Rows)
            {
                int faltasInt = Utils.GetAbsenceFullDay(dr, dt);
                int hours = Convert.ToInt32(dr["hours"]);
                int minutes = Convert.ToInt32(dr["minutes"]);
                // Hours and minutes go into a TimeSpan, so large totals roll over into days. For
                // example, 26 h 10 min becomes Days 1, Hours 2, Minutes 10, and these three parts
                // are passed separately to BuildTotalAbsenceTime.
                TimeSpan faltasHoras = new TimeSpan(0, hours, minutes, 0);
                DateTime drdate = Convert.ToDateTime(dr["startDate"]);

                // The comparisons are strict, so an absence starting exactly at startOfDay or
                // endOfDay does not match. When a summary row's startOfDay–endOfDay window
                // contains the absence start, the label uses that row's date instead of the
                // calendar date of the start. Only the first match is used.
                DataRow[] rows = dt.Select($"idEmployee = '{dr["idEmployee"]}' AND startOfDay < '{DateTimeToString(drdate)}' AND endOfDay > '{DateTimeToString(drdate)}'");
                if(rows != null && rows.Length > 0)
                {
                    drdate = Convert.ToDateTime(rows[0]["date"]);
                }

                // Rows with no full days and no time are left out, so they add neither days nor a
                // day label.
                if (faltasInt > 0 || faltasHoras.TotalHours > 0)
                {
                    // At most one row exists per employee and reason pair, because a new row is
                    // added only when this lookup finds none.
                    DataRow[] existRows = xr_data.Select($"idEmployee = '{dr["idEmployee"]}' AND idReason = '{dr["idReason"]}'");
                    if (existRows.Length == 0)
                    {
                        xr_data.Rows.Add(
                          dr["idEmployee"].ToString(),
                          dr["idReason"].ToString(),
                          Convert.ToInt32(dr["number"]),
                          dr["emplName"].ToString(),
                          dr["reasonName"].ToString(),
                          faltasInt,
                          BuildTotalAbsenceTime(faltasHoras.Days, faltasHoras.Hours, faltasHoras.Minutes, false),
                          faltasInt,
                          1,
                          faltasHoras,
                          DateTimeToStringDayMonthText(drdate),
                          dr["rhEmployeeNumber"].ToString(),
                          dr["depName"].ToString()
                          );
                    }
                    else
                    {
                        // The stored totals are added to the current row's values. For example, 2
                        // h 30 min followed by 1 h 45 min gives countFaults of 4 h 15 min and
                        // absenceDays of 2.
                        faltasHoras = faltasHoras.Add((TimeSpan)existRows[0]["countFaults"]);
                        faltasInt += Convert.ToInt32(existRows[0]["absenceCompleteDays"]);

                        existRows[0]["entireDays"] = faltasInt;
                        existRows[0]["absenceTime"] = BuildTotalAbsenceTime(faltasHoras.Days, faltasHoras.Hours, faltasHoras.Minutes, false);
                        existRows[0]["absenceCompleteDays"] = faltasInt;
                        existRows[0]["absenceDays"] = Convert.ToInt32(existRows[0]["absenceDays"]) + 1;
                        existRows[0]["countFaults"] = faltasHoras;
                        string dayText = DateTimeToStringDayMonthText(drdate);
                        // A day label is appended only if the days text does not already contain
                        // it. Several absences on the same day therefore add one label, while
                        // absenceDays still counts each row.
                        if (!existRows[0]["days"].ToString().Contains(dayText))
                        {
                            existRows[0]["days"] = existRows[0]["days"].ToString() + "; " + dayText;
                        }
                    }
                }
            }

            // This is reached when every fetched row had zero days and zero time.
            if (xr_data == null || xr_data.Rows.Count == 0)
            {
                this.ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info", "");
                return;
            }

            // Both report classes take the same addData arguments and are shown the same way. The
            // check box only decides whether the variant with the day list is used.
            if (this.ASPxCheckBoxShowDays.Checked)
            {
                EmployeesAbsencesTypesWithDaysXtraReport xr = new EmployeesAbsencesTypesWithDaysXtraReport(TimeTrackLogic.Logic);

                xr.addData(xr_data, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName,
                    Resources.Localization.Resx.AbsencesType, TimeTrackLogic.BrandConfig);

                this.ASPxWebDocumentViewer1.Visible = true;
                CachedReportSourceWeb c = new CachedReportSourceWeb(xr);
                ASPxWebDocumentViewer1.OpenReport(c);
            }
            else
            {
                EmployeesAbsencesTypesXtraReport xr = new EmployeesAbsencesTypesXtraReport(TimeTrackLogic.Logic);

                xr.addData(xr_data, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName,
                    Resources.Localization.Resx.AbsencesType, TimeTrackLogic.BrandConfig);

                this.ASPxWebDocumentViewer1.Visible = true;
                CachedReportSourceWeb c = new CachedReportSourceWeb(xr);
                ASPxWebDocumentViewer1.OpenReport(c);
            }
        }
    }
}
