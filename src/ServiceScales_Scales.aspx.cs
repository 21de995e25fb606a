/*
 * Builds a month-style shift planner in which each employee of a chosen service gets one grid row,
 * each day of the chosen range gets one column, and one extra row per shift counts how many people
 * hold that shift each day. The first request fills the service list. Picking a service or
 * pressing Consult runs GetData, which reads the range and sets up the shift buttons, the rules
 * legend and each shift's allowed weekdays, then calls LoadGrid to build and bind the table. All
 * of this state sits in session-backed properties, so postbacks can rebind the grid and the static
 * web methods can turn a clicked cell back into an employee and a date. HtmlDataCellPrepared
 * colours each cell from absences, vacations, holidays, weekends, shift colours and the rule
 * checks in isValidDay.
 */
using DevExpress.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using time.track.logic;
using static time.track.logic.Parameters;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static time.track.utils.Shared;

public partial class ServiceScales_Scales : BasePageExtended
{
    /// <summary>
    /// Grid table that LoadGrid builds and binds to ASPxGridViewScales. It is stored in session so
    /// that postbacks, callbacks, the Excel export and SaveScale all read the rows built last.
    /// Session.Add replaces any earlier value under the same key, so each assignment simply
    /// overwrites. The getter returns null until LoadInitialData assigns an empty table, and
    /// LoadGrid needs that non-null value because it calls Clear on it first.
    /// </summary>
    public DataTable dtScales { get { return (DataTable)Session["Scales_dtScales"]; } set { Session.Add("Scales_dtScales", value); } }
    /// <summary>
    /// Shifts of the selected service, read in GetData. LoadGrid adds one count row for each row
    /// here. Cell painting looks up shift colours by abbreviationSchedule and the required head
    /// count by numberOfEmpl.
    /// </summary>
    public DataTable schedulesDt { get { return (DataTable)Session["Scales_schedulesDt"]; } set { Session.Add("Scales_schedulesDt", value); } }
    /// <summary>
    /// Rules of the selected service. isValidDay and the cell painter select from it by
    /// idScalesRules. Its restrictions column holds pipe-separated numbers, and only the first one
    /// or two of them are read.
    /// </summary>
    public DataTable dtRules { get { return (DataTable)Session["Scales_dtRules"]; } set { Session.Add("Scales_dtRules", value); } }
    /// <summary>
    /// Employees assigned to the service inside the requested range, with one row per continuous
    /// assignment once ConsolidateSequentialDates has merged back-to-back periods of the same
    /// employee.
    /// </summary>
    public DataTable dtScalesEmployees { get { return (DataTable)Session["Scales_dtScalesEmployees"]; } set { Session.Add("Scales_dtScalesEmployees", value); } }
    /// <summary>
    /// Display list of shifts built in GetData. It starts with a clear-assignment entry whose id is
    /// -1, then has one row per shift, where ScheduleName holds "abbreviation - name". Count rows
    /// take their label from here, matched by idSchedules.
    /// </summary>
    public DataTable shedules { get { return (DataTable)Session["Scales_shedules"]; } set { Session.Add("Scales_shedules", value); } }
    public DataTable scalesServices { get { return (DataTable)Session["Scales_scalesServices"]; } set { Session.Add("Scales_scalesServices", value); } }
    /// <summary>
    /// Work-day start and end times per employee and date. They are loaded only while the details
    /// check box is ticked, and the cell painter uses them to widen or narrow the window searched
    /// for absences and vacations.
    /// </summary>
    public DataTable dtScalesWorkResume { get { return (DataTable)Session["Scales_dtScalesWorkResume"]; } set { Session.Add("Scales_dtScalesWorkResume", value); } }
    /// <summary>
    /// Absences with colours and a reason code for the range. They are loaded only under the
    /// details check box, and their first match wins a cell's colour over vacations and holidays.
    /// </summary>
    public DataTable dtScalesAbsences { get { return (DataTable)Session["Scales_dtScalesAbsences"]; } set { Session.Add("Scales_dtScalesAbsences", value); } }
    /// <summary>
    /// Vacations in the range for all employees (empty employee list argument). They are loaded
    /// only under the details check box and painted with the vacation colours from the parameters.
    /// </summary>
    public DataTable dtScalesVacations { get { return (DataTable)Session["Scales_dtScalesVacations"]; } set { Session.Add("Scales_dtScalesVacations", value); } }
    /// <summary>
    /// Maps each shift id to the days it may be assigned. The list holds English weekday names plus
    /// "Holyday", "vHolyday" and "aHolyday". The weekday names must match DayOfWeek.ToString(),
    /// because isDayOnService compares against that text.
    /// </summary>
    public Dictionary<string, List<string>> scheduleDays { get { return (Dictionary<string, List<string>>)Session["Scales_scheduleDays"]; } set { Session.Add("Scales_scheduleDays", value); } }
    /// <summary>
    /// Id of the service picked in the combo box. GetData sets it, and the database queries in
    /// LoadGrid, GetData, SaveScale and isDayOnService are filtered by it.
    /// </summary>
    public string idScalesServices { get { return (string)Session["Scales_idScalesServices"]; } set { Session.Add("Scales_idScalesServices", value); } }
    /// <summary>
    /// Midnight of the first day shown, or DateTime.MinValue when nothing is stored yet. Every day
    /// column is an offset from it: day1 is startDate, day2 is startDate plus one day, and so on.
    /// </summary>
    public DateTime startDate { get { return Session["Scales_startDate"] == null ? DateTime.MinValue : (DateTime)Session["Scales_startDate"]; } set { Session.Add("Scales_startDate", value); } }
    /// <summary>
    /// Last second of the final day shown, because GetData adds one day and subtracts one second.
    /// This lets loops that compare midnight dates with &lt;= include the last day.
    /// </summary>
    public DateTime endDate { get { return Session["Scales_endDate"] == null ? DateTime.MinValue : (DateTime)Session["Scales_endDate"]; } set { Session.Add("Scales_endDate", value); } }
    /// <summary>
    /// Minimum work time per shift id, held as minutes despite the name. For example, a
    /// minWorkHours value of 08:30 is stored as 8*60+30 = 510. GetData fills it for the service's
    /// shifts and LoadGrid adds any other shift it meets.
    /// </summary>
    public Dictionary<string, float> shiftHours { get { return (Dictionary<string, float>)Session["Scales_shiftHours"]; } set { Session.Add("Scales_shiftHours", value); } }
    /// <summary>
    /// Employee id mapped to a Hashtable of midnight date to Schedules. LoadGrid fills it and
    /// isValidDay reads it to check rules across neighbouring days. GetData clears it, so it must
    /// already exist, which LoadInitialData ensures.
    /// </summary>
    public Hashtable empSchedule { get { return (Hashtable)Session["Scales_empSchedule"]; } set { Session.Add("Scales_empSchedule", value); } }


    #region Variables
    /// <summary>
    /// Legend texts held per page instance. loadLanguageResources assigns all eight again on every
    /// request: the first four get the same fixed literals as here, and the last four get localized
    /// resource text.
    /// </summary>
    protected string vacationsolicitation = "160 horas mensais";
    protected string vacationsolicitationhalf = "1 dia descanso entre 2 turnos diferentes";
    protected string vacationaprove = "11 horas de descanso entre turnos";
    protected string vacationaprovehalf = "6 dias consecutivos 2 de descanso";
    protected string vacationalreadyaprove = "Férias Já Aprovadas";
    protected string vacationalreadyaprovehalf = "1/2 Férias Já Aprovadas";
    protected string Hollidays = "Feriado";
    protected string weekend = "Fim de Semana";
    #endregion

    #region Page_Load, Page_Init, Page_PreInit

    /// <summary>
    /// Runs on every request, including the grid's callbacks and the postbacks from the combo box
    /// and the date edits.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Access requires a cloud installation or a licence with the scales module. When
            // ValidateUserAccess refuses, the rest of the load is skipped.
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleScalesServices == true)) return;

            // Called before the first-load branch so the labels and breadcrumb are localized on
            // postbacks and callbacks as well, not only on the first GET.
            loadLanguageResources();

            // Only a plain first request resets the session state and fills the service list.
            // Later requests must keep what GetData stored.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Scales");
                LoadInitialData();
            }
            else
            {
                // A grid's DataSource is not kept across requests, so callbacks such as sorting,
                // paging or layout changes rebind the table stored in session. The cell painter
                // then runs again against the same session state.
                if (dtScales != null)
                {
                    this.ASPxGridViewScales.DataSource = dtScales;
                    this.ASPxGridViewScales.DataBind();
                }

            }


        }
        catch (Exception ex)
        {
            // Any failure is logged and swallowed, so the page still renders, possibly without
            // data.
            TimeTrackLogic.Logic.LogExceptions(string.Empty, ex, MethodBase.GetCurrentMethod().Name);
        }
    }

    #endregion

    #region loadLanguageResources

    private void loadLanguageResources()
    {
        try
        {

            // Sets the breadcrumb and the active menu entries to the schedules parent and the
            // scales page.
            UpdateBreadcrumbText(Resx.Schedules, Resx.Scales);
            SetActiveMenuItems("ParentSchedules", "Scales");

            ConfigureGridResources(ASPxGridViewScales);
            this.PageHeaderLabel.Text = Resx.Scales;

            this.ASPxLabel2.Text = Resx.Services + ":";
            this.ASPxLabelStartDate.Text = Resx.StartDate + ":";
            this.ASPxLabelEndDate.Text = Resx.EndDate + ":";
            this.ASPxLabel9.Text = Resx.VacationsMarked;
            this.ASPxLabel10.Text = Resx.ApprovedVacation;
            this.ASPxButtonClearSchedule.Text = Resx.ClearAssignedTime;
            this.ASPxButtonConsult.Text = Resx.Consult;


            // The first four legend fields keep fixed Portuguese texts. vacationalreadyaprovehalf
            // is built as "1/2 " followed by the localized text.
            this.vacationsolicitation = "160 horas mensais";
            this.vacationsolicitationhalf = "1 dia descanso entre 2 turnos diferentes";
            this.vacationaprove = "11 horas de descanso entre turnos";
            this.vacationaprovehalf = "6 dias consecutivos 2 de descanso";
            this.vacationalreadyaprove = Resx.VacationsAlreadyApproved;
            this.vacationalreadyaprovehalf = "1/2 " + Resx.VacationsAlreadyApproved;

            this.Hollidays = Resx.Holiday;
            this.weekend = Resx.Weekend;


        }
        catch (Exception ex)
        {
            Log.Error("Error load resources on vacations", ex);
        }
    }

    #endregion

    /// <summary>
    /// Prepares the session state for a fresh visit and fills the service combo. No grid data is
    /// loaded until GetData runs.
    /// </summary>
    private void LoadInitialData()
    {
        try
        {
            // Puts fresh empty containers in session so the first GetData/LoadGrid can call Clear
            // on empSchedule and dtScales without hitting null. It also drops data left over from
            // an earlier visit in the same session.
            this.empSchedule = new Hashtable();
            this.shedules = new DataTable();
            this.dtScales = new DataTable();
            this.dtScalesAbsences = new DataTable();
            this.dtScalesEmployees = new DataTable();
            this.dtScalesVacations = new DataTable();
            this.dtScalesWorkResume = new DataTable();

            // The default range is the current calendar month, from day 1 to DateTime.DaysInMonth
            // of this month.
            this.ASPxDateEditStartDate.Date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            this.ASPxDateEditEndDate.Date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));

            // A user flagged with AllScalesAvailable sees every service. Anyone else sees only the
            // services linked to their user id.
            if (TimeTrackLogic.Logic.EmployeeDetails.User.AllScalesAvailable)
            {
                this.scalesServices = TimeTrackLogic.Logic.DbMethods.GetAllscalesServices();
            }
            else
            {
                this.scalesServices = TimeTrackLogic.Logic.DbMethods.GetUsersScales(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
            }

            this.ASPxComboBoxScalesServices.Items.Clear();
            this.ASPxComboBoxScalesServices.SelectedIndex = 0;

            if (this.scalesServices != null)
            {

                for (int i = 0; i < this.scalesServices.Rows.Count; i++)
                {
                    // Shows the service name and carries id_ScalesServices as the value, which
                    // GetData copies into idScalesServices.
                    this.ASPxComboBoxScalesServices.Items.Add(this.scalesServices.Rows[i]["name"].ToString(), this.scalesServices.Rows[i]["id_ScalesServices"].ToString());
                }
            }

        }
        catch (Exception ex)
        {
            Log.Error("Error load initial data on vacations! ", ex);
        }

    }

    protected void ASPxButtonSave_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Merges each employee's assignment periods that follow one another day after day into one
    /// row. Null or empty input is returned as it is. The other columns of a merged row come from
    /// the first period of its run.
    /// </summary>
    DataTable ConsolidateSequentialDates(DataTable originalTable)
    {
        
        if (originalTable == null || originalTable.Rows.Count == 0)
        {
            return originalTable;
        }

        // Clone copies only the schema, so the result starts empty but has the same columns as the
        // input.
        DataTable result = originalTable.Clone();
        // Grouping by the id text means the loop handles one employee at a time, whatever order
        // the rows came in.
        var groupedRows = originalTable.AsEnumerable().GroupBy(row => row["idEmployees"].ToString()).ToList();

        foreach (var employeeGroup in groupedRows)
        {
            // Sorting by start date is needed because the merge only compares each period with the
            // run built just before it.
            var sortedRows = employeeGroup.OrderBy(row => Convert.ToDateTime(row["startDate"])).ToList();

            if (sortedRows.Count == 0)
            {
                continue;
            }

            // Starts a run by copying every column of the earliest period.
            DataRow currentRow = result.NewRow();

            foreach (DataColumn column in originalTable.Columns)
            {
                currentRow[column.ColumnName] = sortedRows[0][column.ColumnName];
            }

            DateTime currentEndDate = Convert.ToDateTime(sortedRows[0]["endDate"]);

            
            for (int i = 1; i < sortedRows.Count; i++)
            {
                DateTime nextStartDate = Convert.ToDateTime(sortedRows[i]["startDate"]);
                DateTime nextEndDate = Convert.ToDateTime(sortedRows[i]["endDate"]);
                // Only an exact next-day start extends the run. For example, periods from the 1st
                // to the 10th and from the 11th to the 20th become one row ending on the 20th. A
                // period starting on the 15th, or one that overlaps the 10th, starts a new row.
                if (nextStartDate.Date == currentEndDate.Date.AddDays(1))
                {
                    // The run takes the next period's end even if that end is earlier than the
                    // current one.
                    currentEndDate = nextEndDate; 
                    currentRow["endDate"] = currentEndDate; 
                }
                else
                {
                    // A gap closes the current run. It is added to the result and the next period
                    // starts a new run.
                    result.Rows.Add(currentRow);

                    
                    currentRow = result.NewRow();
                    foreach (DataColumn column in originalTable.Columns)
                    {
                        currentRow[column.ColumnName] = sortedRows[i][column.ColumnName];
                    }
                    currentEndDate = nextEndDate;
                }
            }

            // The last open run of each employee is added here, since the loop adds a run only
            // when a gap follows it.
            result.Rows.Add(currentRow);
        }

        return result;
    }

    /// <summary>
    /// Função para carregar a grelha de horários 
    /// </summary>
    /// 
    private DataTable createGridColumns()
    {
        // Builds the grid table schema: four leading columns, 62 day columns and four trailing
        // columns, 70 in all. LoadGrid adds rows by position, so the order here must match its
        // Rows.Add argument lists.
        DataTable table = new DataTable();

        //Pré colunas
        table.Columns.Add("idEmployees", typeof(String));
        table.Columns.Add("idSchedules", typeof(String));
        // Typed int so the employee number sorts numerically. Count rows store 0 here.
        table.Columns.Add("number", typeof(int));
        table.Columns.Add("name", typeof(String));
        //Colunas do calendário
        table.Columns.Add("day1", typeof(String));
        table.Columns.Add("day2", typeof(String));
        table.Columns.Add("day3", typeof(String));
        table.Columns.Add("day4", typeof(String));
        table.Columns.Add("day5", typeof(String));
        table.Columns.Add("day6", typeof(String));
        table.Columns.Add("day7", typeof(String));
        table.Columns.Add("day8", typeof(String));
        table.Columns.Add("day9", typeof(String));
        table.Columns.Add("day10", typeof(String));
        table.Columns.Add("day11", typeof(String));
        table.Columns.Add("day12", typeof(String));
        table.Columns.Add("day13", typeof(String));
        table.Columns.Add("day14", typeof(String));
        table.Columns.Add("day15", typeof(String));
        table.Columns.Add("day16", typeof(String));
        table.Columns.Add("day17", typeof(String));
        table.Columns.Add("day18", typeof(String));
        table.Columns.Add("day19", typeof(String));
        table.Columns.Add("day20", typeof(String));
        table.Columns.Add("day21", typeof(String));
        table.Columns.Add("day22", typeof(String));
        table.Columns.Add("day23", typeof(String));
        table.Columns.Add("day24", typeof(String));
        table.Columns.Add("day25", typeof(String));
        table.Columns.Add("day26", typeof(String));
        table.Columns.Add("day27", typeof(String));
        table.Columns.Add("day28", typeof(String));
        table.Columns.Add("day29", typeof(String));
        table.Columns.Add("day30", typeof(String));
        table.Columns.Add("day31", typeof(String));
        table.Columns.Add("day32", typeof(String));
        table.Columns.Add("day33", typeof(String));
        table.Columns.Add("day34", typeof(String));
        table.Columns.Add("day35", typeof(String));
        table.Columns.Add("day36", typeof(String));
        table.Columns.Add("day37", typeof(String));
        table.Columns.Add("day38", typeof(String));
        table.Columns.Add("day39", typeof(String));
        table.Columns.Add("day40", typeof(String));
        table.Columns.Add("day41", typeof(String));
        table.Columns.Add("day42", typeof(String));
        table.Columns.Add("day43", typeof(String));
        table.Columns.Add("day44", typeof(String));
        table.Columns.Add("day45", typeof(String));
        table.Columns.Add("day46", typeof(String));
        table.Columns.Add("day47", typeof(String));
        table.Columns.Add("day48", typeof(String));
        table.Columns.Add("day49", typeof(String));
        table.Columns.Add("day50", typeof(String));
        table.Columns.Add("day51", typeof(String));
        table.Columns.Add("day52", typeof(String));
        table.Columns.Add("day53", typeof(String));
        table.Columns.Add("day54", typeof(String));
        table.Columns.Add("day55", typeof(String));
        table.Columns.Add("day56", typeof(String));
        table.Columns.Add("day57", typeof(String));
        table.Columns.Add("day58", typeof(String));
        table.Columns.Add("day59", typeof(String));
        table.Columns.Add("day60", typeof(String));
        table.Columns.Add("day61", typeof(String));
        table.Columns.Add("day62", typeof(String));
        //Pós colunas
        table.Columns.Add("nTurnos", typeof(String));
        table.Columns.Add("nHoras", typeof(String));
        table.Columns.Add("tipo", typeof(String));
        table.Columns.Add("sundayDayOff", typeof(String));
        return table;
    }
    /// <summary>
    /// Rebuilds dtScales for the current service and range, fills empSchedule for the rule checks,
    /// and binds the grid. GetData must run first so that startDate, endDate, shiftHours,
    /// schedulesDt and shedules are set.
    /// </summary>
    private void LoadGrid()
    {


        try
        {
            //Inicializar variáveis
            this.dtScales.Clear();
            // Swaps in a fresh 70-column table, so rows and columns from the previous service or
            // range are gone.
            this.dtScales = this.createGridColumns();

            // Shift id mapped to date mapped to the number of employees on that shift that day.
            // The per-shift count rows at the bottom are built from it.
            var allServicesScales = new Dictionary<string, Dictionary<DateTime, int>>();
            // Employees assigned to the service for any part of the range. Back-to-back periods
            // are merged below so each continuous assignment gives one grid row.
            this.dtScalesEmployees = TimeTrackLogic.Logic.DbMethods.GetEmployeesScalesServicesByDate(this.idScalesServices, this.startDate, this.endDate);

            if (this.dtScalesEmployees != null && this.dtScalesEmployees.Rows.Count > 0)
            {
                this.dtScalesEmployees = this.ConsolidateSequentialDates(this.dtScalesEmployees);
            }


            // The detail tables are read only when the details box is ticked, since only then does
            // the cell painter select from them.
            if (ASPxCheckBoxShowDetails.Checked)
            {
                this.dtScalesAbsences = TimeTrackLogic.Logic.DbMethods.GetAllAbsencesWDetailsDates(startDate, endDate);
                this.dtScalesVacations = TimeTrackLogic.Logic.DbMethods.getEmployeeVacationsByPeriodAndListEmployees("", startDate, endDate);
                this.dtScalesWorkResume = TimeTrackLogic.Logic.DbMethods.GetWorkResume(startDate, endDate, "", "", false, false, false, false, false, false);
            }

            if (this.dtScalesEmployees != null)
            {

                // preenchimento dos horários dos funcionários
                for (int j = 0; j < this.dtScalesEmployees.Rows.Count; j++)
                {
                    string idEmp = this.dtScalesEmployees.Rows[j]["idEmployees"].ToString();

                    // período abrangido pelo serviço
                    var serviceStartDate = Convert.ToDateTime(this.dtScalesEmployees.Rows[j]["startDate"]).Date;
                    // The service end becomes the last second of its end date, to match endDate,
                    // so a period ending on the last shown day still covers that whole day.
                    var serviceEndDate = Convert.ToDateTime(this.dtScalesEmployees.Rows[j]["endDate"]).Date.AddDays(1).AddSeconds(-1);

                    // tratar apenas do período comum entre o serviço e o período de scalas pedido
                    var fixedStartDate = startDate;
                    // The work is limited to the overlap of the assignment and the requested
                    // range. For example, an assignment from the 10th to the 40th of a range from
                    // the 1st to the 31st is processed from the 10th to the 31st.
                    if (serviceStartDate > fixedStartDate) fixedStartDate = serviceStartDate;

                    var fixedEndDate = endDate;
                    if (serviceEndDate < fixedEndDate) fixedEndDate = serviceEndDate;

                    // calcular a quantidade de domingos de folga
                    var itvDate = fixedStartDate;
                    var numSundaysDaysOff = 0;
                    // Counts the Sundays in the clipped period. Each Sunday worked with a shift of
                    // more than zero minutes is subtracted further down.
                    while (itvDate <= fixedEndDate)
                    {
                        if (itvDate.DayOfWeek == DayOfWeek.Sunday)
                        {
                            ++numSundaysDaysOff;
                        }

                        itvDate = itvDate.AddDays(1);
                    }

                    // calcular o total de horas do mês
                    var totalHours = 0.0f;
                    var totalOfSundaysDaysOff = numSundaysDaysOff;
                    var itEmpSchedule = new Hashtable();
                    // One slot per day column, pre-filled with empty strings so days with no shift
                    // render as blank cells.
                    string[] colDays = new string[62] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
                    // The number and name start from the assignment row and are overwritten by
                    // each shift row's own number and empName.
                    int itvEmpNumber = Convert.ToInt32(this.dtScalesEmployees.Rows[j]["number"]);
                    string itvEmpName = this.dtScalesEmployees.Rows[j]["name"].ToString();
                    // Shift assignments of this employee inside the clipped period, one row per
                    // day.
                    var EmployeeSchedules = TimeTrackLogic.Logic.DbMethods.GetScalesFromEmployeeBetweenDate(idEmp, fixedStartDate, fixedEndDate);
                    if (EmployeeSchedules != null)
                    {
                        foreach (DataRow s in EmployeeSchedules.Rows)
                        {
                            DateTime dt = Convert.ToDateTime(s["date"]);
                            string paint = "";
                            itvEmpNumber = Convert.ToInt32(s["number"]);
                            itvEmpName = s["empName"].ToString();
                            string idSchedule = s["idSchedules"].ToString();
                            string name = s["ScheduleName"].ToString();
                            string abbreviation = s["abbreviation"].ToString();
                            // The slot is the number of whole days from startDate. For example, a
                            // range starting on the 1st puts a shift on the 3rd at index 2, which
                            // is column day3. The paint string is always empty here, so the cell
                            // shows the abbreviation alone.
                            colDays[(int)((dt - this.startDate).TotalDays)] = abbreviation + paint;
                            // GetData already stored the service's own shifts. This adds any other
                            // shift the employee holds, using the same hour*60+minute formula.
                            if (!shiftHours.ContainsKey(idSchedule))
                            {
                                shiftHours.Add(s["idSchedules"].ToString(), (Convert.ToDateTime(s["minWorkHours"]).Hour * 60) + Convert.ToDateTime(s["minWorkHours"]).Minute);
                            }

                            totalHours += shiftHours[idSchedule];

                            // A Sunday counts as worked only when the shift has more than zero
                            // minutes, so a zero-time shift on a Sunday still leaves it as a day
                            // off.
                            if (shiftHours[idSchedule] > 0 && dt.DayOfWeek == DayOfWeek.Sunday)
                            {
                                --totalOfSundaysDaysOff;
                            }

                            // Creates the per-shift and per-date counters on first use and then
                            // adds one for this employee, feeding the count rows.
                            if (!allServicesScales.ContainsKey(idSchedule))
                            {
                                allServicesScales.Add(idSchedule, new Dictionary<DateTime, int>());
                            }

                            if (!allServicesScales[idSchedule].ContainsKey(dt))
                            {
                                allServicesScales[idSchedule].Add(dt, 0);
                            }

                            allServicesScales[idSchedule][dt] += 1;

                            // Keyed by the database date, which the rule checks later look up with
                            // midnight dates. A second row on the same date makes Hashtable.Add
                            // throw, and the outer catch then logs it and leaves the grid unbound.
                            itEmpSchedule.Add(dt, new Schedules(this.TimeTrackLogic.Logic, idSchedule));
                        }

                        // When an employee has several assignment rows, only the first row's
                        // hashtable is stored.
                        if (!this.empSchedule.Contains(idEmp))
                        {
                            this.empSchedule.Add(idEmp, itEmpSchedule);
                        }
                    }

                    // Minutes are split into hours and minutes. For example, 9,630 minutes gives
                    // 160 and 30, shown as "160:30", and 450 minutes gives "07:30". The "00"
                    // format pads but never cuts, so totals over 99 hours keep all their digits.
                    int nHoras = (int)(totalHours / 60.0f);
                    int nMins = Convert.ToInt32(totalHours % 60.0f);
                    string sTotal = string.Format("{0:00}", nHoras) + ':' + string.Format("{0:00}", nMins);

                    // Only employees with a number of 1 or more get a row. These rows are marked
                    // tipo "0" and carry the shift count, the hh:mm total and the Sundays off.
                    if (Convert.ToInt32(itvEmpNumber) >= 1)
                    {
                        this.dtScales.Rows.Add(idEmp, this.idScalesServices, itvEmpNumber, itvEmpName, colDays[0], colDays[1], colDays[2], colDays[3], colDays[4], colDays[5], colDays[6], colDays[7], colDays[8], colDays[9], colDays[10], colDays[11], colDays[12], colDays[13], colDays[14], colDays[15], colDays[16], colDays[17], colDays[18], colDays[19], colDays[20], colDays[21], colDays[22], colDays[23], colDays[24], colDays[25], colDays[26], colDays[27], colDays[28], colDays[29], colDays[30], colDays[31], colDays[32], colDays[33], colDays[34], colDays[35], colDays[36], colDays[37], colDays[38], colDays[39], colDays[40], colDays[41], colDays[42], colDays[43], colDays[44], colDays[45], colDays[46], colDays[47], colDays[48], colDays[49], colDays[50], colDays[51], colDays[52], colDays[53], colDays[54], colDays[55], colDays[56], colDays[57], colDays[58], colDays[59], colDays[60], colDays[61], EmployeeSchedules.Rows.Count, sTotal, "0", totalOfSundaysDaysOff);
                    }
                }
            }

            // Appends one count row per service shift under the employee rows. Its day cells hold
            // how many employees have that shift that day.
            foreach (DataRow s in this.schedulesDt.Select(""))
            {
                var idSchedules = s["idSchedules"].ToString();
                string[] colDays = new string[62] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
                DateTime itvDay = this.startDate;
                int itvCol;
                // Walks the days from startDate to endDate and stops at 62 columns. Days past
                // endDate keep their empty string.
                for (itvCol = 1; itvDay.CompareTo(this.endDate) <= 0 && itvCol <= 62; itvDay = itvDay.AddDays(1), itvCol++)
                {
                    // The date is rebuilt at midnight to match the counter keys. A day no one
                    // covers shows "0", which the painter compares with the required head count.
                    if (allServicesScales.ContainsKey(idSchedules) && allServicesScales[idSchedules].ContainsKey(new DateTime(itvDay.Year, itvDay.Month, itvDay.Day)))
                        colDays[itvCol - 1] = allServicesScales[idSchedules][new DateTime(itvDay.Year, itvDay.Month, itvDay.Day)].ToString();
                    else colDays[itvCol - 1] = "0";
                }

                // The label comes from the shedules display table, so it reads "abbreviation -
                // name". A shift missing there gets an empty label.
                DataRow[] lstShed = this.shedules.Select("idSchedules='" + idSchedules + "'");
                string name = "";
                if (lstShed.Length > 0)
                    name = lstShed[0]["ScheduleName"].ToString();

                // Count rows use "0" as the employee id and number, "1" as tipo and 0 Sundays off.
                // The painter and SaveScale recognise these rows by the zero id.
                this.dtScales.Rows.Add(0, idSchedules, 0, name, colDays[0], colDays[1], colDays[2], colDays[3], colDays[4], colDays[5], colDays[6], colDays[7], colDays[8], colDays[9], colDays[10], colDays[11], colDays[12], colDays[13], colDays[14], colDays[15], colDays[16], colDays[17], colDays[18], colDays[19], colDays[20], colDays[21], colDays[22], colDays[23], colDays[24], colDays[25], colDays[26], colDays[27], colDays[28], colDays[29], colDays[30], colDays[31], colDays[32], colDays[33], colDays[34], colDays[35], colDays[36], colDays[37], colDays[38], colDays[39], colDays[40], colDays[41], colDays[42], colDays[43], colDays[44], colDays[45], colDays[46], colDays[47], colDays[48], colDays[49], colDays[50], colDays[51], colDays[52], colDays[53], colDays[54], colDays[55], colDays[56], colDays[57], colDays[58], colDays[59], colDays[60], colDays[61], "", "", "1", 0);
            }

            // Binds the rebuilt table. Every cell then passes through HtmlDataCellPrepared for
            // colouring.
            this.ASPxGridViewScales.DataSource = this.dtScales;
            this.ASPxGridViewScales.DataBind();

        }
        catch (Exception ex)
        {
            // Any failure is logged, and the grid keeps whatever it was bound to before.
            TimeTrackLogic.Logic.LogExceptions(string.Empty, ex, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Função que identifica a célula da grelha para a pintar para a visitualização dos operadores de produção
    /// </summary>
    protected void ASPxGridViewScales_HtmlDataCellPrepared(object sender, ASPxGridViewTableDataCellEventArgs e)
    {
        // Colours one grid cell. Fixed columns get greys. Empty day cells get absence, vacation,
        // holiday or weekend colours. Count rows turn red or green against the required head
        // count. Employee cells get shift colours, a rule-violation border and a click handler.
        // Because it reads session tables, those must match the rows bound.
        try
        {
            //Se for coluna inicial ou final da grelha pintar de cinzento
            if (e.DataColumn.FieldName == "idEmployees" || e.DataColumn.FieldName == "number" || e.DataColumn.FieldName == "name" ||
                 e.DataColumn.FieldName == "nTurnos" || e.DataColumn.FieldName == "sundayDayOff")
            {
                // The id, number, name, shift count and Sundays-off columns start light grey. The
                // checks below darken the ones that have content.
                e.Cell.BackColor = Color.LightGray;
                e.Cell.ForeColor = Color.Black;

                if (e.DataColumn.FieldName == "nTurnos" || e.DataColumn.FieldName == "number" || e.DataColumn.FieldName == "sundayDayOff")
                {
                    // A cell that is empty or holds a single space stays light grey. Any other
                    // value makes it dark grey with white text.
                    if (e.CellValue.ToString() != string.Empty && e.CellValue.ToString() != " ")
                    {
                        e.Cell.BackColor = Color.Gray;
                        e.Cell.ForeColor = Color.White;
                    }
                }
                if (e.DataColumn.FieldName == "name")
                {
                    // The row key is "0" only on count rows, so employee names are dark and
                    // count-row labels stay light.
                    if (e.KeyValue.ToString() != "0")
                    {
                        e.Cell.BackColor = Color.Gray;
                        e.Cell.ForeColor = Color.White;
                    }
                }

            }
            //Se for coluna com o número de horas pintar de verde 
            else if (e.DataColumn.FieldName == "nHoras")
            {
                // The hh:mm total is dark when filled. Count rows hold an empty string there, so
                // they stay light.
                if (e.CellValue.ToString() != string.Empty && e.CellValue.ToString() != " ")
                {
                    e.Cell.BackColor = Color.Gray;
                    e.Cell.ForeColor = Color.White;
                }
                else
                {
                    e.Cell.BackColor = Color.LightGray;
                    e.Cell.ForeColor = Color.Black;
                }
            }
            //Colunas do calendário
            else
            {
                // Treats the row key as the employee id. "0" is the value LoadGrid writes into
                // idEmployees for the per-shift count rows.
                string idEmp = e.KeyValue.ToString();

                // Grid column 4 is the first day column (GetData captions columns 4 to 65), so
                // subtracting 4 gives the day offset. For example, column 6 is startDate plus two
                // days.
                int colIndex = Convert.ToInt32(e.DataColumn.Index - 4);
                DateTime initDate = this.startDate.AddDays(colIndex);
                DateTime day = new DateTime(initDate.Year, initDate.Month, initDate.Day);


                // Only empty cells get the calendar colours. A cell holding a shift abbreviation
                // keeps the shift colour set further down.
                if (Convert.ToString(e.CellValue) == string.Empty)
                {
                    bool isModified = false;

                    if (idEmp != "0")
                    {
                        if (ASPxCheckBoxShowDetails.Checked)
                        {
                            // The search window starts as the whole calendar day. If a work-resume
                            // row exists for that employee and day, its start and end of day
                            // replace it, so absences are matched against the actual working day.
                            var startProcessingFromDayTime = day.Date;
                            var endProcessingFromDayTime = day.Date.AddDays(1).AddSeconds(-1);

                            DataRow[] rowWorkResume = this.dtScalesWorkResume.Select(String.Format("idEmployees = '{0}' AND date >= '{1:yyyy-MM-dd HH:mm:ss}' AND date <= '{2:yyyy-MM-dd HH:mm:ss}' ", idEmp, startProcessingFromDayTime, endProcessingFromDayTime));

                            if (this.dtScalesWorkResume != null && rowWorkResume.Length > 0)
                            {
                                startProcessingFromDayTime = Convert.ToDateTime(rowWorkResume[0]["startOfDay"]);
                                endProcessingFromDayTime = Convert.ToDateTime(rowWorkResume[0]["endOfDay"]);
                            }

                            // Absences and vacations are matched by start time inside the window.
                            // The first absence found sets the cell colour, text colour and
                            // HTML-encoded reason code, and takes precedence over vacations and
                            // holidays.
                            DataRow[] rowAbsences = this.dtScalesAbsences.Select(String.Format("idEmployees = '{0}' AND startDate >= '{1:yyyy-MM-dd HH:mm:ss}' AND startDate <= '{2:yyyy-MM-dd HH:mm:ss}' ", idEmp, startProcessingFromDayTime, endProcessingFromDayTime));
                            DataRow[] rowVacations = this.dtScalesVacations.Select(String.Format("idEmployees = '{0}' AND startDate >= '{1:yyyy-MM-dd HH:mm:ss}' AND startDate <= '{2:yyyy-MM-dd HH:mm:ss}' ", idEmp, startProcessingFromDayTime, endProcessingFromDayTime));

                            if (rowAbsences != null && rowAbsences.Length > 0)
                            {
                                e.Cell.BackColor = ColorTranslator.FromHtml(Convert.ToString(rowAbsences[0]["backColor"]));
                                e.Cell.ForeColor = ColorTranslator.FromHtml(Convert.ToString(rowAbsences[0]["textColor"]));
                                e.Cell.Text = System.Web.HttpUtility.HtmlEncode(Convert.ToString(rowAbsences[0]["codereason"]));
                                isModified = true;
                            }
                            else if (rowVacations != null && rowVacations.Length > 0)
                            {
                                // A vacation fills the cell with the vacation colours and code
                                // from the parameters.
                                e.Cell.BackColor = ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsBackColor);
                                e.Cell.ForeColor = ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsTextColor);
                                e.Cell.Text = TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsCode;
                                isModified = true;
                            }
                            else if (TimeTrackLogic.Logic.Core.VerifyHolidays(day, idEmp))
                            {
                                e.Cell.BackColor = ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysBackColor);
                                isModified = true;
                            }
                        }
                        else if (TimeTrackLogic.Logic.Core.VerifyHolidays(day, idEmp))
                        {
                            e.Cell.BackColor = ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysBackColor);
                            isModified = true;
                        }
                    }

                    // Saturdays and Sundays get the weekend colour only if nothing above has
                    // already painted the cell. Count rows always reach this check.
                    if (!isModified && (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday))
                    {
                        e.Cell.BackColor = ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsBackColor);
                    }
                }


                //Ver a grelha do colaborador selecionado para os dia que estão cinzentos, verificar se resultam de turnos, feriados, etc para a pintar  
                if (idEmp == "0")
                {
                    // Count row: the row is looked up by visible index to find its shift. The
                    // shift's numberOfEmpl from schedulesDt is the required head count, and it
                    // stays 0 when absent.
                    if (this.dtScales.Rows.Count >= e.VisibleIndex)
                    {
                        DataRow[] row = this.shedules.Select("idSchedules='" + this.dtScales.Rows[e.VisibleIndex]["idSchedules"].ToString() + "'");

                        if (row.Length > 0)
                        {
                            string idSchedules = row[0]["idSchedules"].ToString();
                            DataRow[] row2 = this.schedulesDt.Select(String.Format("idSchedules = '{0}'", idSchedules));
                            int numberOfEmpl = 0;

                            if (row2.Length > 0)
                            {
                                numberOfEmpl = Convert.ToInt32(row2[0]["numberOfEmpl"]);
                            }

                            // On a day the shift may run, a count below the requirement is red and
                            // a count that meets it is green. For example, a requirement of 3 with
                            // 2 assigned gives red. Days the shift may not run are light grey.
                            if (isDayOnService(idSchedules, day))
                            {
                                if (Convert.ToInt32(e.CellValue) < numberOfEmpl)
                                {
                                    e.Cell.BackColor = Color.Red;
                                    e.Cell.ForeColor = Color.Black;
                                }
                                else
                                {

                                    e.Cell.BackColor = Color.Green;
                                    e.Cell.ForeColor = Color.Black;
                                }
                            }
                            else
                            {

                                e.Cell.BackColor = Color.LightGray;
                                e.Cell.ForeColor = Color.Black;
                            }

                        }
                    }
                }
                else
                {
                    // Identificar as regras já violadas
                    int errorType = this.isValidDay(day, idEmp);

                    // A non-zero result is a negated rule code from isValidDay.
                    if (errorType != 0)
                    {
                        string ruleType = "00000000-0000-0000-0000-000000000000";
                        // Maps the code to the rule id whose row in dtRules holds the border
                        // colour.
                        switch (-1 * errorType)
                        {
                            case 1:
                                ruleType = "8dad6c65-83f4-4890-a8e4-e6164ab7daa0";
                                break;
                            case 2:
                                ruleType = "8dad6c65-83f4-4890-a8e4-e6164ab7daa1";
                                break;
                            case 3:
                                ruleType = "8dad6c65-83f4-4890-a8e4-e6164ab7daa2";
                                break;
                            case 5:
                                ruleType = "8dad6c65-83f4-4890-a8e4-e6164ab7daa3";
                                break;
                            case 6:
                                ruleType = "8dad6c65-83f4-4890-a8e4-e6164ab7daa4";
                                break;
                            case 7:
                                ruleType = "8dad6c65-83f4-4890-a8e4-e6164ab7daa5";
                                break;
                        }

                        // When the service has that rule, the cell gets a 3-pixel border in the
                        // rule's background colour, leaving the fill free for the shift colour.
                        var row = this.dtRules.Select(String.Format("idScalesRules = '{0}' ", ruleType));
                        if (row.Length > 0)
                        {
                            var itvColor = ColorTranslator.FromHtml(Convert.ToString(row[0]["backColor"]));
                            e.Cell.BorderColor = itvColor;
                            e.Cell.BorderWidth = 3;
                        }
                    }

                    // Filled employee cells take the back and text colours of the shift with that
                    // abbreviation, overwriting any calendar colour.
                    if (e.CellValue.ToString() != "")
                    {
                        DataRow[] row = this.schedulesDt.Select("abbreviationSchedule='" + e.CellValue + "'");
                        if (row.Length > 0)
                        {
                            string backColor = Convert.ToString(row[0]["Color"]);
                            string textColor = Convert.ToString(row[0]["textColor"]);
                            Color bC = ColorTranslator.FromHtml(backColor);
                            Color fC = ColorTranslator.FromHtml(textColor);
                            e.Cell.BackColor = bC;
                            e.Cell.ForeColor = fC;
                        }
                    }
                    // The client handler receives the visible row index and the grid column index
                    // minus 2. SaveScale subtracts 2 more, so column 4 maps back to day offset 0.
                    e.Cell.Attributes.Add("onclick", "setBKColorByName(" + e.VisibleIndex + "," + (e.DataColumn.Index - 2) + ");");
                }

            }
        }
        catch (Exception ex)
        {
            // Any failure in a cell is logged, and that cell renders with whatever styles were
            // already set.
            TimeTrackLogic.Logic.LogExceptions(string.Empty, ex, MethodBase.GetCurrentMethod().Name);
        }
    }
    protected void ASPxGridViewScales_ClientLayout(object sender, ASPxClientLayoutArgs e)
    {
        // The layout is saved only while the session key is empty, so the first layout the client
        // reports stays stored and later changes do not replace it.
        if (Session["LayoutDataScaleSwitch"] == null)
        {
            Session["LayoutDataScaleSwitch"] = ((ASPxGridView)sender).SaveClientLayout();
        }
    }
    protected void ASPxGridViewExporter1_RenderBrick(object sender, ASPxGridViewExportRenderingEventArgs e)
    {
        try
        {
            // Every exported cell starts white with black Arial 7. Header cells and the first
            // column then switch to WhiteSmoke.
            e.BrickStyle.BackColor = Color.White;
            e.BrickStyle.Font = new Font("Arial", 7);
            e.BrickStyle.ForeColor = System.Drawing.Color.Black;

            if (e.RowType == DevExpress.Web.GridViewRowType.Header)
            {
                e.BrickStyle.BackColor = Color.WhiteSmoke;
            }
            else if (e.Column.Index == 0)
            {
                e.BrickStyle.BackColor = Color.WhiteSmoke;
            }
            else
            {

                // Only text without a space that equals the localized Saturday or Sunday resource
                // gets the weekend colours from the parameters.
                if (!e.Text.Contains(" "))
                {
                    if (e.Text == Resx.Saturday3 || e.Text == Resx.Sunday3)
                    {
                        e.BrickStyle.BackColor = ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsBackColor);
                        e.BrickStyle.ForeColor = ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsTextColor);
                    }
                }

            }
        }
        catch (Exception ex)
        {
            TimeTrackLogic.Logic.LogExceptions(string.Empty, ex, MethodBase.GetCurrentMethod().Name);
        }
    }

    protected void ASPxComboBoxScalesServices_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing the service reloads everything for the new service with the dates currently in
        // the editors.
        this.GetData();
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // Consult reloads with the current service and dates.
        this.GetData();
    }

    /// <summary>
    /// Reloads everything for the chosen service and dates. It resets the session state, shows the
    /// day columns, prepares the shift buttons, the shift list and the allowed weekdays, shows the
    /// rules legend, and finally calls LoadGrid. It returns without change when no service is
    /// selected.
    /// </summary>
    private void GetData()
    {
        try
        {
            if (this.ASPxComboBoxScalesServices.SelectedItem == null) return;

            // Stores the selected service id for the queries here, in LoadGrid and in later
            // SaveScale calls.
            this.idScalesServices = this.ASPxComboBoxScalesServices.SelectedItem.Value.ToString();

            this.ASPxComboBoxShifts.Items.Clear();
            // Drops the rule-check data of the previous load. This needs the Hashtable created by
            // LoadInitialData.
            empSchedule.Clear();

            // The start is midnight of the first day. The end is pushed to the last second of the
            // last day so <= comparisons include it.
            this.startDate = this.ASPxDateEditStartDate.Date.Date;
            this.endDate = this.ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1);

            // A new map of allowed days is built for the current service's shifts.
            this.scheduleDays = new Dictionary<string, List<string>>();

            // All 40 shift buttons are hidden first. Only the first 40 shifts of the service are
            // shown again below, and shifts beyond 40 get no button.
            this.ASPxButtonSchedule1.Visible = false;
            this.ASPxButtonSchedule2.Visible = false;
            this.ASPxButtonSchedule3.Visible = false;
            this.ASPxButtonSchedule4.Visible = false;
            this.ASPxButtonSchedule5.Visible = false;
            this.ASPxButtonSchedule6.Visible = false;
            this.ASPxButtonSchedule7.Visible = false;
            this.ASPxButtonSchedule8.Visible = false;
            this.ASPxButtonSchedule9.Visible = false;
            this.ASPxButtonSchedule10.Visible = false;
            this.ASPxButtonSchedule11.Visible = false;
            this.ASPxButtonSchedule12.Visible = false;
            this.ASPxButtonSchedule13.Visible = false;
            this.ASPxButtonSchedule14.Visible = false;
            this.ASPxButtonSchedule15.Visible = false;
            this.ASPxButtonSchedule16.Visible = false;
            this.ASPxButtonSchedule17.Visible = false;
            this.ASPxButtonSchedule18.Visible = false;
            this.ASPxButtonSchedule19.Visible = false;
            this.ASPxButtonSchedule20.Visible = false;
            this.ASPxButtonSchedule21.Visible = false;
            this.ASPxButtonSchedule22.Visible = false;
            this.ASPxButtonSchedule23.Visible = false;
            this.ASPxButtonSchedule24.Visible = false;
            this.ASPxButtonSchedule25.Visible = false;
            this.ASPxButtonSchedule26.Visible = false;
            this.ASPxButtonSchedule27.Visible = false;
            this.ASPxButtonSchedule28.Visible = false;
            this.ASPxButtonSchedule29.Visible = false;
            this.ASPxButtonSchedule30.Visible = false;
            this.ASPxButtonSchedule31.Visible = false;
            this.ASPxButtonSchedule32.Visible = false;
            this.ASPxButtonSchedule33.Visible = false;
            this.ASPxButtonSchedule34.Visible = false;
            this.ASPxButtonSchedule35.Visible = false;
            this.ASPxButtonSchedule36.Visible = false;
            this.ASPxButtonSchedule37.Visible = false;
            this.ASPxButtonSchedule38.Visible = false;
            this.ASPxButtonSchedule39.Visible = false;
            this.ASPxButtonSchedule40.Visible = false;

            // Clears each button's paired value box so stale shift data from another service does
            // not remain.
            this.ASPxTextBoxSchedule1.Text = "";
            this.ASPxTextBoxSchedule2.Text = "";
            this.ASPxTextBoxSchedule3.Text = "";
            this.ASPxTextBoxSchedule4.Text = "";
            this.ASPxTextBoxSchedule5.Text = "";
            this.ASPxTextBoxSchedule6.Text = "";
            this.ASPxTextBoxSchedule7.Text = "";
            this.ASPxTextBoxSchedule8.Text = "";
            this.ASPxTextBoxSchedule9.Text = "";
            this.ASPxTextBoxSchedule10.Text = "";
            this.ASPxTextBoxSchedule11.Text = "";
            this.ASPxTextBoxSchedule12.Text = "";
            this.ASPxTextBoxSchedule13.Text = "";
            this.ASPxTextBoxSchedule14.Text = "";
            this.ASPxTextBoxSchedule15.Text = "";
            this.ASPxTextBoxSchedule16.Text = "";
            this.ASPxTextBoxSchedule17.Text = "";
            this.ASPxTextBoxSchedule18.Text = "";
            this.ASPxTextBoxSchedule19.Text = "";
            this.ASPxTextBoxSchedule20.Text = "";
            this.ASPxTextBoxSchedule21.Text = "";
            this.ASPxTextBoxSchedule22.Text = "";
            this.ASPxTextBoxSchedule23.Text = "";
            this.ASPxTextBoxSchedule24.Text = "";
            this.ASPxTextBoxSchedule25.Text = "";
            this.ASPxTextBoxSchedule26.Text = "";
            this.ASPxTextBoxSchedule27.Text = "";
            this.ASPxTextBoxSchedule28.Text = "";
            this.ASPxTextBoxSchedule29.Text = "";
            this.ASPxTextBoxSchedule30.Text = "";
            this.ASPxTextBoxSchedule31.Text = "";
            this.ASPxTextBoxSchedule32.Text = "";
            this.ASPxTextBoxSchedule33.Text = "";
            this.ASPxTextBoxSchedule34.Text = "";
            this.ASPxTextBoxSchedule35.Text = "";
            this.ASPxTextBoxSchedule36.Text = "";
            this.ASPxTextBoxSchedule37.Text = "";
            this.ASPxTextBoxSchedule38.Text = "";
            this.ASPxTextBoxSchedule39.Text = "";
            this.ASPxTextBoxSchedule40.Text = "";

            #region Calcula as Colunas da Grelha

            // Grid columns 4 to 65 are the 62 day columns. Each one is shown with its day-of-month
            // caption while it falls within the range and hidden after endDate. For example, a
            // 30-day range shows columns 4 to 33 with captions 1 to 30.
            DateTime dayItv = this.startDate;
            int iCol;
            for (iCol = 4; iCol <= 65; iCol++)
            {
                if (dayItv.CompareTo(this.endDate) > 0)
                {
                    this.ASPxGridViewScales.Columns[iCol].Visible = false;
                }
                else
                {
                    this.ASPxGridViewScales.Columns[iCol].Visible = true;
                    this.ASPxGridViewScales.Columns[iCol].Caption = dayItv.Day.ToString();
                }
                dayItv = dayItv.AddDays(1);
            }

            #endregion

            #region Preparação dos botões de turnos

            // A new minutes table for this service's shifts. LoadGrid adds any other shift it
            // finds.
            this.shiftHours = new Dictionary<string, float>();
            this.shedules = new DataTable();
            this.shedules.Columns.Add("ScheduleName", typeof(string));
            this.shedules.Columns.Add("minWorkHours", typeof(string));
            this.shedules.Columns.Add("entryHour", typeof(string));
            this.shedules.Columns.Add("exitHour", typeof(string));
            this.shedules.Columns.Add("idSchedules", typeof(string));
            this.shedules.Columns.Add("abbreviation", typeof(string));

            // Buscar os horários deste serviço
            this.schedulesDt = TimeTrackLogic.Logic.DbMethods.GetScalesServicesSchedules(this.idScalesServices);

            // The first display entry is the clear-assignment option, with id -1 and minimum,
            // entry and exit times of 00:00:00.
            this.shedules.Rows.Add("Limpar horário atribuído", "00:00:00", "00:00:00", "00:00:00", -1, "LHA");

            if (this.schedulesDt != null)
            {
                //pode eliminar os horários atribuídos 
                for (int iSchedule = 0; iSchedule < this.schedulesDt.Rows.Count; iSchedule++)
                {
                    // Each shift's display name is its abbreviation, " - ", then its name. Its id
                    // is kept as text for the Select filters in LoadGrid and the cell painter.
                    this.shedules.Rows.Add(this.schedulesDt.Rows[iSchedule]["abbreviationSchedule"].ToString() + " - " + this.schedulesDt.Rows[iSchedule]["ScheduleName"].ToString(), this.schedulesDt.Rows[iSchedule]["minWorkHours"], this.schedulesDt.Rows[iSchedule]["entryHour"], this.schedulesDt.Rows[iSchedule]["exitHour"], this.schedulesDt.Rows[iSchedule]["idSchedules"].ToString(), this.schedulesDt.Rows[iSchedule]["abbreviationSchedule"].ToString());

                    // Minimum work time is stored as minutes. For example, 07:45 gives 465.
                    if (!shiftHours.ContainsKey(this.schedulesDt.Rows[iSchedule]["idSchedules"].ToString()))
                    {
                        shiftHours.Add(this.schedulesDt.Rows[iSchedule]["idSchedules"].ToString(), (Convert.ToDateTime(this.schedulesDt.Rows[iSchedule]["minWorkHours"]).Hour * 60) + Convert.ToDateTime(this.schedulesDt.Rows[iSchedule]["minWorkHours"]).Minute);
                    }

                }

                // The shift combo's clear option carries "-1". The shift entries after it carry
                // their 1-based position in schedulesDt, not the shift id.
                this.ASPxComboBoxShifts.Items.Add("Limpar horário atribuído", "-1");

                for (int iSchedule = 0; iSchedule < this.schedulesDt.Rows.Count; iSchedule++)
                {
                    string idSchedule = this.schedulesDt.Rows[iSchedule]["idSchedules"].ToString();

                    this.ASPxComboBoxShifts.Items.Add(this.schedulesDt.Rows[iSchedule]["ScheduleName"].ToString(), (iSchedule + 1).ToString());

                    Color bC = ColorTranslator.FromHtml(Convert.ToString(this.schedulesDt.Rows[iSchedule]["Color"]));
                    Color fC = ColorTranslator.FromHtml(Convert.ToString(this.schedulesDt.Rows[iSchedule]["textColor"]));

                    // minWorkHours, entryHour and exitHour are read as DateTime values and only
                    // their clock parts are used.
                    DateTime workHours = Convert.ToDateTime(this.schedulesDt.Rows[iSchedule]["minWorkHours"]);
                    string entryHours = Convert.ToDateTime(this.schedulesDt.Rows[iSchedule]["entryHour"]).ToString("HH:mm:ss");
                    string exitHours = Convert.ToDateTime(this.schedulesDt.Rows[iSchedule]["exitHour"]).ToString("HH:mm:ss");

                    string name = this.schedulesDt.Rows[iSchedule]["abbreviationSchedule"].ToString() + " - " + this.schedulesDt.Rows[iSchedule]["ScheduleName"].ToString()
                        + " (" + workHours.ToString("HH") + "h"
                        + workHours.ToString("mm") + "m)" + "\n" + entryHours + " - " + exitHours;

                    // The paired text box gets "back|text|minutes|abbreviation|id". For example, a
                    // red shift with white text lasting 8 hours gives "#FF0000|#FFFFFF|480|"
                    // followed by its abbreviation and id.
                    string value = ColorTranslator.ToHtml(Color.FromArgb(bC.ToArgb())) + "|" +
                                   ColorTranslator.ToHtml(Color.FromArgb(fC.ToArgb())) + "|" +
                                    ((workHours.Hour * 60) + workHours.Minute).ToString() + "|" +
                                   this.schedulesDt.Rows[iSchedule]["abbreviationSchedule"].ToString() + "|" +
                                   this.schedulesDt.Rows[iSchedule]["idSchedules"].ToString();

                    // Shift n in schedulesDt goes to button and text box n+1, up to the 40th.
                    switch (iSchedule)
                    {
                        case 0:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule1, this.ASPxTextBoxSchedule1, idSchedule, bC, fC, name, value);
                            break;
                        case 1:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule2, this.ASPxTextBoxSchedule2, idSchedule, bC, fC, name, value);
                            break;
                        case 2:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule3, this.ASPxTextBoxSchedule3, idSchedule, bC, fC, name, value);
                            break;
                        case 3:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule4, this.ASPxTextBoxSchedule4, idSchedule, bC, fC, name, value);
                            break;
                        case 4:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule5, this.ASPxTextBoxSchedule5, idSchedule, bC, fC, name, value);
                            break;
                        case 5:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule6, this.ASPxTextBoxSchedule6, idSchedule, bC, fC, name, value);
                            break;
                        case 6:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule7, this.ASPxTextBoxSchedule7, idSchedule, bC, fC, name, value);
                            break;
                        case 7:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule8, this.ASPxTextBoxSchedule8, idSchedule, bC, fC, name, value);
                            break;
                        case 8:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule9, this.ASPxTextBoxSchedule9, idSchedule, bC, fC, name, value);
                            break;
                        case 9:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule10, this.ASPxTextBoxSchedule10, idSchedule, bC, fC, name, value);
                            break;
                        case 10:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule11, this.ASPxTextBoxSchedule11, idSchedule, bC, fC, name, value);
                            break;
                        case 11:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule12, this.ASPxTextBoxSchedule12, idSchedule, bC, fC, name, value);
                            break;
                        case 12:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule13, this.ASPxTextBoxSchedule13, idSchedule, bC, fC, name, value);
                            break;
                        case 13:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule14, this.ASPxTextBoxSchedule14, idSchedule, bC, fC, name, value);
                            break;
                        case 14:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule15, this.ASPxTextBoxSchedule15, idSchedule, bC, fC, name, value);
                            break;
                        case 15:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule16, this.ASPxTextBoxSchedule16, idSchedule, bC, fC, name, value);
                            break;
                        case 16:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule17, this.ASPxTextBoxSchedule17, idSchedule, bC, fC, name, value);
                            break;
                        case 17:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule18, this.ASPxTextBoxSchedule18, idSchedule, bC, fC, name, value);
                            break;
                        case 18:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule19, this.ASPxTextBoxSchedule19, idSchedule, bC, fC, name, value);
                            break;
                        case 19:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule20, this.ASPxTextBoxSchedule20, idSchedule, bC, fC, name, value);
                            break;
                        case 20:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule21, this.ASPxTextBoxSchedule21, idSchedule, bC, fC, name, value);
                            break;
                        case 21:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule22, this.ASPxTextBoxSchedule22, idSchedule, bC, fC, name, value);
                            break;
                        case 22:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule23, this.ASPxTextBoxSchedule23, idSchedule, bC, fC, name, value);
                            break;
                        case 23:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule24, this.ASPxTextBoxSchedule24, idSchedule, bC, fC, name, value);
                            break;
                        case 24:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule25, this.ASPxTextBoxSchedule25, idSchedule, bC, fC, name, value);
                            break;
                        case 25:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule26, this.ASPxTextBoxSchedule26, idSchedule, bC, fC, name, value);
                            break;
                        case 26:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule27, this.ASPxTextBoxSchedule27, idSchedule, bC, fC, name, value);
                            break;
                        case 27:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule28, this.ASPxTextBoxSchedule28, idSchedule, bC, fC, name, value);
                            break;
                        case 28:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule29, this.ASPxTextBoxSchedule29, idSchedule, bC, fC, name, value);
                            break;
                        case 29:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule30, this.ASPxTextBoxSchedule30, idSchedule, bC, fC, name, value);
                            break;
                        case 30:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule31, this.ASPxTextBoxSchedule31, idSchedule, bC, fC, name, value);
                            break;
                        case 31:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule32, this.ASPxTextBoxSchedule32, idSchedule, bC, fC, name, value);
                            break;
                        case 32:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule33, this.ASPxTextBoxSchedule33, idSchedule, bC, fC, name, value);
                            break;
                        case 33:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule34, this.ASPxTextBoxSchedule34, idSchedule, bC, fC, name, value);
                            break;
                        case 34:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule35, this.ASPxTextBoxSchedule35, idSchedule, bC, fC, name, value);
                            break;
                        case 35:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule36, this.ASPxTextBoxSchedule36, idSchedule, bC, fC, name, value);
                            break;
                        case 36:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule37, this.ASPxTextBoxSchedule37, idSchedule, bC, fC, name, value);
                            break;
                        case 37:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule38, this.ASPxTextBoxSchedule38, idSchedule, bC, fC, name, value);
                            break;
                        case 38:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule39, this.ASPxTextBoxSchedule39, idSchedule, bC, fC, name, value);
                            break;
                        case 39:
                            this.ApplyToButtonSchedule(this.ASPxButtonSchedule40, this.ASPxTextBoxSchedule40, idSchedule, bC, fC, name, value);
                            break;
                    }

                    #region Dias de serviço

                    // The allowed days of each shift come from its weekday and holiday flags. The
                    // Contains checks keep each name once even when the same shift id appears on
                    // more than one row.
                    if (!this.scheduleDays.ContainsKey(idSchedule))
                    {
                        this.scheduleDays.Add(idSchedule, new List<string>());
                    }

                    // These English names must match DayOfWeek.ToString(), which isDayOnService
                    // compares against. Only "Holyday" is read there among the holiday flags.
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["seg"]) && !this.scheduleDays[idSchedule].Contains("Monday")) this.scheduleDays[idSchedule].Add("Monday");
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["ter"]) && !this.scheduleDays[idSchedule].Contains("Tuesday")) this.scheduleDays[idSchedule].Add("Tuesday");
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["qua"]) && !this.scheduleDays[idSchedule].Contains("Wednesday")) this.scheduleDays[idSchedule].Add("Wednesday");
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["qui"]) && !this.scheduleDays[idSchedule].Contains("Thursday")) this.scheduleDays[idSchedule].Add("Thursday");
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["sex"]) && !this.scheduleDays[idSchedule].Contains("Friday")) this.scheduleDays[idSchedule].Add("Friday");
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["sab"]) && !this.scheduleDays[idSchedule].Contains("Saturday")) this.scheduleDays[idSchedule].Add("Saturday");
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["dom"]) && !this.scheduleDays[idSchedule].Contains("Sunday")) this.scheduleDays[idSchedule].Add("Sunday");
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["fer"]) && !this.scheduleDays[idSchedule].Contains("Holyday")) this.scheduleDays[idSchedule].Add("Holyday");
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["vFer"]) && !this.scheduleDays[idSchedule].Contains("vHolyday")) this.scheduleDays[idSchedule].Add("vHolyday");
                    if (Convert.ToBoolean(this.schedulesDt.Rows[iSchedule]["aFer"]) && !this.scheduleDays[idSchedule].Contains("aHolyday")) this.scheduleDays[idSchedule].Add("aHolyday");

                    #endregion

                }
                #endregion

                #region Preparalção das Regras

                //Ocultar as regras
                this.divRule1.Visible = false;
                // All 10 legend boxes and their spacers are hidden before the service's rules are
                // shown again.
                this.space1.Visible = false;
                this.divRule2.Visible = false;
                this.space2.Visible = false;
                this.divRule3.Visible = false;
                this.space3.Visible = false;
                this.divRule4.Visible = false;
                this.space4.Visible = false;
                this.divRule5.Visible = false;
                this.space5.Visible = false;
                this.divRule6.Visible = false;
                this.space6.Visible = false;
                this.divRule7.Visible = false;
                this.space7.Visible = false;
                this.divRule8.Visible = false;
                this.space8.Visible = false;
                this.divRule9.Visible = false;
                this.space9.Visible = false;
                this.divRule10.Visible = false;
                this.space10.Visible = false;

                //Buscar as regras deste serviço
                this.dtRules = TimeTrackLogic.Logic.DbMethods.GetScalesServicesRules(this.idScalesServices);

                // Each rule gets a legend text built from its restrictions. The first value is the
                // main number, and the rest-after-work rule also uses the second value.
                if (this.dtRules != null)
                {
                    for (int m = 0; m < this.dtRules.Rows.Count; m++)
                    {
                        string itvMessage = "";

                        // restrictions is split on '|'. A rule that needs the second value and
                        // lacks it makes the index throw, and the whole GetData catch handles it
                        // without calling LoadGrid.
                        string[] list = dtRules.Rows[m]["restrictions"].ToString().Split('|');

                        // The rule id decides the legend wording. An unknown id leaves the text
                        // empty but still shows the box in the rule's colours.
                        if (this.dtRules.Rows[m]["idScalesRules"].ToString() == "8dad6c65-83f4-4890-a8e4-e6164ab7daa0")
                        {
                            itvMessage = string.Format("{0} horas semanais", list[0]);
                        }
                        else if (this.dtRules.Rows[m]["idScalesRules"].ToString() == "8dad6c65-83f4-4890-a8e4-e6164ab7daa1")
                        {
                            itvMessage = string.Format("{0} horas mensais", list[0]);
                        }
                        else if (this.dtRules.Rows[m]["idScalesRules"].ToString() == "8dad6c65-83f4-4890-a8e4-e6164ab7daa2")
                        {
                            itvMessage = string.Format("{0} horas de descanso entre turnos", list[0]);
                        }
                        else if (this.dtRules.Rows[m]["idScalesRules"].ToString() == "8dad6c65-83f4-4890-a8e4-e6164ab7daa3")
                        {
                            itvMessage = string.Format("{0} dias de descanso entre turnos", list[0]);
                        }
                        else if (this.dtRules.Rows[m]["idScalesRules"].ToString() == "8dad6c65-83f4-4890-a8e4-e6164ab7daa4")
                        {
                            // For example, restrictions "6|2" gives a text saying 2 days of rest
                            // are required after 6 days of work.
                            itvMessage = string.Format("{0} dia(s) de descanso obrigatório após {1} dia(s) de trabalho", list[1], list[0]);
                        }
                        else if (this.dtRules.Rows[m]["idScalesRules"].ToString() == "8dad6c65-83f4-4890-a8e4-e6164ab7daa5")
                        {
                            itvMessage = Resx.Birthdays;
                        }

                        // Both colours go through ToArgb and FromArgb before ToHtml, so named
                        // colours are written as hex values in the style attribute.
                        var itvBKColor = ColorTranslator.FromHtml(Convert.ToString(this.dtRules.Rows[m]["backColor"]));
                        var itvColor = ColorTranslator.FromHtml(Convert.ToString(this.dtRules.Rows[m]["textColor"]));

                        // Rule m fills box m+1, and every box after the first also shows the
                        // spacer before it. Rules beyond the tenth are not shown.
                        switch (m)
                        {
                            case 0:
                                this.divRule1.Visible = true;
                                this.divRule1.InnerText = itvMessage;
                                this.divRule1.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule1.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            case 1:
                                this.space1.Visible = true;
                                this.divRule2.Visible = true;
                                this.divRule2.InnerText = itvMessage;
                                this.divRule2.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule2.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            case 2:
                                this.space2.Visible = true;
                                this.divRule3.Visible = true;
                                this.divRule3.InnerText = itvMessage;
                                this.divRule3.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule3.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            case 3:
                                this.space3.Visible = true;
                                this.divRule4.Visible = true;
                                this.divRule4.InnerText = itvMessage;
                                this.divRule4.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule4.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            case 4:
                                this.space4.Visible = true;
                                this.divRule5.Visible = true;
                                this.divRule5.InnerText = itvMessage;
                                this.divRule5.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule5.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            case 5:
                                this.space5.Visible = true;
                                this.divRule6.Visible = true;
                                this.divRule6.InnerText = itvMessage;
                                this.divRule6.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule6.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            case 6:
                                this.space6.Visible = true;
                                this.divRule7.Visible = true;
                                this.divRule7.InnerText = itvMessage;
                                this.divRule7.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule7.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            case 7:
                                this.space7.Visible = true;
                                this.divRule8.Visible = true;
                                this.divRule8.InnerText = itvMessage;
                                this.divRule8.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule8.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            case 8:
                                this.space8.Visible = true;
                                this.divRule9.Visible = true;
                                this.divRule9.InnerText = itvMessage;
                                this.divRule9.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule9.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            case 9:
                                this.space9.Visible = true;
                                this.divRule10.Visible = true;
                                this.divRule10.InnerText = itvMessage;
                                this.divRule10.Style["color"] = ColorTranslator.ToHtml(Color.FromArgb(itvColor.ToArgb()));
                                this.divRule10.Style["background"] = ColorTranslator.ToHtml(Color.FromArgb(itvBKColor.ToArgb()));
                                break;
                            default: break;
                        }

                    }

                }
                #endregion

            }

            // The grid is rebuilt even when the service has no shifts, so employee rows still
            // appear.
            this.LoadGrid();
        }
        catch (Exception ex)
        {
            TimeTrackLogic.Logic.LogExceptions(string.Empty, ex, MethodBase.GetCurrentMethod().Name);
        }

    }

    /// <summary>
    /// Shows one shift button with the shift's colours and its multi-line label, and places the
    /// pipe-separated shift data in its paired text box. The button's ID is changed to include the
    /// shift id.
    /// </summary>
    private void ApplyToButtonSchedule(ASPxButton button, ASPxTextBox textBox, string idSchedules, Color backColor, Color textColor, string text, string value)
    {
        button.ID = "simpleButton " + idSchedules;
        button.BackColor = backColor;
        button.ForeColor = textColor;
        button.Text = text;
        button.Visible = true;

        textBox.Text = value;
    }

    /// <summary>
    /// Page method that removes every assignment of an employee on one date. It returns false
    /// without touching data when HasScalesModule fails.
    /// </summary>
    [WebMethod]
    public static bool DelAllScalesFromEmployeeDate(string idEmp, DateTime day)
    {
        if (!HasScalesModule()) return false;
        // A new page instance is used only to reach DelScale.
        ServiceScales_Scales itv = new ServiceScales_Scales();
        return itv.DelScale(idEmp, day);
    }
    /// <summary>
    /// Page method behind a grid cell click. It returns "-1" when the module check fails, and
    /// otherwise passes on the result code of SaveScale.
    /// </summary>
    [WebMethod]
    public static string SetScaleFromEmployeeDate(string indexRow, string indexColumn, string idSchedules)
    {
        if (!HasScalesModule()) return "-1";
        // The new instance reads the grid rows, start date and service id through the
        // session-backed properties, so the values come from the last LoadGrid of this session.
        ServiceScales_Scales itv = new ServiceScales_Scales();
        return itv.SaveScale(indexRow, indexColumn, idSchedules);
    }

    /// <summary>The page's own access check (Page_Load): a signed-in user, and a cloud installation or the scales module.</summary>
    private static bool HasScalesModule()
    {
        // Reads the logic object stored in session under "timeTrackLogic" and requires loaded
        // employee details plus either a cloud installation or the scales module licence.
        var timeTrackLogic = (TimeLogic.TimeTrack)System.Web.HttpContext.Current.Session["timeTrackLogic"];
        return timeTrackLogic?.Logic?.EmployeeDetails != null && (timeTrackLogic.IsCloud() || timeTrackLogic.fLicence?.ModuleScalesServices == true);
    }

    /// <summary>
    /// Assigns, replaces or clears one employee's shift for one day. The row index is the dtScales
    /// row and the column index is the value sent by the cell's click handler. Results are "1" for
    /// done, "-1" for id "0", "-2" for a day the shift may not run, and "-3" for a count row.
    /// </summary>
    public string SaveScale(string indexRow, string indexColumn, string idSchedules)
    {
        int rowNumber = Convert.ToInt32(indexRow);
        // A shift id of "0" is refused before anything else is read.
        if (idSchedules == "0") return "-1";

        // The client sends the grid column index minus 2, so subtracting 2 again gives the day
        // offset. For example, grid column 5 is sent as 3 and gives startDate plus one day.
        int colNumber = Convert.ToInt32(indexColumn) - 2;
        DateTime iDay = this.startDate.AddDays(colNumber);
        DateTime day = new DateTime(iDay.Year, iDay.Month, iDay.Day);

        // The row index is taken as a dtScales row. Count rows carry id "0" and cannot be
        // assigned.
        string idEmp = this.dtScales.Rows[rowNumber]["idEmployees"].ToString();
        if (idEmp == "0") return "-3";

        // Id "-1" is the clear option. It deletes the day's assignments without checking the
        // allowed weekdays.
        if (idSchedules == "-1")
        {
            TimeTrackLogic.Logic.DbMethods.DelAllScalesFromEmployeeDate(idEmp, day);
            return "1";
        }

        //Verificar se o horário pode ser atribuido 
        bool isValid = this.isDayOnService(idSchedules, day);

        // A shift may only be placed on one of its allowed weekdays, or on a holiday when it has
        // the holiday flag.
        if (!isValid)
            return "-2";

        if (isValid)
        {
            // Existing assignments for that day are removed first, so the employee keeps at most
            // the one new shift.
            TimeTrackLogic.Logic.DbMethods.DelAllScalesFromEmployeeDate(idEmp, day);

            // The new assignment is written for any id except "1" and "0".
            if (idSchedules != "1" && idSchedules != "0")
            {
                TimeTrackLogic.Logic.DbMethods.SetScaleFromEmployeeDate(idEmp, idSchedules, this.idScalesServices, day);
            }
        }
        return "1";
    }

    /// <summary>
    /// Deletes all of an employee's assignments on one day and returns true only when the database
    /// call returns 0.
    /// </summary>
    public bool DelScale(string idEmp, DateTime day)
    {

        if (TimeTrackLogic.Logic.DbMethods.DelAllScalesFromEmployeeDate(idEmp, day) == 0)
        {
            return true;
        }

        return false;
    }
    protected void ASPxDateEditEndDate_ValueChanged(object sender, EventArgs e)
    {

        // Without the more-than-a-month option, the end may lie at most the start month's length
        // minus one day after the start. For example, a start on the 15th of a 30-day month allows
        // an end up to 29 days later. An end before the start is moved to that limit as well.
        if (!ASPxCheckBoxAllowMoreOneMonth.Checked)
        {
            int numDays = DateTime.DaysInMonth(this.ASPxDateEditStartDate.Date.Year, this.ASPxDateEditStartDate.Date.Month) - 1;

            if (this.ASPxDateEditStartDate.Date.CompareTo(this.ASPxDateEditEndDate.Date) > 0)
            {
                this.ASPxDateEditEndDate.Date = this.ASPxDateEditStartDate.Date.AddDays(numDays);
            }
            else if (this.ASPxDateEditStartDate.Date.AddDays(numDays).CompareTo(this.ASPxDateEditEndDate.Date) < 0)
            {
                this.ASPxDateEditEndDate.Date = this.ASPxDateEditStartDate.Date.AddDays(numDays);
            }
        }
        else
        {
            // With the option ticked, the end is capped at 61 days after the start, giving 62
            // days, which is the number of day columns.
            if (this.ASPxDateEditEndDate.Date > this.ASPxDateEditStartDate.Date.AddDays(61))
            {
                this.ASPxDateEditEndDate.Date = this.ASPxDateEditStartDate.Date.AddDays(61);
            }
        }

    }

    protected void ASPxDateEditStartDate_ValueChanged(object sender, EventArgs e)
    {
        // The same limits as the end-date handler, applied when the start moves. A start pushed
        // past the end drags the end along to start plus the month length minus one.
        if (!ASPxCheckBoxAllowMoreOneMonth.Checked)
        {
            int numDays = DateTime.DaysInMonth(this.ASPxDateEditStartDate.Date.Year, this.ASPxDateEditStartDate.Date.Month) - 1;

            if (this.ASPxDateEditStartDate.Date.CompareTo(this.ASPxDateEditEndDate.Date) > 0)
            {
                this.ASPxDateEditEndDate.Date = this.ASPxDateEditStartDate.Date.AddDays(numDays);
            }
            else if (this.ASPxDateEditStartDate.Date.AddDays(numDays).CompareTo(this.ASPxDateEditEndDate.Date) < 0)
            {
                this.ASPxDateEditEndDate.Date = this.ASPxDateEditStartDate.Date.AddDays(numDays);
            }
        }
        else
        {
            if (this.ASPxDateEditEndDate.Date > this.ASPxDateEditStartDate.Date.AddDays(61))
            {
                this.ASPxDateEditEndDate.Date = this.ASPxDateEditStartDate.Date.AddDays(61);
            }
        }

    }

    /// <summary>
    /// Tells whether a shift may be assigned on a day, using the weekday and holiday flags GetData
    /// stored in scheduleDays. It returns false when the service lookup is empty. An id missing
    /// from scheduleDays throws, is logged, and yields false.
    /// </summary>
    private bool isDayOnService(string selectedSchedule, DateTime selectedDay)
    {
        // The service row is read on every call. It is used only to require that the service
        // exists.
        DataTable servicesDt = TimeTrackLogic.Logic.DbMethods.GetScalesServices(this.idScalesServices);

        bool isActive = false;

        try
        {
            //Dias de serviço
            if (servicesDt != null && servicesDt.Rows.Count > 0)
            {
                #region Verificar os dias de serviço dos horários

                // For example, a Saturday passes when the shift's list holds "Saturday".
                if (this.scheduleDays[selectedSchedule].Contains(selectedDay.DayOfWeek.ToString()))
                {
                    isActive = true;
                }

                //Feriados
                if (TimeTrackLogic.Logic.IsHoliday(selectedDay.Day, selectedDay.Month, selectedDay.Year) && this.scheduleDays[selectedSchedule].Contains("Holyday"))
                {
                    // A holiday is allowed when the shift has the "Holyday" flag, even if its
                    // weekday is not in the list.
                    isActive = true;
                }

                #endregion
            }
        }
        catch (Exception ex)
        {
            TimeTrackLogic.Logic.LogExceptions(string.Empty, ex, MethodBase.GetCurrentMethod().Name);
        }

        return isActive;
    }

    /// <summary>
    /// Checks one employee-day against the service's rules and returns 0 when no rule is broken.
    /// Otherwise it returns the negated code of the first rule broken, in this order: weekly hours
    /// (-1), consecutive days (-6), shift change to the next day (-5), rest hours to the next day
    /// (-3), birthday (-7). Only days that hold a shift are checked.
    /// </summary>
    private int isValidDay(DateTime day, string idEmp)
    {
        int itvRes = 0;

        try
        {
            // Employees with no entry in empSchedule, such as those without shifts in the range,
            // always pass.
            var itvEmpHash = (Hashtable)this.empSchedule[idEmp];

            if (itvEmpHash == null) return 0;

            // Lookups use midnight dates, so the hashtable keys must also be dates without a time
            // part.
            DateTime st1 = new DateTime(day.Year, day.Month, day.Day);

            if (itvEmpHash.ContainsKey(st1))
            {
                var itvRow2 = this.dtRules.Select(String.Format("idScalesRules = '{0}' ", "8dad6c65-83f4-4890-a8e4-e6164ab7daa0"));

                //Verificar horas semanais
                if (itvRow2.Length > 0)
                {
                    // The weekly limit is the first restriction value in hours, converted to
                    // minutes. For example, "40" becomes 2400.
                    var itvSemanaHoras = (Convert.ToInt32(itvRow2[0]["restrictions"].ToString().Split('|')[0])) * 60;

                    // The week runs from Monday 00:00 to Sunday 23:59:59 around the checked day.
                    var itvWeekSt = this.StartOfWeek(st1, DayOfWeek.Monday);
                    var itvWeekEnd = itvWeekSt.AddDays(7).AddSeconds(-1);

                    int itvTotWeekHours = 0;

                    #region Contar as horas da semana do colaborador

                    // Each scheduled day of the week adds the hour part of its shift's minimum
                    // work time times 60. For example, five 8-hour days give 2400, and a sixth
                    // makes 2880.
                    while (itvWeekSt <= itvWeekEnd)
                    {
                        if (itvEmpHash.ContainsKey(itvWeekSt))
                        {
                            Schedules itvSchedule = (Schedules)itvEmpHash[itvWeekSt];
                            itvTotWeekHours += itvSchedule.SchedulesDto.MinWorkHours.Hour * 60;
                        }
                        itvWeekSt = itvWeekSt.AddDays(1);
                    }
                    #endregion

                    // A week above the limit flags every scheduled day in that week, since the
                    // total does not depend on which day is being checked. With a 2400 limit, 2880
                    // fails and 2400 passes.
                    if (itvTotWeekHours > itvSemanaHoras)
                    {
                        return -1;
                    }
                }

                //Trabalho seguido
                var itvRowL = this.dtRules.Select(String.Format("idScalesRules = '{0}' ", "8dad6c65-83f4-4890-a8e4-e6164ab7daa4"));

                if (itvRowL.Length > 0)
                {
                    // The first restriction value is the maximum run of working days, and the
                    // second is the number of rest days required after it.
                    int itvDaysWork = Convert.ToInt32(itvRowL[0]["restrictions"].ToString().Split('|')[0]);
                    int itvDaysOut = Convert.ToInt32(itvRowL[0]["restrictions"].ToString().Split('|')[1]);

                    // The window runs from work+1 days before the checked day up to the checked
                    // day. The counter resets on each day without a shift, so at the end it holds
                    // the unbroken run ending on the checked day.
                    DateTime itvDayL = st1.AddDays(-1 * (itvDaysWork + 1));
                    DateTime itvDayLEnd = st1;

                    int itvDaysWarkedL = 0;

                    while (itvDayL <= itvDayLEnd)
                    {
                        if (itvEmpHash.ContainsKey(itvDayL))
                        {
                            itvDaysWarkedL = itvDaysWarkedL + 1;
                        }
                        else
                        {
                            itvDaysWarkedL = 0;
                        }
                        itvDayL = itvDayL.AddDays(1);
                    }

                    // For example, with "6|2", a run of exactly 6 is allowed only if neither of
                    // the next 2 days holds a shift. A run of 7 or 8 inside the window fails
                    // straight away.
                    if (itvDaysWarkedL == itvDaysWork)
                    {
                        //Verificar se o colaborador tem um Descanso Obrigatório no próximo dia
                        for (int i = 1; i <= itvDaysOut; i++)
                        {
                            if (itvEmpHash.ContainsKey(st1.AddDays(i)))
                            {
                                //Violação na Regra!!!
                                return -6; // Dias de trabalho seguidos
                            }
                        }
                    }
                    else if (itvDaysWarkedL > itvDaysWork)
                    {
                        //Violação na Regra!!!
                        return -6; // Dias de trabalho seguidos
                    }
                }

                //Horário diferente
                itvRow2 = this.dtRules.Select(String.Format("idScalesRules = '{0}' ", "8dad6c65-83f4-4890-a8e4-e6164ab7daa3"));

                if (itvRow2.Length > 0)
                {
                    var itvDayNext1 = st1;
                    var itvDayNext2 = st1.AddDays(1);

                    // When the checked day and the next day both hold shifts and their shift ids
                    // differ, the day fails with -5.
                    if (itvEmpHash.ContainsKey(itvDayNext1) && itvEmpHash.ContainsKey(itvDayNext2))
                    {
                        var itvSchedule1 = (Schedules)itvEmpHash[itvDayNext1];
                        var itvSchedule2 = (Schedules)itvEmpHash[itvDayNext2];

                        if (itvSchedule1.SchedulesDto.IdSchedules != itvSchedule2.SchedulesDto.IdSchedules)
                        {
                            return -5;
                        }
                    }

                }

                //Horário
                itvRow2 = this.dtRules.Select(String.Format("idScalesRules = '{0}' ", "8dad6c65-83f4-4890-a8e4-e6164ab7daa2"));
                if (itvRow2.Length > 0)
                {
                    // The required rest is the first restriction value in hours.
                    int itvRestHour = Convert.ToInt32(itvRow2[0]["restrictions"].ToString().Split('|')[0]);

                    var itvDay1 = st1;
                    var itvDay2 = st1.AddDays(1);

                    int itvMinDesc = itvRestHour * 60;

                    if (itvEmpHash.ContainsKey(itvDay1) && itvEmpHash.ContainsKey(itvDay2))
                    {
                        var itvSchedule1 = (Schedules)itvEmpHash[itvDay1];
                        // The day's exit time plus the rest must not pass the next day's entry
                        // time. For example, exit 23:00 plus 11 hours gives 10:00, so a next-day
                        // entry at 08:00 fails with -3 and one at 10:00 passes.
                        DateTime itvSchedule1End = new DateTime(itvDay1.Year, itvDay1.Month, itvDay1.Day, itvSchedule1.SchedulesDto.ExitHour.Hour, itvSchedule1.SchedulesDto.ExitHour.Minute, itvSchedule1.SchedulesDto.ExitHour.Second);

                        var itvSchedule2 = (Schedules)itvEmpHash[itvDay2];
                        DateTime itvSchedule2St = new DateTime(itvDay2.Year, itvDay2.Month, itvDay2.Day, itvSchedule2.SchedulesDto.EntryHour.Hour, itvSchedule2.SchedulesDto.EntryHour.Minute, itvSchedule2.SchedulesDto.EntryHour.Second);

                        //Existem horários nestes dias
                        if (itvSchedule1End.AddMinutes(itvMinDesc).CompareTo(itvSchedule2St) > 0)
                        {
                            return -3;
                        }
                    }

                }

                try
                {
                    // When the service has this rule, a shift on the employee's birthday, matched
                    // by day and month only, fails with -7.
                    itvRow2 = this.dtRules.Select(String.Format("idScalesRules = '{0}' ", "8dad6c65-83f4-4890-a8e4-e6164ab7daa5"));

                    //Férias
                    if (itvRow2.Length > 0)
                    {
                        var itvBirthEmp = this.TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select("idEmployees = '" + idEmp + "'");

                        if (itvBirthEmp != null && itvBirthEmp.Length > 0)
                        {
                            // The birth date is stored encrypted in the employees table and is
                            // decrypted through CryptorEngine before it is parsed.
                            DateTime itvBirthDate = Convert.ToDateTime(CryptorEngine.Decrypt(itvBirthEmp[0]["dateBirth"].ToString()));

                            if (itvBirthDate.Day == day.Day && itvBirthDate.Month == day.Month)
                            {
                                //Violação na Regra!!!
                                return -7; // FERIAS EM DIA DE ANIVERSÁRIO
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in this check is logged and the day counts as valid.
                    Log.Error(string.Empty, ex);
                }



            }
        }
        catch (Exception ex)
        {
            TimeTrackLogic.Logic.LogExceptions(string.Empty, ex, MethodBase.GetCurrentMethod().Name);
        }

        // Reached only when no rule failed or an exception was logged, and it is always 0.
        return itvRes;
    }
    /// <summary>
    /// Returns midnight of the latest given weekday on or before dt. For example, with Monday as
    /// the start, a Wednesday gives 3-1 = 2 and goes back 2 days, and a Sunday gives 0-1 = -1, plus
    /// 7 = 6, and goes back 6 days.
    /// </summary>
    public DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
    {
        int diff = (int)dt.DayOfWeek - (int)startOfWeek;
        if (diff < 0)
        {
            diff += 7;
        }
        return dt.AddDays(-1 * diff).Date;
    }

    /// <summary>
    /// Função para exportar para o Excel a grelha de funcionáros
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ASPxButtonExportExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Exports the grid rows as they were last built, including count rows, with localized
        // headers. It does nothing when the table is empty or missing, and any failure is logged.
        try
        {
            if (this.dtScales != null && this.dtScales.Rows.Count > 0)
            {
                // The export table leaves out idEmployees, idSchedules and tipo. It keeps the
                // number, name, all 62 day columns whatever the range, shifts, hours and Sundays
                // off.
                DataTable dtAux = new DataTable();
                dtAux.Columns.Add(Resx.Number, typeof(int));
                dtAux.Columns.Add(Resx.Name, typeof(string));

                dtAux.Columns.Add(Resx.Day + " 1", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 2", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 3", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 4", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 5", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 6", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 7", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 8", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 9", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 10", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 11", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 12", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 13", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 14", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 15", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 16", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 17", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 18", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 19", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 20", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 21", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 22", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 23", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 24", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 25", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 26", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 27", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 28", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 29", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 30", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 31", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 32", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 33", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 34", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 35", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 36", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 37", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 38", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 39", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 40", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 41", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 42", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 43", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 44", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 45", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 46", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 47", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 48", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 49", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 50", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 51", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 52", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 53", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 54", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 55", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 56", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 57", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 58", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 59", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 60", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 61", typeof(String));
                dtAux.Columns.Add(Resx.Day + " 62", typeof(String));

                dtAux.Columns.Add(Resx.Shifts, typeof(string));
                dtAux.Columns.Add(Resx.Hours, typeof(string));
                dtAux.Columns.Add("Folgas Domingo", typeof(string));

                // Rows are copied in table order. Count rows export with number 0 and their day
                // counts as text.
                for (int itv1 = 0; itv1 < this.dtScales.Rows.Count; itv1++)
                {
                    dtAux.Rows.Add(
                        Convert.ToInt32(this.dtScales.Rows[itv1]["number"]),
                        this.dtScales.Rows[itv1]["name"].ToString(),
                        this.dtScales.Rows[itv1]["day1"].ToString(),
                        this.dtScales.Rows[itv1]["day2"].ToString(),
                        this.dtScales.Rows[itv1]["day3"].ToString(),
                        this.dtScales.Rows[itv1]["day4"].ToString(),
                        this.dtScales.Rows[itv1]["day5"].ToString(),
                        this.dtScales.Rows[itv1]["day6"].ToString(),
                        this.dtScales.Rows[itv1]["day7"].ToString(),
                        this.dtScales.Rows[itv1]["day8"].ToString(),
                        this.dtScales.Rows[itv1]["day9"].ToString(),
                        this.dtScales.Rows[itv1]["day10"].ToString(),
                        this.dtScales.Rows[itv1]["day11"].ToString(),
                        this.dtScales.Rows[itv1]["day12"].ToString(),
                        this.dtScales.Rows[itv1]["day13"].ToString(),
                        this.dtScales.Rows[itv1]["day14"].ToString(),
                        this.dtScales.Rows[itv1]["day15"].ToString(),
                        this.dtScales.Rows[itv1]["day16"].ToString(),
                        this.dtScales.Rows[itv1]["day17"].ToString(),
                        this.dtScales.Rows[itv1]["day18"].ToString(),
                        this.dtScales.Rows[itv1]["day19"].ToString(),
                        this.dtScales.Rows[itv1]["day20"].ToString(),
                        this.dtScales.Rows[itv1]["day21"].ToString(),
                        this.dtScales.Rows[itv1]["day22"].ToString(),
                        this.dtScales.Rows[itv1]["day23"].ToString(),
                        this.dtScales.Rows[itv1]["day24"].ToString(),
                        this.dtScales.Rows[itv1]["day25"].ToString(),
                        this.dtScales.Rows[itv1]["day26"].ToString(),
                        this.dtScales.Rows[itv1]["day27"].ToString(),
                        this.dtScales.Rows[itv1]["day28"].ToString(),
                        this.dtScales.Rows[itv1]["day29"].ToString(),
                        this.dtScales.Rows[itv1]["day30"].ToString(),
                        this.dtScales.Rows[itv1]["day31"].ToString(),
                        this.dtScales.Rows[itv1]["day32"].ToString(),
                        this.dtScales.Rows[itv1]["day33"].ToString(),
                        this.dtScales.Rows[itv1]["day34"].ToString(),
                        this.dtScales.Rows[itv1]["day35"].ToString(),
                        this.dtScales.Rows[itv1]["day36"].ToString(),
                        this.dtScales.Rows[itv1]["day37"].ToString(),
                        this.dtScales.Rows[itv1]["day38"].ToString(),
                        this.dtScales.Rows[itv1]["day39"].ToString(),
                        this.dtScales.Rows[itv1]["day40"].ToString(),
                        this.dtScales.Rows[itv1]["day41"].ToString(),
                        this.dtScales.Rows[itv1]["day42"].ToString(),
                        this.dtScales.Rows[itv1]["day43"].ToString(),
                        this.dtScales.Rows[itv1]["day44"].ToString(),
                        this.dtScales.Rows[itv1]["day45"].ToString(),
                        this.dtScales.Rows[itv1]["day46"].ToString(),
                        this.dtScales.Rows[itv1]["day47"].ToString(),
                        this.dtScales.Rows[itv1]["day48"].ToString(),
                        this.dtScales.Rows[itv1]["day49"].ToString(),
                        this.dtScales.Rows[itv1]["day50"].ToString(),
                        this.dtScales.Rows[itv1]["day51"].ToString(),
                        this.dtScales.Rows[itv1]["day52"].ToString(),
                        this.dtScales.Rows[itv1]["day53"].ToString(),
                        this.dtScales.Rows[itv1]["day54"].ToString(),
                        this.dtScales.Rows[itv1]["day55"].ToString(),
                        this.dtScales.Rows[itv1]["day56"].ToString(),
                        this.dtScales.Rows[itv1]["day57"].ToString(),
                        this.dtScales.Rows[itv1]["day58"].ToString(),
                        this.dtScales.Rows[itv1]["day59"].ToString(),
                        this.dtScales.Rows[itv1]["day60"].ToString(),
                        this.dtScales.Rows[itv1]["day61"].ToString(),
                        this.dtScales.Rows[itv1]["day62"].ToString(),
                        this.dtScales.Rows[itv1]["nTurnos"].ToString(),
                        this.dtScales.Rows[itv1]["nHoras"].ToString(),
                        this.dtScales.Rows[itv1]["sundayDayOff"].ToString()
                        );

                }

                // The file is named with the localized scales title and sent to the client.
                this.DownloadExcelFile(Resx.Scales, dtAux);

            }
        }
        catch (Exception ex)
        {
            Log.Error(string.Empty, ex);
        }
    }
}
