/*
 * Shows one grid row per employee for a Monday-to-Sunday week, with each day's clock times, who
 * recorded them, worked hours after any break deduction, and the tasks involved. A consult runs
 * loadGrid, which rebuilds dtTaskManagementMovementsWeekView with InitializeDataTable, finds the
 * week with GetStartDate, and reads the week's movements and the user list once. It then calls
 * PopulateDayData for each employee and day. PopulateDayData uses GetEmployeeName for the recorder
 * labels and AdjustHoursForBreaks for the scheduled break. Page_Load rebinds the stored table on
 * every request, and the row commands change a day's validated-for-export flag before reloading.
 */
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources;
using Localization = time.track.logic.Resources.Localization;

public partial class TaskManagementMovementsWeekView : BasePageExtended
{
    /// <summary>
    /// Confirmation texts filled from localization resources on each load.
    /// </summary>
    public string refuse;
    public string delete;
    public string yes;
    public string no;

    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalTaskManagementReportMovementsWeekView))
            return;

        loadLanguageResources();

        // The week picker starts at today, and the picker is hidden only on a first, non-callback
        // request.
        if (!IsCallback && !IsPostBack)
        {
            //load filtros
            ASPxDateEditWeek.Date = DateTime.Now;

            //INICIALIZAR ROLE DATA
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                // With Role.OnlyIsDataBool set, loadGrid reports only the employee's own id, so
                // there is nothing to pick.
                SelectionTree.DdNodes.Visible = false;
                ASPxLabelDepartamento.Visible = false;
            }
        }

        // Rebinds the table stored by the last loadGrid, so the grid has data on requests that do
        // not run it.
        if (dtTaskManagementMovementsWeekView != null)
        {
            ASPxGridView1.KeyFieldName = "idEmployees";
            ASPxGridView1.DataSource = dtTaskManagementMovementsWeekView;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Localization.Resx.TaskManagement, "Movimentos por semana");
        SetActiveMenuItems("ParentTaskManagement", "ReportMovimentsByWeek");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = "Movimentos por semana";
        ASPxLabelDepartamento.Text = Localization.Resx.Employees + ":";

        ASPxButton2.Text = Localization.Resx.Consult;

        ASPxLabel3.Text = Localization.Resx.Week + ":";
        

        delete = Localization.Resx.DeleteQuestion;
        refuse = Localization.Resx.YouWillFailTheRequestForMissingIntendsToContinue;
        yes = Localization.Resx.Confirm;
        no = Localization.Resx.Cancel;
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
        var grid = sender as DevExpress.Web.ASPxGridView;

        ImageButton imgSave = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["Validate"] as GridViewDataColumn, "ButtonAprovar");
        ImageButton cleanSave = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["Validate"] as GridViewDataColumn, "ButtonRecusar");

        Image imgSave1 = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
        Image imgSave2 = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");

        // A grid without the validation templates has none of these controls to show or hide.
        if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null
            || imgSave == null || cleanSave == null || imgSave1 == null || imgSave2 == null)
        {
            return;
        }

        // A true flag shows the approved image and the refuse button. Otherwise, including a
        // DBNull flag that reads as an empty string, the not-approved image and the approve button
        // show.
        if (!string.IsNullOrEmpty(Convert.ToString(e.GetValue("validatedForExport"))) && Convert.ToBoolean(e.GetValue("validatedForExport")))
        {
            imgSave1.Visible = false;
            imgSave2.Visible = true;

            imgSave.Visible = false;
            cleanSave.Visible = true;
        }
        else
        {
            imgSave1.Visible = true;
            imgSave2.Visible = false;

            imgSave.Visible = true;
            cleanSave.Visible = false;
        }
    }


    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        // CommandArgument is passed as the work summary id; the flag is set and the whole week is
        // reloaded.
        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeValidatedForExport(e.CommandArgument.ToString(), true);
        loadGrid();
    }

    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        // Clears the flag for that id and reloads the week.
        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeValidatedForExport(e.CommandArgument.ToString(), false);
        loadGrid();
    }


    #region Change grid and consult

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        loadGrid();
    }
    /// <summary>
    /// Builds three employee columns, then five per day (date1, movs1, employees1, hours1, tasks1
    /// up to date7 ... tasks7), 38 in all; loadGrid's Rows.Add fills them positionally in exactly
    /// this order.
    /// </summary>
    private void InitializeDataTable()
    {
        dtTaskManagementMovementsWeekView = new DataTable();
        dtTaskManagementMovementsWeekView.Columns.Add("idEmployees", typeof(string));
        dtTaskManagementMovementsWeekView.Columns.Add("number", typeof(string));
        dtTaskManagementMovementsWeekView.Columns.Add("name", typeof(string));
        for (int i = 1; i <= 7; i++)
        {
            dtTaskManagementMovementsWeekView.Columns.Add(string.Format("date{0}", i), typeof(string));
            dtTaskManagementMovementsWeekView.Columns.Add(string.Format("movs{0}", i), typeof(string));
            dtTaskManagementMovementsWeekView.Columns.Add(string.Format("employees{0}", i), typeof(string));
            dtTaskManagementMovementsWeekView.Columns.Add(string.Format("hours{0}", i), typeof(string));
            dtTaskManagementMovementsWeekView.Columns.Add(string.Format("tasks{0}", i), typeof(string));
        }
    }

    private void loadGrid()
    {
        // The table is rebuilt first, so it is left empty if the method returns early below.
        InitializeDataTable();

        // Get selected employee(s) or user
        List<string> listEmployees = new List<string>();
        // idEmployees is the quoted, comma-separated form passed to the movements query, e.g. 'a',
        // 'b'; listEmployees keeps the bare ids for the per-employee loop.
        string idEmployees = "";

        // User is Employee
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            idEmployees = "'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'";
            listEmployees.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
        }
        else
        { 
            // User is admnitrator and must select employee(s)
            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            // The ids from GetSelectedNodesReport feed both forms.
            List<string> nodeList = SelectionTree.GetSelectedNodesReport().Select(x => x.IdEmployees.ToString()).ToList();
            idEmployees = string.Join(", ", nodeList.Select(x => "'" + x + "'"));
            listEmployees = nodeList;
        }

        // Calculate the start date given...
        DateTime startDate = GetStartDate(ASPxDateEditWeek.Date);
        // endDate is the Sunday at 23:59:59, so the query covers all seven days.
        DateTime endDate = startDate.AddDays(7).AddSeconds(-1);

        // Get movements
        DataTable dtMovements = TimeTrackLogic.Logic.DbMethods.GetTaskManagementMovements(idEmployees, startDate, endDate);
        // The user list is read once, with a fixed id argument, and handed to GetEmployeeName for
        // every movement.
        DataTable dtUsers = TimeTrackLogic.Logic.DbMethods.getAllUsers("4a4ba34f-3395-4544-843c-db227dd9c1fb");

        // Loop each employee
        foreach (var item in listEmployees)
        {
            // Load employee data
            EmployeeAggregateDto employee = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees == Guid.Parse(item));
            // Employees not found in EmployeeDetails.EmployeeList get no row.
            if (employee is null)
            {
                continue;
            }

            // dayNumber and dayName hold the employee's number and name, which fill the row's
            // second and third columns.
            string dayNumber = employee.Number.ToString();
            string dayName = employee.Name;
            // One slot per weekday, with index 0 being Monday.
            string[] dates = new string[7];
            string[] movs = new string[7];
            string[] hours = new string[7];
            string[] tasks = new string[7];
            string[] employees = new string[7];

            // Loop through a week
            DateTime currentDate = startDate;
            for (int i = 0; i < 7; i++)
            {
                // Each day's five values come back through out parameters into the same index of
                // the arrays.
                PopulateDayData(item, currentDate, dtMovements, employee.Employee, dtUsers, out dates[i], out movs[i], out hours[i], out tasks[i], out employees[i]);
                currentDate = currentDate.AddDays(1);
            }

            // Add a new row to the table
            dtTaskManagementMovementsWeekView.Rows.Add(
                item, dayNumber, dayName,
                dates[0], movs[0], employees[0], hours[0], tasks[0],
                dates[1], movs[1], employees[1], hours[1], tasks[1],
                dates[2], movs[2], employees[2], hours[2], tasks[2],
                dates[3], movs[3], employees[3], hours[3], tasks[3],
                dates[4], movs[4], employees[4], hours[4], tasks[4],
                dates[5], movs[5], employees[5], hours[5], tasks[5],
                dates[6], movs[6], employees[6], hours[6], tasks[6]
            );
        }

        // The key is idEmployees here, so each row stands for one employee.
        ASPxGridView1.DataSource = dtTaskManagementMovementsWeekView;
        ASPxGridView1.KeyFieldName = "idEmployees";
        ASPxGridView1.DataBind();
    }

    #endregion Change grid and consult

    /// <summary>
    /// Moves a date back to that week's Monday at midnight, with weeks running Monday to Sunday;
    /// e.g. a Thursday goes back three days and a Sunday goes back six.
    /// </summary>
    private DateTime GetStartDate(DateTime selectedDate)
    {
        switch (selectedDate.DayOfWeek)
        {
            case DayOfWeek.Monday:
                return selectedDate.Date;
            case DayOfWeek.Tuesday:
                return selectedDate.Date.AddDays(-1);
            case DayOfWeek.Wednesday:
                return selectedDate.Date.AddDays(-2);
            case DayOfWeek.Thursday:
                return selectedDate.Date.AddDays(-3);
            case DayOfWeek.Friday:
                return selectedDate.Date.AddDays(-4);
            case DayOfWeek.Saturday:
                return selectedDate.Date.AddDays(-5);
            case DayOfWeek.Sunday:
                return selectedDate.Date.AddDays(-6);
            default:
                return selectedDate.Date;
        }
    }

    private void PopulateDayData(string employeeId, DateTime date, DataTable dtMovements, EmployeeDto employee, DataTable dtUsers, out string dateStr, out string movs, out string hours, out string tasks, out string employees)
    {
        // Builds one day's cell texts for one employee from the rows of dtMovements for that
        // employee, from 00:00:00 to 23:59:59 of date.
        dateStr = date.ToString("yyyy-MM-dd");
        string movsList = string.Empty;
        TimeSpan totalHours = new TimeSpan();
        string taskList = string.Empty;
        string employeeList = string.Empty;

        // Get data for date above it
        DataRow[] workParts = dtMovements.Select(string.Format("idEmployees = '{0}' AND date >= '{1:yyyy-MM-dd HH:mm:ss}' AND date <= '{2:yyyy-MM-dd HH:mm:ss}'", employeeId, date, date.AddDays(1).AddSeconds(-1)));
        for (int i = 0; i < workParts.Length; i++)
        {
            // Each time is followed by '; ', or by ' (P); ' when not approved, so an approved
            // 08:00 then a pending 12:00 gives '08:00; 12:00 (P); '.
            string approved = Convert.ToBoolean(workParts[i]["approved"]) ? "; " : " (P); ";

            string emp = GetEmployeeName(workParts[i], dtUsers);

            // One recorder label is added per movement, so an empty label still adds '; ' and the
            // labels keep the same positions as the times.
            employeeList = employeeList + emp + "; ";

            movsList = movsList + Convert.ToDateTime(workParts[i]["date"]).ToString("HH:mm") + approved;

            // A task whose text already appears in the list is not added again; distinct tasks are
            // joined with ' | '.
            if (!taskList.Contains(workParts[i]["task"].ToString()))
            {
                taskList += string.IsNullOrEmpty(taskList) ? workParts[i]["task"].ToString() : " | " + workParts[i]["task"].ToString();
            }

            // Each odd index closes a span opened by the row before it. For 08:00, 12:00, 13:00,
            // 17:30 this gives 4h plus 4h30, so 8h30, and a lone last movement adds nothing.
            if (i % 2 == 1)
            {
                totalHours += Convert.ToDateTime(workParts[i]["date"]) - Convert.ToDateTime(workParts[i - 1]["date"]);
            }

        }

        // Adjust hours for breaks
        AdjustHoursForBreaks(employee, workParts.Length, date, ref totalHours);

        movs = movsList;
        // The whole hours are shown, so a total of 25h shows as 25:00.
        hours = Utils.TimeSpanToHourFormat(totalHours);
        tasks = taskList;
        employees = employeeList;


    }

    /// <summary>
    /// Gives a label only to movements whose device field equals one fixed id; every other movement
    /// gets an empty string.
    /// </summary>
    private string GetEmployeeName(DataRow movementRow, DataTable dtUsers)
    {
        string employee = string.Empty;
        if (movementRow["device"].ToString() == "1b427d1e-48e0-43b4-b960-30020af78eaa")
        {
            string idUser = movementRow["idUser"].ToString();
            // Two fixed user ids are labelled as the administrator instead of being looked up.
            if (idUser == "4a4ba34f-3395-4544-843c-db227dd9c1fb" || idUser == "4a4ba34f-3395-4544-843c-db227dd9c1fc")
            {
                employee = " (Administrador) ";
            }
            else
            {
                DataRow[] userRows = dtUsers.Select("idUsers = '" + idUser + "'");
                // An idUser that is absent from dtUsers leaves the label empty.
                if (userRows.Length > 0)
                {
                    employee = userRows[0]["name"].ToString().Trim();
                    string[] names = employee.Split(' ');
                    // Names of three or more words are cut to first and last, so 'A B C' becomes '
                    // (A C) '; names of one or two words are kept whole.
                    if (names.Length > 2)
                    {
                        employee = " (" + names[0] + " " + names[names.Length - 1] + ") ";
                    }
                    else
                    {
                        employee = " (" + employee + ") ";
                    }
                }
            }
        }
        return employee;
    }

    // Remove break hours if the employee is configured to do so
    private void AdjustHoursForBreaks(EmployeeDto employee, int movementsCount, DateTime date, ref TimeSpan totalHours)
    {
        // Each setting counts only when it equals 1.
        bool removeLunchHour = employee.RemoveLunchHour == 1;
        bool removeLunchHourWithoutMoviments = employee.RemoveLunchHourWithoutMoviments == 1;
        Schedules schedules = new Schedules(TimeTrackLogic.Logic, employee.IdEmployees.ToString(), date, false, true, false, false);
        // && binds tighter than ||, so the employee needs a schedule, and then either
        // RemoveLunchHour or RemoveLunchHourWithoutMoviments with exactly two movements.
        if (schedules.SchedulesDto.EmployeeHasSchedule && (removeLunchHour || removeLunchHourWithoutMoviments && movementsCount == 2))
        {
            WorkResumeDto workResumeDto = new WorkResumeDto();
            // The expected break is read from the day's schedule into a fresh WorkResumeDto, and
            // only its BreakHoursToRemoveTimeSpan is used.
            TimeTrackLogic.Logic.Core.GetExpectedBreakTimeFromSchedule(schedules.SchedulesDto, workResumeDto);
            if (workResumeDto.BreakHoursToRemoveTimeSpan.TotalMinutes > 0.0)
            {
                // With a threshold set and exactly two movements, a day shorter than the threshold
                // keeps its full total: with a threshold of 300 and 240 minutes worked, nothing is
                // deducted.
                if (schedules.SchedulesDto.NotDiscountBreakIfWorkLessThanMinutes > 0 && movementsCount == 2 && totalHours.TotalMinutes < schedules.SchedulesDto.NotDiscountBreakIfWorkLessThanMinutes) { return; }
                // A break at least as long as the worked time sets the total to zero instead of a
                // negative value, e.g. 40 minutes worked with a 1h break gives 0.
                if (totalHours - workResumeDto.BreakHoursToRemoveTimeSpan <= new TimeSpan()) { totalHours = new TimeSpan(0, 0, 0); return; }
                // Otherwise the break is subtracted, e.g. 8h30 with a 1h break gives 7h30.
                totalHours = totalHours - workResumeDto.BreakHoursToRemoveTimeSpan;
            }
        }
    }
}
