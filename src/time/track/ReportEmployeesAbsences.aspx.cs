/*
 * Produces a per-employee absence grid over a date range and renders it through a web document
 * viewer. The button calls LoadReport, which either fills result with fixed demo rows or calls
 * GenerateData. GenerateData (or FillEmployeeAbsences for self-only roles) adds one text column
 * and one colour column per day through createGridColumns. It then writes each absence or vacation
 * into the cell for its day of month and sums the hours into total columns. GenerateReport reads
 * result and picks the report class with or without a department column. The start-date handler
 * caps the end date so the day-number column names never repeat.
 */
using DevExpress.XtraReports.Web;
using System;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;

namespace time.track
{
    public partial class ReportEmployeesAbsences : BasePageExtended
    {
        /// <summary>
        /// Holds only the employees chosen in the tree: it has the Employees table's schema and is
        /// copied into result once filled.
        /// </summary>
        DataTable employees;

        /// <summary>
        /// The access check returns before anything else runs. Labels are localised on every
        /// request, while the audit entry and the initial dates are set only on the first
        /// non-callback request.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsAbsences))
            {
                return;
            }

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportAbsences");
                InitData();
            }
        }

        #region Private Methods

        private void LoadReport()
        {
            // In demo mode the picked range is replaced by a fixed one and result is built by hand
            // instead of from the database, so the filters have no effect.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
                ASPxDateEdit1.Date = new DateTime(2021, 2, 1);
                ASPxDateEdit2.Date = new DateTime(2021, 2, 28);

                result = new DataTable();
                result.Columns.Add("idEmployee", typeof(string));
                result.Columns.Add("number", typeof(string));
                result.Columns.Add("name", typeof(string));
                result.Columns.Add("department", typeof(string));

                // createGridColumns must run after the four base columns and before the rows are
                // added. Each object array fills the columns by position: id, number, name,
                // department, then a text and colour pair per day, then vacancies, unjustified
                // total and justified total.
                createGridColumns();

                result.Rows.Add(new object[] {"83af10a4-e22f-4436-bd5a-aa1357952787","1000","Rui Tavares","Departamento Desenvolvimento Software","J-8:0;","#8080FF;#FF8000","J-8:0;","#8080FF;#FF8000","J-8:0;","#8080FF;#FF8000","J-8:0;","#8080FF;#FF8000","J-8:0;","#8080FF;#FF8000","J-0:0;","#8080FF;#FF8000","J-0:0;","#8080FF;#FF8000","J-8:0;","#8080FF;#FF8000","J-8:0;","#8080FF;#FF8000","J-8:0;","#FFFF00;#400000","","","","","","","","","F.","","","","","","I-1D 0:4;","#FF0000;#000000","I-1D 0:5;","#FF0000;#000000","","","","","I-1D 0:2;","#FF0000;#000000","I-1D 0:1;","#FF0000;#000000","I-1D 0:3;","#FF0000;#000000","I-1D 0:3;","#FF0000;#000000","I-1D 0:2;","#FF0000;#000000","","","","","1","00:20","64:00:00"});
                result.Rows.Add(new object[] {"4df8fc8c-585c-44bd-a972-e556c728e050","1001","Nuno Lopes","Departamento Desenvolvimento Software","J-8:0;","MistyRose;#00FFFF","J-8:0;","MistyRose;#00FFFF","J-8:0;","MistyRose;#00FFFF","J-8:0;","MistyRose;#00FFFF","J-8:0;","MistyRose;#00FFFF","","","","","","","","","I-1D 0:5;","#FF0000;#000000","I-1D 2:52;","#FF0000;#000000","","","","","","","F.","","","","I-1D 0:10; I-1D 2:59;","#FF0000;#000000","I-1D 0:2;","#FF0000;#000000","I-1D 0:5;","#FF0000;#000000","","","","","I-1D 0:4;","#FF0000;#000000","I-1D 0:3;","#FF0000;#000000","I-1D 0:37;","#FF0000;#000000","I-1D 2:58; I-1D 0:42;","#FF0000;#000000","I-1D 0:7;","#FF0000;#000000","","","","","1","10:44","40:00:00"});
            }
            else
            {
                // GenerateData returns 0 for a rejected filter or a failed build. Any other
                // outcome returns 1 and goes on to the report.
                if (GenerateData() <= 0)
                {
                    // A null result makes GenerateReport hide the viewer and show the no-data
                    // alert instead of rendering a partly built table.
                    result = null;
                }
            }

            GenerateReport();
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.AbsencesVacations, Resx.Faults);
            SetActiveMenuItems("ParentAbsencesVacations", "Faults");

            PageHeaderLabel.Text = Resx.Faults;
            ASPxLabel1.Text = Resx.EndDate + ":";
            ASPxLabel2.Text = Resx.StartDate + ":";
            ASPxLabelDep.Text = Resx.Employees + ":";
            ASPxButtonReport.Text = Resx.SeeReport;
        }

        /// <summary>
        /// Builds one result row per employee, with a text cell and a colour cell per day plus
        /// three totals. Returns 0 when the dates are reversed, no employee is selected or
        /// building the rows fails, otherwise 1.
        /// </summary>
        private int GenerateData()
        {
            // A reversed range is rejected before the dates are stored or any query runs.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return 0;
            }

            // The range is written back to EmployeeDetails before building, which is where
            // InitData reads the dates from on a later first load.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            Guid idEmployee;

            try
            {
                // Self-only roles get a copy of the whole Employees table, and
                // FillEmployeeAbsences writes this employee's data into row index 0.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    result = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();

                    createGridColumns();

                    idEmployee = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;
                    FillEmployeeAbsences(idEmployee.ToString(), 0);
                }
                else
                {
                    // Clone copies only the schema, so employees starts empty and receives just
                    // the rows of the selected tree nodes.
                    employees = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Clone();
                    
                    foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                    {
                        // Each selected node's Id is looked up in the Employees table with a
                        // DataTable.Select filter. A node with no matching row adds nothing, and
                        // only the first match is taken.
                        var rows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select("idEmployees = '" + ((TreeDto)node.DataItem).Id.ToString() + "'");
                        if (rows.Length > 0)
                        {
                            employees.Rows.Add(rows[0].ItemArray);
                        }
                    }

                    if (employees.Rows.Count == 0)
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                        return 0;
                    }

                    result = new DataTable();
                    result = employees.Copy();

                    createGridColumns();
                    string idEmployees = string.Empty;

                    // The start is truncated to midnight, and the end comes from
                    // SharedUtils.GetEndDay. Both bound every day loop below.
                    DateTime startDate = ASPxDateEdit1.Date.Date;
                    DateTime endDate = SharedUtils.GetEndDay(ASPxDateEdit2.Date);

                    for (int i = 0; i < result.Rows.Count; i++)
                    {
                        // The id is read from idEmployees when that column exists, otherwise from
                        // id.
                        if (result.Columns.Contains("idEmployees"))
                        {
                            idEmployees = result.Rows[i]["idEmployees"].ToString();
                        }
                        else
                        {
                            idEmployees = result.Rows[i]["id"].ToString();
                        }

                        // The totals are reset per employee, so each row's total columns cover
                        // only that employee.
                        TimeSpan falhaInjust = new TimeSpan(0, 0, 0, 0);
                        TimeSpan falhaJust = new TimeSpan(0, 0, 0, 0);
                        int numberVacationDays = 0;

                        // The rows for four reason ids are merged into one table by appending
                        // ItemArray values, so every appended row must match the first query's
                        // column order.
                        DataTable dtTeste = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployees, startDate, endDate, "64696ecc-4ffd-4e76-b646-67b947444cbb");
                        foreach (DataRow item in TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployees, startDate, endDate, "de0032ab-357b-42e9-9188-d61592dbe2c5").Rows)
                        {
                            dtTeste.Rows.Add(item.ItemArray);
                        }
                        foreach (DataRow item in TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployees, startDate, endDate, "64696ecc-4ffd-4e76-b646-67b947444cbe").Rows)
                        {
                            dtTeste.Rows.Add(item.ItemArray);
                        }
                        foreach (DataRow item in TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployees, startDate, endDate, "64696ecc-4ffd-4e76-b646-67b947444cbc").Rows)
                        {
                            dtTeste.Rows.Add(item.ItemArray);
                        }
                        if (dtTeste != null && dtTeste.Rows.Count > 0)
                        {
                            for (int j = 0; j < dtTeste.Rows.Count; j++)
                            {
                                if (SharedUtils.IsSystemFault(dtTeste.Rows[j]["idReason"].ToString(), false))
                                {
                                    int numberDays = Convert.ToInt32(dtTeste.Rows[j]["numberDays"]);
                                    int hours = Convert.ToInt32(dtTeste.Rows[j]["hours"]);
                                    int minutes = Convert.ToInt32(dtTeste.Rows[j]["minutes"]);
                                    DateTime tempDTime = Convert.ToDateTime(dtTeste.Rows[j]["startDate"]);
                                    DateTime tempDTime1 = Convert.ToDateTime(dtTeste.Rows[j]["endDate"]);
                                    string color = "";
                                    // The colour is stored as back;text only when both parts are
                                    // non-empty. Otherwise an empty string is written, which still
                                    // replaces any colour set earlier for that day.
                                    if (dtTeste.Rows[j]["backColor"].ToString() != "" && dtTeste.Rows[j]["textColor"].ToString() != "")
                                    {
                                        color = dtTeste.Rows[j]["backColor"]?.ToString() + ";" + dtTeste.Rows[j]["textColor"]?.ToString();
                                    }

                                    // An end earlier than the start is moved one day later. For
                                    // example, a start at 22:00 and an end at 06:00 on the same
                                    // date gives an end of 06:00 the next day, so the loop below
                                    // runs once, for the start day.
                                    if (tempDTime > tempDTime1)
                                    {
                                        tempDTime1 = tempDTime1.AddDays(1);
                                    }

                                    // The loop steps one day at a time from the record's start,
                                    // keeping its time of day, and stops past the range end or the
                                    // record end. A 09:00 start with an end at 08:00 two days
                                    // later covers two days, not three.
                                    for (DateTime dt = tempDTime; dt <= endDate && dt <= tempDTime1; )
                                    {
                                        // Days before the range start are skipped, but the loop
                                        // still advances, so records that began earlier only fill
                                        // their in-range days.
                                        if (dt.Date < startDate) { dt = dt.AddDays(1); continue; }
                                        // When SundayFaultsFD is set, Sundays get the FD marker
                                        // instead of I. Both markers add to the unjustified total.
                                        if (TimeTrackLogic.Logic.Parameters.ParametersDto.SundayFaultsFD && dt.DayOfWeek == DayOfWeek.Sunday)
                                        {
                                            // Text is appended with a leading space, so several
                                            // absences on one day share a cell, e.g. " I-0:4
                                            // J-1:0".
                                            result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()] = result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()]?.ToString() + " FD-" + BuildAbsenceTime(numberDays, hours, minutes);
                                            result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString() + "_Color"] = color;
                                            // Every covered day adds the record's hours and
                                            // minutes again; numberDays only changes the cell
                                            // text. A three-day record of 2h30 adds 7:30 in total.
                                            falhaInjust = falhaInjust.Add(new TimeSpan(0, hours, minutes, 0));
                                            dt = dt.AddDays(1);
                                        }
                                        else
                                        {
                                            result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()] = result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()]?.ToString() + " I-" + BuildAbsenceTime(numberDays, hours, minutes);
                                            result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString() + "_Color"] = color;
                                            falhaInjust = falhaInjust.Add(new TimeSpan(0, hours, minutes, 0));
                                            dt = dt.AddDays(1);
                                        }
                                    }
                                }
                            }
                        }

                        // The total is written even when it is zero, giving "0:0".
                        result.Rows[i]["injustAbsences"] = BuildTotalAbsenceTime(falhaInjust.Days, falhaInjust.Hours, falhaInjust.Minutes);

                        // All absences in the period are loaded again here; rows with system-fault
                        // reasons are skipped so they are not counted twice.
                        DataTable dt1 = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsences(idEmployees, startDate, endDate);
                        if (dt1 != null && dt1.Rows.Count > 0)
                        {
                            for (int j = 0; j < dt1.Rows.Count; j++)
                            {
                                if (!SharedUtils.IsSystemFault(dt1.Rows[j]["idReason"].ToString(), false))
                                {
                                    int numberDays = Convert.ToInt32(dt1.Rows[j]["numberDays"]);
                                    int hours = Convert.ToInt32(dt1.Rows[j]["hours"]);
                                    int minutes = Convert.ToInt32(dt1.Rows[j]["minutes"]);
                                    DateTime tempDTime = Convert.ToDateTime(dt1.Rows[j]["startDate"]);
                                    DateTime tempDTime1 = Convert.ToDateTime(dt1.Rows[j]["endDate"]);
                                    string color = "";
                                    if (dt1.Rows[j]["backColor"].ToString() != "" && dt1.Rows[j]["textColor"].ToString() != "")
                                    {
                                        color = dt1.Rows[j]["backColor"]?.ToString() + ";" + dt1.Rows[j]["textColor"]?.ToString();
                                    }

                                    if (tempDTime > tempDTime1)
                                    {
                                        tempDTime1 = tempDTime1.AddDays(1);
                                    }

                                    // Here the step is in the for header, so continue still
                                    // advances dt.
                                    for (DateTime dt = tempDTime; dt <= endDate && dt <= tempDTime1; dt = dt.AddDays(1))
                                    {
                                        if (dt.Date < startDate) continue;
                                        result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()] = result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()]?.ToString() + " J-" + BuildAbsenceTime(numberDays, hours, minutes);
                                        result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString() + "_Color"] = color;
                                        falhaJust = falhaJust.Add(new TimeSpan(0, hours, minutes, 0));
                                    }
                                }
                            }
                        }

                        result.Rows[i]["justAbsences"] = BuildTotalAbsenceTime(falhaJust.Days, falhaJust.Hours, falhaJust.Minutes);

                        // Each vacation day appends " F." and counts one day. No colour is
                        // written, and the end-before-start adjustment is not applied.
                        DataTable dt2 = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodVacations(idEmployees, startDate, endDate);
                        if (dt2 != null && dt2.Rows.Count > 0)
                        {
                            for (int j = 0; j < dt2.Rows.Count; j++)
                            {
                                DateTime auxStartDate = Convert.ToDateTime(dt2.Rows[j]["startDate"]);
                                DateTime endDate1 = Convert.ToDateTime(dt2.Rows[j]["endDate"]);
                                for (DateTime dt = auxStartDate; dt <= endDate && dt <= endDate1; dt = dt.AddDays(1))
                                {
                                    if (dt.Date < startDate) continue;
                                    result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()] = result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()]?.ToString() + " F.";
                                    numberVacationDays++;
                                }
                            }
                        }

                        // vacancies is the count of marked days, not of vacation records. Two
                        // overlapping records on the same day count twice.
                        result.Rows[i]["vacancies"] = numberVacationDays;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the rows is logged and returns 0, which makes
                // LoadReport discard the partly filled result.
                utils.Shared.Log.Error("", ex);
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Days are folded into hours and minutes are not padded. For example, days 1, hours 2,
        /// minutes 5 gives "26:5".
        /// </summary>
        private string BuildTotalAbsenceTime(int days, int hours, int minutes)
        {
            System.Text.StringBuilder output = new System.Text.StringBuilder();

            if (days > 0)
            {
                hours = hours + (days * 24);
            }

            output.Append(hours);
            output.Append(":");
            output.Append(minutes);

            return output.ToString();
        }

        /// <summary>
        /// Fills one row, index i, for a single employee. It queries only one reason id for the
        /// I/FD pass and treats every other reason as J, then marks vacations. Errors are logged
        /// and swallowed, so GenerateData still returns 1 after a failure here.
        /// </summary>
        private void FillEmployeeAbsences(string idEmployee, int i)
        {
            try
            {
                // The start here keeps its time of day for the queries, so the skip tests below
                // compare .Date on both sides.
                DateTime startDate = ASPxDateEdit1.Date;
                DateTime endDate = SharedUtils.GetEndDay(ASPxDateEdit2.Date);

                TimeSpan falhaInjust = new TimeSpan(0, 0, 0, 0);
                TimeSpan falhaJust = new TimeSpan(0, 0, 0, 0);
                int numberVacationDays = 0;

                DataTable dtTest = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployee, startDate, endDate, "64696ecc-4ffd-4e76-b646-67b947444cbb");
                if (dtTest != null && dtTest.Rows.Count > 0)
                {
                    for (int j = 0; j < dtTest.Rows.Count; j++)
                    {
                        // Rows whose idReason differs from the queried id are skipped.
                        if (dtTest.Rows[j]["idReason"].ToString() != "64696ecc-4ffd-4e76-b646-67b947444cbb")
                            continue;

                        int numberDays = Convert.ToInt32(dtTest.Rows[j]["numberDays"]);
                        int hours = Convert.ToInt32(dtTest.Rows[j]["hours"]);
                        int minutes = Convert.ToInt32(dtTest.Rows[j]["minutes"]);
                        DateTime tempDTime = Convert.ToDateTime(dtTest.Rows[j]["startDate"]);
                        DateTime tempDTime1 = Convert.ToDateTime(dtTest.Rows[j]["endDate"]);

                        if (tempDTime > tempDTime1)
                        {
                            tempDTime1 = tempDTime1.AddDays(1);
                        }

                        for (DateTime dt = tempDTime; dt <= endDate && dt <= tempDTime1; )
                        {
                            if (dt.Date < startDate.Date) { dt = dt.AddDays(1); continue; }
                            if (TimeTrackLogic.Logic.Parameters.ParametersDto.SundayFaultsFD && dt.DayOfWeek == DayOfWeek.Sunday)
                            {
                                // Unlike the J and F passes, this assignment replaces the cell
                                // instead of appending, and no colour cell is written in this
                                // method.
                                result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()] = "FD-" + BuildAbsenceTime(numberDays, hours, minutes);
                                falhaInjust = falhaInjust.Add(new TimeSpan(0, hours, minutes, 0));
                                dt = dt.AddDays(1);
                            }
                            else
                            {
                                result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()] = "I-" + BuildAbsenceTime(numberDays, hours, minutes);
                                falhaInjust = falhaInjust.Add(new TimeSpan(0, hours, minutes, 0));
                                dt = dt.AddDays(1);
                            }
                        }
                    }
                }

                // The totals here use Utils.BuildTotalAbsenceTime with an extra true argument, not
                // this class's BuildTotalAbsenceTime.
                result.Rows[i]["injustAbsences"] = time.track.logic.Utils.BuildTotalAbsenceTime(falhaInjust.Days, falhaInjust.Hours, falhaInjust.Minutes, true);

                DataTable dtTestJustAbsences = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsences(idEmployee, startDate, endDate);
                if (dtTestJustAbsences != null && dtTestJustAbsences.Rows.Count > 0)
                {
                    for (int j = 0; j < dtTestJustAbsences.Rows.Count; j++)
                    {
                        // This is the inverse filter of the first pass: every reason except the
                        // one queried above is shown as J.
                        if (dtTestJustAbsences.Rows[j]["idReason"].ToString() == "64696ecc-4ffd-4e76-b646-67b947444cbb")
                            continue;

                        int numberDays = Convert.ToInt32(dtTestJustAbsences.Rows[j]["numberDays"]);
                        int hours = Convert.ToInt32(dtTestJustAbsences.Rows[j]["hours"]);
                        int minutes = Convert.ToInt32(dtTestJustAbsences.Rows[j]["minutes"]);
                        DateTime tempDTime = Convert.ToDateTime(dtTestJustAbsences.Rows[j]["startDate"]);
                        DateTime tempDTime1 = Convert.ToDateTime(dtTestJustAbsences.Rows[j]["endDate"]);

                        if (tempDTime > tempDTime1)
                        {
                            tempDTime1 = tempDTime1.AddDays(1);
                        }

                        for (DateTime dt = tempDTime; dt <= endDate && dt <= tempDTime1; dt = dt.AddDays(1))
                        {
                            if (dt.Date < startDate.Date) continue;
                            result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()] = result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()]?.ToString() + " J-" + BuildAbsenceTime(numberDays, hours, minutes);
                            falhaJust = falhaJust.Add(new TimeSpan(0, hours, minutes, 0));
                        }
                    }
                }

                result.Rows[i]["justAbsences"] = time.track.logic.Utils.BuildTotalAbsenceTime(falhaJust.Days, falhaJust.Hours, falhaJust.Minutes, true);

                // Vacation days are marked and counted the same way as in GenerateData.
                DataTable dtTest2 = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodVacations(idEmployee, startDate, endDate);
                if (dtTest2 != null && dtTest2.Rows.Count > 0)
                {
                    for (int j = 0; j < dtTest2.Rows.Count; j++)
                    {
                        DateTime auxStartDate = Convert.ToDateTime(dtTest2.Rows[j]["startDate"]);
                        DateTime endDate1 = Convert.ToDateTime(dtTest2.Rows[j]["endDate"]);
                        for (DateTime dt = auxStartDate; dt <= endDate && dt <= endDate1; dt = dt.AddDays(1))
                        {
                            if (dt.Date < startDate.Date) continue;
                            result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()] = result.Rows[i]["gridColumnEmployeeDay" + dt.Day.ToString()]?.ToString() + " F.";
                            numberVacationDays++;
                        }
                    }
                }

                result.Rows[i]["vacancies"] = numberVacationDays;
            }
            catch (Exception ex) { utils.Shared.Log.Error("", ex); }
        }

        /// <summary>
        /// Formats one absence for a day cell. Days appear only when positive, and minutes are not
        /// padded: (2, 1, 30) gives "2D 1:30" and (0, 0, 5) gives "0:5".
        /// </summary>
        private string BuildAbsenceTime(int days, int hours, int minutes)
        {
            System.Text.StringBuilder output = new System.Text.StringBuilder();

            if (days > 0)
            {
                output.Append(days.ToString() + "D ");
            }
            output.Append(hours);
            output.Append(":");
            output.Append(minutes);

            return output.ToString();
        }

        /// <summary>
        /// Adds a text column and a _Color column for each day, named only by day of month, then
        /// the three total columns. A range in which a day number repeats would add a duplicate
        /// name, which DataColumnCollection.Add rejects with an exception. So it must run once on a
        /// result that has none of these columns yet.
        /// </summary>
        private void createGridColumns()
        {
            for (DateTime dt = ASPxDateEdit1.Date.Date; dt <= SharedUtils.GetEndDay(ASPxDateEdit2.Date); dt = dt.AddDays(1))
            {
                result.Columns.Add("gridColumnEmployeeDay" + dt.Day.ToString(), typeof(string));
                result.Columns.Add("gridColumnEmployeeDay" + dt.Day.ToString() + "_Color", typeof(string));
            }

            result.Columns.Add("vacancies", typeof(int));
            result.Columns.Add("injustAbsences", typeof(string));
            result.Columns.Add("justAbsences", typeof(string));

        }

        private void GenerateReport()
        {
            try
            {
                // A null or empty result hides the viewer, so an earlier report does not stay
                // visible next to the alert.
                if (result == null || result.Rows.Count == 0)
                {
                    ASPxWebDocumentViewer1.Visible = false;
                    ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
                    return;
                }

                // ShowEmployeesDepartmentInAllReports picks the report class; both variants
                // receive the same table, range, title and brand configuration.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.ShowEmployeesDepartmentInAllReports)
                {
                    EmployeesAbsencesWithDepartmentXtraReport xtraReport = new EmployeesAbsencesWithDepartmentXtraReport(TimeTrackLogic.Logic);
                    xtraReport.addData(result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, Resx.Faults, TimeTrackLogic.BrandConfig);
                    ASPxWebDocumentViewer1.Visible = true;
                    CachedReportSourceWeb cachedReportSourceWeb = new CachedReportSourceWeb(xtraReport);
                    ASPxWebDocumentViewer1.OpenReport(cachedReportSourceWeb);
                }
                else
                {
                    EmployeesAbsencesXtraReport xtraReport = new EmployeesAbsencesXtraReport(TimeTrackLogic.Logic);
                    xtraReport.addData(result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, Resx.Faults, TimeTrackLogic.BrandConfig);
                    ASPxWebDocumentViewer1.Visible = true;
                    CachedReportSourceWeb cachedReportSourceWeb = new CachedReportSourceWeb(xtraReport);
                    ASPxWebDocumentViewer1.OpenReport(cachedReportSourceWeb);
                }
            }
            catch
            {

            }
        }

        private void InitData()
        {
            // Self-only roles cannot choose employees, so the tree, its label and its dropdown are
            // hidden.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                ASPxLabelDep.Visible = false;
                SelectionTree.DdNodes.Visible = false;
            }

            // The range is restored from EmployeeDetails, the same fields GenerateData writes
            // before each build.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
        }

        #endregion

        #region Events

        protected void Button1_Click(object sender, EventArgs e)
        {
            // LoadReport handles validation, alerts and rendering, so the button only delegates.
            LoadReport();
        }

        /// <summary>
        /// Keeps the end date before the first day number that would repeat: the start's day in
        /// the next month, or the 1st after it when that month is too short. For example, 15 Jan
        /// gives at most 14 Feb, so day columns 15–31 then 1–14 never repeat; 30 Jan gives 28 Feb.
        /// </summary>
        protected void ASPxDateEdit1_DateChanged(object sender, EventArgs e)
        {
            // days is the length from the start to the same point one month later, minus one when
            // that date keeps the day number. A start on day 31 of a 31-day month followed by a
            // 30-day month gives 30 days with no subtraction, capping the end at day 30. The
            // columns then run 31, 1 to 30 with no repeat.
            int days = (ASPxDateEdit1.Date.AddMonths(1) - ASPxDateEdit1.Date).Days - (ASPxDateEdit1.Date.AddMonths(1).Day == ASPxDateEdit1.Date.Day ? 1 : 0);

            // A start past the end moves the end to the cap instead of leaving a reversed range.
            if (ASPxDateEdit1.Date.CompareTo(ASPxDateEdit2.Date) > 0)
            {
                ASPxDateEdit2.Date = ASPxDateEdit1.Date.AddDays(days);
                return;
            }

            DateTime max = ASPxDateEdit1.Date.AddDays(days);
            // An end beyond the cap is pulled back to it, and an end within the cap is left as
            // chosen.
            if (max.CompareTo(ASPxDateEdit2.Date) < 0)
            {
                ASPxDateEdit2.Date = ASPxDateEdit1.Date.AddDays(days);
                return;
            }
        }

        #endregion
    }
}
