/*
 * Drives a yearly vacation calendar for one employee: it builds a grid with one row per month and
 * one column per day, paints each day from the employee's vacations, approvals and absences, and
 * saves the edited calendar back as vacation records. Between requests the calendar lives in
 * twelve hidden month strings of comma-separated one-character day codes. LoadGrid creates them,
 * PaintVacations and PaintAbsenses overwrite codes, LoadVacAndAbsToGrid turns them into labelled
 * cells, and the save handler reads them back (after client script may have changed them) to add,
 * update, approve or delete records. Session properties hold the selected employee and year, the
 * bound table and yyyy-MM-dd keyed lookups that the cell renderer reads, and LoadGridData reloads
 * everything after selection changes and saves.
 */
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using logic = time.track.logic;
using Encoding = System.Text.Encoding;
using Exception = System.Exception;

public partial class WorkFlow_Vacations : BasePageExtended
{
    /// <summary>
    /// Selected employee id as a string, kept in session so it survives postbacks. LoadGridData
    /// returns silently while it is null, shows an alert when it is empty, and clears the grid when
    /// it matches a department id. Session.Add overwrites the previous value.
    /// </summary>
    public string idEmpVacSel { get { return (string)Session["idEmpVacSel"]; } set { Session.Add("idEmpVacSel", value); } }
    /// <summary>
    /// Year last loaded by LoadGridData, taken from the year combo's value; it reads 0 when never
    /// set. LoadVacAndAbsToGrid builds its dates from this value rather than from the combo, and
    /// Page_Load uses it to reselect the year when it returns to a remembered employee.
    /// </summary>
    public int yearVacSel { get { return Session["yearVacSel"] == null ? 0 : (int)Session["yearVacSel"]; } set { Session.Add("yearVacSel", value); } }
    /// <summary>
    /// Month-by-day table last bound to the grid: column name holds the month label and day1 to
    /// day31 hold the cell values, so months shorter than 31 days leave their last columns without
    /// a value. Page_Load rebinds it on every postback or callback and the Excel export reads it.
    /// </summary>
    public DataTable dtMes { get { return (DataTable)Session["Vacations_dtMes"]; } set { Session.Add("Vacations_dtMes", value); } }
    /// <summary>
    /// Absence rows keyed by their yyyy-MM-dd start date, filled by PaintAbsenses, where the first
    /// row for a day wins. The cell renderer looks a day up here to show the absence code and its
    /// colours.
    /// </summary>
    public Dictionary<string, DataRow> absencesList { get { return (Dictionary<string, DataRow>)Session["Vacations_absencesList"]; } set { Session.Add("Vacations_absencesList", value); } }
    /// <summary>
    /// Dates (yyyy-MM-dd) on which other employees of the same department also have vacations,
    /// mapped to an HTML block listing their names; LoadVacations fills it and the cell renderer
    /// uses it for the red border and the hover popup.
    /// </summary>
    public Dictionary<string, string> conflictList { get { return (Dictionary<string, string>)Session["Vacations_conflictList"]; } set { Session.Add("Vacations_conflictList", value); } }
    /// <summary>
    /// Dates of pending vacations that already have approvals from a lower level, mapped to an HTML
    /// block with those approvers' short names for the hover popup.
    /// </summary>
    public Dictionary<string, string> dicNameApprovals { get { return (Dictionary<string, string>)Session["Vacations_dicNameApprovals"]; } set { Session.Add("Vacations_dicNameApprovals", value); } }
    /// <summary>
    /// All vacations of the employee's department in the selected year, loaded by LoadVacations.
    /// The save handler counts other employees' rows covering a day against
    /// LimitDepartmentVacations, so a save depends on an earlier load having filled this table.
    /// </summary>
    public DataTable dtDepartmentVacations { get { return (DataTable)Session["Vacations_dtDepartmentVacations"]; } set { Session.Add("Vacations_dtDepartmentVacations", value); } }
    /// <summary>
    /// Absences shown in the calendar for the selected year; LoadAbsenses refills it on each call
    /// and it is not kept across requests.
    /// </summary>
    private DataTable dtAbsencesVacations;

    protected ASPxButton button1;
    protected ASPxButton button2;
    protected ASPxButton button3;
    protected ASPxButton button4;
    protected string[] btnNumber;
    /// <summary>
    /// Passed as the third argument of the client call setBKColorByName that the cell renderer
    /// attaches to each data cell.
    /// </summary>
    protected int accao;

    /// <summary>
    /// Legend texts with Portuguese defaults; loadLanguageResources replaces them with localized
    /// resources on every request, before any event handler runs.
    /// </summary>
    protected string vacationsolicitation = "Férias Solicitadas";
    protected string vacationsolicitationhalf = "1/2 Férias Solicitadas";
    protected string vacationaprove = "Férias Aprovadas";
    protected string vacationaprovehalf = "1/2 Férias Aprovadas";
    protected string vacationalreadyaprove = "Férias em aprovação";
    protected string vacationalreadyaprovehalf = "1/2 Férias em aprovação";
    protected string Hollidays = "Feriado";
    protected string weekend = "Fim de Semana";
    protected List<ASPxButton> buttons = new List<ASPxButton>();

    /// <summary>
    /// Employee whose calendar was last loaded through Consult, the query string or the remembered
    /// selection. The save handler refuses to run while it is empty or when it differs from the
    /// employee currently focused, so month strings loaded for one employee are not saved against
    /// another.
    /// </summary>
    public string IdEmployeesFromConsult
    {
        get { return (string)Session["IdEmployeesFromConsult"]; }
        set { Session.Add("IdEmployeesFromConsult", value); }
    }
    /// <summary>
    /// Runs on every request: access check, localized captions, and then either first-load setup
    /// or, on postbacks and callbacks, a rebind of the session table. Event handlers such as Save
    /// or Consult run after this method, so they see the captions and bound grid set here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //Verificações iniciais: validação de acesso à página.
        if (!ValidateUserAccess())
        {
            return;
        }
        //Processamento caso seja o carregamento inicial da página.
        loadLanguageResources();
        // On the first GET the session lookups are replaced with empty dictionaries, so cell
        // rendering does not pick up entries from an earlier visit. Data-only users are pinned to
        // their own id before LoadInitialData, which loads their grid directly.
        if (!IsCallback && !IsPostBack)
        {
            //Carrega os dados iniciais.
            IdEmployeesFromConsult = string.Empty;
            AddViewPageAudit("VacationsPerEmployee");
            conflictList = new Dictionary<string, string>();
            dicNameApprovals = new Dictionary<string, string>();
            absencesList = new Dictionary<string, DataRow>();

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                idEmpVacSel = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
            }
            LoadInitialData();
            try
            {
                // Only users who are not data-only may open another employee from the query
                // string, which is the form of the links the save handler puts in its
                // notifications. The year is selected first because LoadGridData reads it from the
                // combo, and the id must exist in EmployeeDetails.EmployeeList.
                if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && Request.QueryString["idEmployee"] != null && Request.QueryString["year"] != null)
                {
                    //Selecciona o ano vindo da querystring.
                    ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items.IndexOfValue(Request.QueryString["year"]);

                    //Encontra o funcionario selecionado.                                      
                    var empSel = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees.ToString() == Request.QueryString["idEmployee"]);
                    // An id that is not found leaves the page without a loaded calendar and
                    // IdEmployeesFromConsult empty, so saving is refused until Consult is used.
                    if (empSel != null)
                    {
                        idEmpVacSel = Request.QueryString["idEmployee"];
                        IdEmployeesFromConsult = idEmpVacSel;
                        //Coloca o nome do ficioario selecionado na caixa de texto e carrega a grid.
                        SelectionTree.SetFocusedNode(empSel.IdEmployees, empSel.Name);
                        LoadGridData();
                    }
                }
                else if (idEmpVacSel != null && idEmpVacSel != "0")
                {
                    {
                        //Encontra o funcionario selecionado.                                      
                        var empSel = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees.ToString() == idEmpVacSel);
                        if (empSel != null)
                        {
                            IdEmployeesFromConsult = idEmpVacSel;
                            //Coloca o nome do ficioario selecionado na caixa de texto e carrega a grid.
                            SelectionTree.SetFocusedNode(empSel.IdEmployees, empSel.Name);
                            // Restores the remembered year; IndexOfValue returns -1 when the value
                            // is not in the list, which leaves no item selected. Any exception
                            // from this block is swallowed by the empty catch below.
                            ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items.IndexOfValue(yearVacSel.ToString());
                            LoadGridData();
                        }
                    }
                }
                else if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    idEmpVacSel = Request.QueryString["idEmployee"].ToString();
                    IdEmployeesFromConsult = idEmpVacSel;
                }
            }
            catch
            {

            }
        }
        //Processamento caso seja após algum postback ou callback da página.
        if ((IsPostBack || IsCallback))
        {
            // Rebinding from the session table gives the grid its rows for callbacks and for
            // handlers that run later in this request; handlers that reload data bind a new table
            // afterwards.
            if (dtMes != null)
            {
                this.ASPxGridViewScalesEdit.DataSource = dtMes;
                ASPxGridViewScalesEdit.DataBind();
            }
        }

    }
    /// <summary>
    /// Sets every caption from the localization resources and rebuilds the legend strings. A
    /// resource failure is logged without stopping the page, and captions after the failing line
    /// keep their previous text.
    /// </summary>
    private void loadLanguageResources()
    {
        try
        {
            UpdateBreadcrumbText(logic.Resources.Localization.Resx.AbsencesVacations, logic.Resources.Localization.Resx.Vacations);
            SetActiveMenuItems("ParentAbsencesVacations", "Vacations");

            PageHeaderLabel.Text = logic.Resources.Localization.Resx.Vacations;
            ASPxLabel19.Text = logic.Resources.Localization.Resx.Employee + ":";
            ASPxLabel23.Text = logic.Resources.Localization.Resx.Justification + ":";
            ASPxLabelYear.Text = logic.Resources.Localization.Resx.Year + ":";
            ASPxLabelTotalHave.Text = logic.Resources.Localization.Resx.InTotalThereIs + " ";
            ASPxLabelDaysOnWhat.Text = " " + logic.Resources.Localization.Resx.DaysWhere + " ";
            ASPxLabelAreFromYearBefore.Text = " " + logic.Resources.Localization.Resx.AreFromPreviousYear;
            ASPxLabelVacationsMarked.Text = " " + logic.Resources.Localization.Resx.VacationsMarked;
            ASPxLabelVacationsApproved.Text = " " + logic.Resources.Localization.Resx.ApprovedVacation;
            ASPxLabelBalance.Text = logic.Resources.Localization.Resx.Balance + "= ";
            ASPxLabelDescriptionAvailable.Text = " " + logic.Resources.Localization.Resx.TotalApprovedVacationsAbsencesDueToCurrentYear;
            ASPxLabel9.Text = logic.Resources.Localization.Resx.VacationsMarked;
            ASPxLabel10.Text = logic.Resources.Localization.Resx.ApprovedVacation;

            ButtonSave.Text = logic.Resources.Localization.Resx.Save;
            ButtonBack.Text = logic.Resources.Localization.Resx.Back;
            ImageButton1.AlternateText = logic.Resources.Localization.Resx.ExportPdf;

            ConfigureGridResources(ASPxGridViewScalesEdit);

            // The half-day variants are made by prefixing 1/2 to the full-day text, except the
            // approved half day, which has its own resource.
            vacationsolicitation = logic.Resources.Localization.Resx.VacationsMarked + "";
            vacationsolicitationhalf = "1/2 " + logic.Resources.Localization.Resx.VacationsMarked + "";
            vacationaprove = logic.Resources.Localization.Resx.ApprovedVacation + "";
            vacationaprovehalf = logic.Resources.Localization.Resx.VacationAproveHalfDay;
            vacationalreadyaprove = logic.Resources.Localization.Resx.VacationsInApproval + "";
            vacationalreadyaprovehalf = "1/2 " + logic.Resources.Localization.Resx.VacationsInApproval + "";
            Hollidays = logic.Resources.Localization.Resx.Holiday;
            weekend = logic.Resources.Localization.Resx.Weekend;

            ASPxLabel3.Text = logic.Resources.Localization.Resx.Notes;
            ASPxButtonMarkVacations.Text = logic.Resources.Localization.Resx.MarkHolidays;
            ASPxButtonMarkHalfVacations.Text = logic.Resources.Localization.Resx.MarkHalfDayHolidays;
            ASPxButtonUnMarkVacations.Text = logic.Resources.Localization.Resx.Deselect;
            ASPxButtonApproveVacations.Text = logic.Resources.Localization.Resx.ApproveVacation;

            ASPxLabelAbsencesDueToVacationsOfYear.Text = logic.Resources.Localization.Resx.AbsencesDueToVacationsOfYear + "= ";
            ASPxLabelVacationOnAccountOfTheFollowingYear.Text = logic.Resources.Localization.Resx.VacationOnAccountOfTheFollowingYear + "= ";

        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error load resources on vacations", ex);

        }
    }
    //Métodos de carregamento dos dados.
    private void LoadInitialData()
    {
        // First-request setup: colours, year list, default justification and the action list. Any
        // failure is logged and swallowed, so the page still renders with whatever was set before
        // the error.
        try
        {
            ASPxCheckBoxShowPopups.Checked = TimeTrackLogic.Logic.Parameters.ParametersDto.DefaultShowPopupsVacations;
            // The configured weekend and holiday colours are appended as hex strings to the colour
            // text boxes, and the legend divs reuse the background ones. ColorTranslator.FromHtml
            // accepts named colours as well as #RRGGBB values.
            ASPxTextBoxWeekendBackColor.Text = ASPxTextBoxWeekendBackColor.Text + Utils.HexConverter(ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsBackColor));
            ASPxTextBoxWeekendTextColor.Text = ASPxTextBoxWeekendTextColor.Text + Utils.HexConverter(ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsTextColor));
            ASPxTextBoxHolidayBackColor.Text = ASPxTextBoxHolidayBackColor.Text + Utils.HexConverter(ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysBackColor));
            ASPxTextBoxHolidayTextColor.Text = ASPxTextBoxHolidayTextColor.Text + Utils.HexConverter(ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysTextColor));

            divHolidays.Style.Add("background-color", ASPxTextBoxHolidayBackColor.Text);
            divWeekends.Style.Add("background-color", ASPxTextBoxWeekendBackColor.Text);

            ASPxComboBoxYear.Items.Clear();
            ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);
            // Preselects the item at index 10 of the configured year list; LoadGridData later
            // takes the year from this selection.
            ASPxComboBoxYear.SelectedIndex = 10;


            LoadJustsAbs();
            // All action buttons and the half-day legend start hidden and are shown only for the
            // functions the user has. The combo item values 3, 9, 1 and 2 are the same characters
            // used as day codes in the month strings for marked, half-day marked, plain and
            // approved days.
            ASPxButtonMarkVacations.Visible = false;
            ASPxButtonMarkHalfVacations.Visible = false;
            ASPxButtonUnMarkVacations.Visible = false;
            ASPxButtonApproveVacations.Visible = false;
            divFM2.Visible = false;
            divFM2Text.Visible = false;
            divFA2.Visible = false;
            divFA2Text.Visible = false;
            divFP2.Visible = false;
            divFP2Text.Visible = false;

            // The two branches differ only in the approve action: data-only users get it when
            // FunctionExists is true for its id and they also have AutomaticApproval, other users
            // need only the function. Half-day marking needs the mark function plus
            // PortalHalfDayVacations, and deselect needs its function plus PortalUnmarkVacations.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {

                ASPxComboBoxAction.Items.Clear();
                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b170"))
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.MarkHolidays, 3);
                    ASPxButtonMarkVacations.Visible = true;
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalHalfDayVacations)
                    {
                        ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.MarkHalfDayHolidays, 9);
                        ASPxButtonMarkHalfVacations.Visible = true;
                        divFM2.Visible = true;
                        divFM2Text.Visible = true;
                        divFA2.Visible = true;
                        divFA2Text.Visible = true;
                        divFP2.Visible = true;
                        divFP2Text.Visible = true;
                    }
                }
                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b171") && TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUnmarkVacations)
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.Deselect, 1);
                    ASPxButtonUnMarkVacations.Visible = true;
                }

                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b175") && TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval)
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.ApproveVacation, 2);
                    ASPxButtonApproveVacations.Visible = true;
                }

                ASPxComboBoxAction.SelectedIndex = -1;
            }
            else
            {
                ASPxComboBoxAction.Items.Clear();
                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b170"))
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.MarkHolidays, 3);
                    ASPxButtonMarkVacations.Visible = true;
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalHalfDayVacations)
                    {
                        ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.MarkHalfDayHolidays, 9);
                        ASPxButtonMarkHalfVacations.Visible = true;
                        divFM2.Visible = true;
                        divFM2Text.Visible = true;
                        divFA2.Visible = true;
                        divFA2Text.Visible = true;
                        divFP2.Visible = true;
                        divFP2Text.Visible = true;
                    }
                }
                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b171") && TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUnmarkVacations)
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.Deselect, 1);
                    ASPxButtonUnMarkVacations.Visible = true;
                }

                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b175"))
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.ApproveVacation, 2);
                    ASPxButtonApproveVacations.Visible = true;
                }

                ASPxComboBoxAction.SelectedIndex = -1;
            }

            // Data-only users cannot pick an employee, so the selection tree and its label are
            // hidden and their own calendar, whose id Page_Load set before calling this method, is
            // loaded right away.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel19.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                LoadGridData();
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error load initial data on vacations! ", ex);

        }
    }
    /// <summary>
    /// Only preselects the first justification item; no items are added here.
    /// </summary>
    private void LoadJustsAbs()
    {
        ASPxComboBoxJustAbs.SelectedIndex = 0;
    }
    /// <summary>
    /// Last step of LoadGridData: turns the twelve month strings into grid rows. Each row starts
    /// with the month name, then one cell per day holding the weekday label, a suffix chosen by the
    /// day's code character, and the markers #Cdate#, ?Ndate? and !Zdate! when the date is in
    /// conflictList, dicNameApprovals or absencesList. The cell renderer later reads these markers
    /// and strips them from the displayed text.
    /// </summary>
    private void LoadVacAndAbsToGrid()
    {
        List<String> l = new List<string>{ ASPxTextBoxMonth1Vacations.Text,
                                    ASPxTextBoxMonth2Vacations.Text,
                                    ASPxTextBoxMonth3Vacations.Text,
                                    ASPxTextBoxMonth4Vacations.Text,
                                    ASPxTextBoxMonth5Vacations.Text,
                                    ASPxTextBoxMonth6Vacations.Text,
                                    ASPxTextBoxMonth7Vacations.Text,
                                    ASPxTextBoxMonth8Vacations.Text,
                                    ASPxTextBoxMonth9Vacations.Text,
                                    ASPxTextBoxMonth10Vacations.Text,
                                    ASPxTextBoxMonth11Vacations.Text,
                                    ASPxTextBoxMonth12Vacations.Text};
        DataTable dt = new DataTable();
        dt.Columns.Add("name", typeof(string));
        dt.Columns.Add("day1", typeof(string));
        dt.Columns.Add("day2", typeof(string));
        dt.Columns.Add("day3", typeof(string));
        dt.Columns.Add("day4", typeof(string));
        dt.Columns.Add("day5", typeof(string));
        dt.Columns.Add("day6", typeof(string));
        dt.Columns.Add("day7", typeof(string));
        dt.Columns.Add("day8", typeof(string));
        dt.Columns.Add("day9", typeof(string));
        dt.Columns.Add("day10", typeof(string));
        dt.Columns.Add("day11", typeof(string));
        dt.Columns.Add("day12", typeof(string));
        dt.Columns.Add("day13", typeof(string));
        dt.Columns.Add("day14", typeof(string));
        dt.Columns.Add("day15", typeof(string));
        dt.Columns.Add("day16", typeof(string));
        dt.Columns.Add("day17", typeof(string));
        dt.Columns.Add("day18", typeof(string));
        dt.Columns.Add("day19", typeof(string));
        dt.Columns.Add("day20", typeof(string));
        dt.Columns.Add("day21", typeof(string));
        dt.Columns.Add("day22", typeof(string));
        dt.Columns.Add("day23", typeof(string));
        dt.Columns.Add("day24", typeof(string));
        dt.Columns.Add("day25", typeof(string));
        dt.Columns.Add("day26", typeof(string));
        dt.Columns.Add("day27", typeof(string));
        dt.Columns.Add("day28", typeof(string));
        dt.Columns.Add("day29", typeof(string));
        dt.Columns.Add("day30", typeof(string));
        dt.Columns.Add("day31", typeof(string));


        for (int i = 0; i < l.Count; i++)
        {
            DateTime d = new DateTime(yearVacSel, i + 1, 1);
            List<string> dtl = new List<string>();
            dtl.Add(ObtemMes(d.Month));

            int dayInMonth = DateTime.DaysInMonth(d.Year, d.Month);
            // Each day takes one code character followed by a comma, so day k+1 sits at index 2k
            // and j advances by two. Example: in 4,1,3, day 1 reads 4 at index 0, day 2 reads 1 at
            // index 2 and day 3 reads 3 at index 4.
            int j = 0;
            for (int k = 0; k < dayInMonth; k++)
            {
                char ch = l[i][j];
                j += 2;

                DateTime dt1 = new DateTime(yearVacSel, i + 1, k + 1);
                string conflict = "";
                // All lookups use the yyyy-MM-dd form, matching the keys written by LoadVacations
                // and PaintAbsenses; the same text goes into the marker, and the renderer reads it
                // back as the lookup key.
                if (conflictList.ContainsKey(dt1.ToString("yyyy-MM-dd")))
                {
                    conflict = " #C" + dt1.ToString("yyyy-MM-dd") + "#";
                }

                string names = "";
                if (dicNameApprovals.ContainsKey(dt1.ToString("yyyy-MM-dd")))
                {
                    names = " ?N" + dt1.ToString("yyyy-MM-dd") + "?";
                }

                string absenceAdded = "";
                if (absencesList.ContainsKey(dt1.ToString("yyyy-MM-dd")))
                {
                    absenceAdded = " !Z" + dt1.ToString("yyyy-MM-dd") + "!";
                }

                // Those characters, and any character not listed, add no value for the day.
                switch (ch)   //":;<=>?@" Estão para dar "crash" na grid quando criar colunas e linhas no datatable
                {
                    case ':':
                        break;
                    case ';':
                        break;
                    case '<':
                        break;
                    case '=':
                        break;
                    case '>':
                        break;
                    case '?':
                        break;
                    case '@':
                        break;
                    case '1': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + conflict + names + absenceAdded); //Mostrar label Dia da Semana  
                        break;
                    case '2': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FA" + conflict + names + absenceAdded); //Mostrar label Feria Aprovadas 
                        break;
                    case '3': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FM" + conflict + names + absenceAdded); //Mostrar label Feria Marcaçãoes
                        break;
                    // LoadGrid writes code 4 for Saturdays and Sundays, and on those days the cell
                    // shows only the weekday label; only when code 4 sits on a weekday does the
                    // cell get the F suffix, which the renderer colours like a holiday.
                    case '4':
                        if (!(dt1.DayOfWeek.ToString().Equals("Saturday") || dt1.DayOfWeek.ToString().Equals("Sunday")))
                            dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " F" + conflict + names + absenceAdded); //Mostrar label Fim de Semana  
                        else
                            dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + conflict + names + absenceAdded); //Mostrar label Fim de Semana  
                        break;
                    case '5': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " J " + conflict + names + absenceAdded); //Mostrar label Justificação
                        break;
                    case '6': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " I" + conflict + names + absenceAdded);  //Mostrar label Início  
                        break;
                    case '7': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FO" + conflict + names + absenceAdded); //Mostrar label Feriado Oficial
                        break;
                    case '8': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " F" + conflict + names + absenceAdded); //Mostrar label Fim de Semana  
                        break;
                    case '9': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FM2" + conflict + names + absenceAdded);
                        break;
                    case 'A': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FA2" + conflict + names + absenceAdded);
                        break;
                    case 'B': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FP" + conflict + names + absenceAdded);
                        break;
                    case 'C': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FP2" + conflict + names + absenceAdded);
                        break;
                    case 'D': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FPA" + conflict + names + absenceAdded);
                        break;
                    case 'E': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FPA2" + conflict + names + absenceAdded);
                        break;
                    case 'F': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " FO" + conflict + names + absenceAdded);
                        break;
                    case 'W': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " DS" + conflict + names + absenceAdded);
                        break;
                    case 'Z': dtl.Add(ObtemDiaSemana(dt1.DayOfWeek.ToString()) + " ZZ" + conflict + names + absenceAdded);  //Mostrar label com o código da falta
                        break;
                    default: break;
                }
            }
            // A month shorter than 31 days supplies fewer values than columns, and the remaining
            // day columns stay empty.
            dt.Rows.Add(dtl.ToArray());
            dtl.Clear();
        }
        // The finished table replaces dtMes, so later postbacks rebind this exact content and the
        // Excel export reads it.
        dtMes = dt;
        ASPxGridViewScalesEdit.DataSource = dt;
        ASPxGridViewScalesEdit.DataBind();
    }
    /// <summary>
    /// Recreates absencesList and paints the start day of each absence of the selected year into
    /// the month strings through PaintAbsenses. It has to run after LoadVacations so that vacation
    /// codes are already in place and take precedence.
    /// </summary>
    private void LoadAbsenses()
    {
        absencesList = new Dictionary<string, DataRow>();
        int yearSel = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text);
        dtAbsencesVacations = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesShowInVacations(idEmpVacSel, yearSel, -1);

        for (int i = 0; i < dtAbsencesVacations.Rows.Count; i++)
        {
            DateTime dataInicio, dataFim;
            dataInicio = Convert.ToDateTime(dtAbsencesVacations.Rows[i]["startDate"].ToString());
            dataFim = Convert.ToDateTime(dtAbsencesVacations.Rows[i]["endDate"].ToString());
            PaintAbsenses(dataInicio, dataFim, dtAbsencesVacations.Rows[i]);
        }
    }
    /// <summary>
    /// Writes code Z on the day of init unless that day already holds a vacation code (2, 3, 9 or A
    /// to E); plain, weekend and holiday codes are overwritten. Splitting on commas leaves an empty
    /// last item from the trailing comma, and the rebuild skips empty items so the
    /// one-code-plus-comma layout is restored. Example: 1,1,1, with an absence on day 2 becomes
    /// 1,Z,1,.
    /// </summary>
    private void PaintAbsenses(DateTime init, DateTime end, DataRow dr)
    {

        List<String> l = new List<string>{ ASPxTextBoxMonth1Vacations.Text,
                                    ASPxTextBoxMonth2Vacations.Text,
                                    ASPxTextBoxMonth3Vacations.Text,
                                    ASPxTextBoxMonth4Vacations.Text,
                                    ASPxTextBoxMonth5Vacations.Text,
                                    ASPxTextBoxMonth6Vacations.Text,
                                    ASPxTextBoxMonth7Vacations.Text,
                                    ASPxTextBoxMonth8Vacations.Text,
                                    ASPxTextBoxMonth9Vacations.Text,
                                    ASPxTextBoxMonth10Vacations.Text,
                                    ASPxTextBoxMonth11Vacations.Text,
                                    ASPxTextBoxMonth12Vacations.Text};

        int dia = init.Day;
        int mes = init.Month;

        string[] tmp = l[mes - 1].Split(',');
        if (tmp[dia - 1] != "2" && tmp[dia - 1] != "3" && tmp[dia - 1] != "9" && tmp[dia - 1] != "A" &&
            tmp[dia - 1] != "B" && tmp[dia - 1] != "C" && tmp[dia - 1] != "D" && tmp[dia - 1] != "E")
        {
            tmp[dia - 1] = "Z";
            // Only the first absence row for a date is kept for the renderer; a later row for the
            // same date still writes Z, but its code and colours are not shown.
            if (!absencesList.ContainsKey(init.ToString("yyyy-MM-dd")))
            {
                absencesList.Add(init.ToString("yyyy-MM-dd"), dr);
            }
            string tmp2 = "";
            for (int j = 0; j < tmp.Length; j++)
            {
                if (tmp[j] != "")
                {
                    tmp2 = tmp2 + tmp[j] + ",";
                }
            }
            l[mes - 1] = tmp2;

        }
        // All twelve text boxes are written back, not only the changed month, because l was read
        // from all of them.
        ASPxTextBoxMonth1Vacations.Text = l[0];
        ASPxTextBoxMonth2Vacations.Text = l[1];
        ASPxTextBoxMonth3Vacations.Text = l[2];
        ASPxTextBoxMonth4Vacations.Text = l[3];
        ASPxTextBoxMonth5Vacations.Text = l[4];
        ASPxTextBoxMonth6Vacations.Text = l[5];
        ASPxTextBoxMonth7Vacations.Text = l[6];
        ASPxTextBoxMonth8Vacations.Text = l[7];
        ASPxTextBoxMonth9Vacations.Text = l[8];
        ASPxTextBoxMonth10Vacations.Text = l[9];
        ASPxTextBoxMonth11Vacations.Text = l[10];
        ASPxTextBoxMonth12Vacations.Text = l[11];

    }
    /// <summary>
    /// Loads the employee's vacations for the selected year, keeps the yearly summary current,
    /// decides each pending request's approval state, paints every request through PaintVacations
    /// and fills the counters plus the conflict and approver lookups. Counters start at 0 so an
    /// employee with no vacations shows zeros.
    /// </summary>
    private void LoadVacations()
    {
        conflictList = new Dictionary<string, string>();
        dicNameApprovals = new Dictionary<string, string>();

        int yearSel = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text);

        ASPxLabelTotalVacations.Text = "0";
        ASPxLabelOlder.Text = "0";
        ASPxLabelTotalVacationsMarked.Text = "0";
        ASPxLabelTotalVacationsApproved.Text = "0";
        ASPxLabelVacationsAvailable.Text = "0";
        ASPxLabelNumberDaysNextYear.Text = "0";
        ASPxLabelNumberDaysYearBefore.Text = "0";
        ASPxLabelNumberAbsences.Text = "0";

        ASPxTextBoxM14.Text = "0";

        DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeAllVacationsYear(idEmpVacSel, yearSel);
        // Fixed fallback department id; it is replaced by the department of the first vacation row
        // or, when there are no rows, by the employee's department from EmployeeList.
        string idDepartment = "623e6c22-5f51-469d-851e-818b95d5bf33";

        if (dt != null && dt.Rows.Count > 0)
        {
            idDepartment = dt.Rows[0]["idDepartment"].ToString();
        }
        else
        {
            var employ = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees.ToString() == idEmpVacSel);
            if (employ != null)
                idDepartment = employ.Department.IdDepartment.ToString();
        }   

        dtDepartmentVacations = TimeTrackLogic.Logic.DbMethods.GetAllVacationsYearByDepartment(yearSel, idDepartment);

        DataTable dtVacations = null;
        // Conflict detection works on a copy of the department table and only when the employee
        // has vacations, the department has some and the user is not data-only; otherwise
        // conflictList stays empty and no red borders appear.
        if (dt != null && dt.Rows.Count > 0 && dtDepartmentVacations!=null && dtDepartmentVacations.Rows.Count>0 && !TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            dtVacations = dtDepartmentVacations.Copy();
        }

        // When no summary row exists for the year it is calculated and read again, so the code
        // below assumes row 0 exists. Otherwise, unless the row is manually classified, its older
        // balance is recalculated from the previous year.
        DataTable dtTemp = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmpVacSel, yearSel);
        if (dtTemp.Rows.Count == 0)
        {
            TimeTrackLogic.Logic.Core.CalcVacationsResume(idEmpVacSel, yearSel);
            dtTemp = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmpVacSel, yearSel);
        }
        else if (!Convert.ToBoolean(dtTemp.Rows[0]["manualyClassified"]))
        {
            time.track.utils.Shared.Log.Debug("Revalidate older values of year before");
            DataTable dtCalcOldVacations = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmpVacSel, yearSel-1);
            //Pega old year before validado e aprovado e calcula esse ano

            if (dtCalcOldVacations != null && dtCalcOldVacations.Rows.Count > 0)
            { 
                var vacationsTotalVacationsBefore = SharedUtils.GetDouble(dtCalcOldVacations.Rows[0]["total"], 0);
                var vacationsUsedVacationsBefore = SharedUtils.GetDouble(dtCalcOldVacations.Rows[0]["used"], 0);
                var vacationsOlderBefore = SharedUtils.GetDouble(dtCalcOldVacations.Rows[0]["older"], 0);
                if (!Convert.ToBoolean(dtCalcOldVacations.Rows[0]["olderApproved"]))
                {
                    vacationsOlderBefore = 0;
                }
                // Carry-over equals previous total plus previous older (only when olderApproved)
                // minus previous used. Example: total 22, older 3 approved and used 20 give 5;
                // with older not approved the result is 2. Total, used, code and notes are written
                // back unchanged and the row is read again.
                var vacationsOlder = vacationsTotalVacationsBefore + vacationsOlderBefore - vacationsUsedVacationsBefore;

                time.track.utils.Shared.Log.Debug("vacationsOlder: " + vacationsOlder.ToString());

                TimeTrackLogic.Logic.DbMethods.UpdateVacationsResume(dtTemp.Rows[0]["idVacationsResume"].ToString(), idEmpVacSel, yearSel,
                    SharedUtils.GetDouble(dtTemp.Rows[0]["total"], 0),
                    SharedUtils.GetDouble(dtTemp.Rows[0]["used"], 0), vacationsOlder, dtTemp.Rows[0]["code"].ToString(), dtTemp.Rows[0]["notes"].ToString());

                dtTemp = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmpVacSel, yearSel);
            }
        }

        var vacationsTotal = SharedUtils.GetDouble(dtTemp.Rows[0]["total"].ToString(), 0);
        var vacationsOlderBool = SharedUtils.GetDouble(dtTemp.Rows[0]["older"].ToString(), 0);

        if (!Convert.ToBoolean(dtTemp.Rows[0]["olderApproved"]))
        {
            vacationsOlderBool = 0;
        }

        // Older days count only when approved. Example: total 22, older 5 approved and used 10
        // show 27 in total and 17 available; with older not approved the page shows 22 and 12.
        double vacationsTotalAndOlders = vacationsTotal + vacationsOlderBool;

        ASPxLabelTotalVacations.Text = vacationsTotalAndOlders.ToString();
        ASPxLabelOlder.Text = vacationsOlderBool.ToString();

        var vacationsUsed = SharedUtils.GetDouble(dtTemp.Rows[0]["used"].ToString(), 0);
        ASPxLabelVacationsAvailable.Text = (vacationsTotalAndOlders - vacationsUsed).ToString();

        ASPxMemoNotes.Text = dtTemp.Rows[0]["notes"].ToString();

        // The three columns are added with defaults false, false and empty string so the approval
        // pass and the painting loop can read them whether or not the query returned them.
        if (!dt.Columns.Contains("alreadyApproved"))
        {
            DataColumn dc = new DataColumn("alreadyApproved", typeof(bool))
            {
                DefaultValue = false
            };
            dt.Columns.Add(dc);
        } 

        if (!dt.Columns.Contains("alreadyApprovedByLower"))
        {
            DataColumn dc = new DataColumn("alreadyApprovedByLower", typeof(bool))
            {
                DefaultValue = false
            };
            dt.Columns.Add(dc);
        }

        if (!dt.Columns.Contains("nameApprovals"))
        {
            DataColumn dc = new DataColumn("nameApprovals", typeof(string))
            {
                DefaultValue = ""
            };
            dt.Columns.Add(dc);
        }

        if (dt != null && dt.Rows.Count > 0)
        {
            try
            {
                // Approval by levels: for each unapproved row, the current user's place in the
                // owner's hierarchy decides whether the request waits on that user.
                // alreadyApproved starts true and becomes false only when the viewer's level
                // equals levelOfApproval plus one, possibly after escalation, or for an admin
                // outside the hierarchy when nobody has approved yet. An exception stops the pass
                // and leaves the rows not yet handled with their defaults.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels && 
                    TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsVacations &&
                        !TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // The filter matches rows whose approved column reads False, so approved rows
                    // keep the default approval flags.
                    DataRow[] dr = dt.Select("approved = 'False' ");
                    if (dr != null && dr.Length > 0)
                    {
                        DataTable dtHierarchy = TimeTrackLogic.Logic.DbMethods.GetEmployeeDescendants(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

                        foreach (DataRow rdr in dr)
                        {
                            bool alreadyApproved = true;
                            DataTable dtdt = TimeTrackLogic.Logic.DbMethods.GetApprovalsById(rdr["idVacations"].ToString());
                            DateTime startDateDate = Convert.ToDateTime(rdr["startDate"]);
                            int levelOfApproval = 0;
                            // The first approval row supplies the level reached so far and the
                            // creation date used for escalation; without approval rows the level
                            // is 0 and the vacation's own start date is used.
                            if (dtdt != null && dtdt.Rows.Count > 0)
                            {
                                levelOfApproval = Convert.ToInt32(dtdt.Rows[0]["levelOfApproval"]);
                                startDateDate = Convert.ToDateTime(dtdt.Rows[0]["createdAt"]);
                                // Once anyone has approved, the row is flagged as approved by a
                                // lower level, and every id in every approval row
                                // (semicolon-separated) becomes a short name made of its first and
                                // last word, so First Middle Last becomes First Last, joined with
                                // a semicolon and space. Ids without an employee row are skipped.
                                if (dtdt.Rows[0]["idEmployeesWhoApproved"].ToString() != "")
                                {
                                    rdr["alreadyApprovedByLower"] = true;

                                    foreach (DataRow idUserWhoApproved in dtdt.Rows)
                                    {
                                        foreach (string idUser in idUserWhoApproved["idEmployeesWhoApproved"].ToString().Split(';'))
                                        {
                                            DataTable dtEmployee = TimeTrackLogic.Logic.DbMethods.getEmployee(idUser);
                                            if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                                            {
                                                string empName = dtEmployee.Rows[0]["name"].ToString();
                                                string[] names = empName.Split(' ');
                                                if (names.Length > 1)
                                                    rdr["nameApprovals"] += (rdr["nameApprovals"].ToString() == "" ? names[0] + " " + names[names.Length - 1] : "; " + names[0] + " " + names[names.Length - 1]);
                                                else
                                                    rdr["nameApprovals"] += (rdr["nameApprovals"].ToString() == "" ? empName : "; " + empName);
                                            }
                                        }
                                    }
                                }
                            }

                            
                            // find is the owner's level below the current user as returned by
                            // GetEmployeeDescendants, or 0 when the owner is not one of the user's
                            // descendants.
                            var find = 0;
                            if (dtHierarchy != null)
                            {
                                foreach (DataRow descendents in dtHierarchy.Rows)
                                {
                                    if (descendents["idEmployees"].ToString() == rdr["idEmployees"].ToString())
                                    {
                                        find = Convert.ToInt32(descendents["level"]);
                                        break;
                                    }
                                }
                            }

                            // With ApprovalLevelUp the pending level rises by one for each
                            // NumberDaysRaiseApprovalLevel period elapsed. Example: period 5, 12
                            // days elapsed, level 0 and find 3: i=12 raises the level to 1 with no
                            // match, i=7 raises it to 2, find equals 3, so the request waits on
                            // this user.
                            if (find > levelOfApproval)
                            {
                                if (find == levelOfApproval + 1)
                                    alreadyApproved = false;
                                else
                                {
                                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalLevelUp)
                                    {
                                        // The cast truncates, so 11.9 elapsed days count as 11.
                                        var days = (DateTime.Now - startDateDate).TotalDays;
                                        for (int i = (int)days; i > TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel;
                                            i = i - TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel)
                                        {
                                            levelOfApproval++;
                                            if (find == levelOfApproval + 1)
                                            {
                                                alreadyApproved = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // An admin with find 0 sees an unapproved request that has no approver
                            // names as waiting on them.
                            if (TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin && alreadyApproved && find == 0 && rdr["nameApprovals"].ToString() == "")
                                alreadyApproved = false;

                            if (alreadyApproved)
                            {
                                rdr["alreadyApproved"] = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("", ex);
            }


            // Only rows starting inside the selected year are painted and counted, each as the
            // single day of its start date. Total sums what PaintVacations returns, and nDaysApp
            // collects approved days through the ref parameter.
            double nDaysApp = 0;
            double Total = 0;
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                if (Convert.ToDateTime(dt.Rows[j]["startDate"].ToString()) >= new DateTime(yearSel, 1, 1)
                    && Convert.ToDateTime(dt.Rows[j]["startDate"].ToString()) < new DateTime(yearSel + 1, 1, 1))
                {
                    DateTime startD = Convert.ToDateTime(dt.Rows[j]["startDate"].ToString());
                    bool approved = Convert.ToBoolean(dt.Rows[j]["approved"].ToString());
                    double numberDay = SharedUtils.GetDouble(dt.Rows[j]["numberDays"].ToString(), 0);
                    bool alreadyApproved = Convert.ToBoolean(dt.Rows[j]["alreadyApproved"].ToString());
                    bool alreadyApprovedByLower = Convert.ToBoolean(dt.Rows[j]["alreadyApprovedByLower"].ToString());
                    string nameApprovals = dt.Rows[j]["nameApprovals"].ToString();

                    // A day conflicts when another employee's department vacation covers it. The
                    // popup content starts with the date and adds each colleague's HTML-encoded
                    // name on its own line, all wrapped in a div; the first entry for a date is
                    // kept.
                    if (dtVacations != null && dtVacations.Rows.Count > 0)
                    {
                        var vac = dtVacations.Select(string.Format("startDate <= '{0}' AND endDate >= '{1}' AND idEmployees <> '{2}' ",
                            Utils.DateTimeToString(startD), Utils.DateTimeToString(startD), idEmpVacSel));
                        
                        if (vac.Length>0)
                        {
                            var whoApproved = startD.ToString("yyyy-MM-dd");
                            foreach(var item in vac)
                            {
                                if (whoApproved != "")
                                    whoApproved += "</br>";
                                whoApproved += " - " + HttpUtility.HtmlEncode(item["name"]?.ToString());
                            }

                            if (!conflictList.ContainsKey(startD.ToString("yyyy-MM-dd")))
                                conflictList.Add(startD.ToString("yyyy-MM-dd"), "<div>" + whoApproved + "</div>");
                        }
                    }

                    // Pending requests that already have lower-level approvers get a popup with
                    // the date followed by one HTML-encoded name per line, dropping empty items
                    // from the split. Dictionary.Add throws if a second such row starts on the
                    // same date.
                    if (!approved && alreadyApprovedByLower && nameApprovals != "")
                    {
                        var whoApproved = startD.ToString("yyyy-MM-dd");
                        foreach (var item in nameApprovals.Split(';'))
                        {
                            if (item.Trim() != "")
                            {
                                if (whoApproved != "")
                                    whoApproved += "</br>";
                                whoApproved += " - " + HttpUtility.HtmlEncode(item.Trim());
                            }
                        }

                        dicNameApprovals.Add(startD.ToString("yyyy-MM-dd"), "<div>" + whoApproved + "</div>");
                    }

                    Total = Total + PaintVacations(idEmpVacSel, startD, approved, numberDay, alreadyApproved, alreadyApprovedByLower, ref nDaysApp);
                }

            }

            // The marked total and ASPxTextBoxM14 show every painted day, approved ones included,
            // while the approved label shows only nDaysApp.
            ASPxLabelTotalVacationsMarked.Text = Total.ToString();
            ASPxTextBoxM14.Text = Total.ToString();
            ASPxLabelTotalVacationsApproved.Text = nDaysApp.ToString();
        }

        double daysAbsences = 0;
        double daysAbsencesNextYear = 0;
        double daysAbsencesYearBefore = 0;
        // Three tallies are built month by month: rows from GetEmployeeAbsencesDiscountVacations
        // for the year, rows from GetEmployeeAbsencesDiscountVacationsNextYear for the year, and
        // rows from that same NextYear query for the previous year. An absence over 300 minutes
        // adds a whole day, otherwise half: 8 hours is 480 minutes and adds 1, 4 hours 30 is 270
        // and adds 0.5.
        for (int i = 1; i < 13; i++)
        {
            DataTable dtAbsences = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesDiscountVacations(idEmpVacSel, yearSel, i);
            if (dtAbsences != null)
            {
                foreach (DataRow dr in dtAbsences.Rows)
                {
                    TimeSpan ts = new TimeSpan(Convert.ToInt32(dr["hours"]), Convert.ToInt32(dr["minutes"]), 0);
                    if (ts.TotalMinutes > 300)
                    {
                        daysAbsences++;
                    }
                    else
                    {
                        daysAbsences = daysAbsences + 0.5;
                    }
                }
            }
            DataTable dtAbsences2 = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesDiscountVacationsNextYear(idEmpVacSel, yearSel, i);
            if (dtAbsences2 != null)
            {
                foreach (DataRow dr in dtAbsences2.Rows)
                {
                    TimeSpan ts = new TimeSpan(Convert.ToInt32(dr["hours"]), Convert.ToInt32(dr["minutes"]), 0);
                    if (ts.TotalMinutes > 300)
                    {
                        daysAbsencesNextYear++;
                    }
                    else
                    {
                        daysAbsencesNextYear = daysAbsencesNextYear + 0.5;
                    }
                }
            }

            DataTable dtAbsencesBefore = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesDiscountVacationsNextYear(idEmpVacSel, yearSel-1, i);
            if (dtAbsencesBefore != null)
            {
                foreach (DataRow dr in dtAbsencesBefore.Rows)
                {
                    TimeSpan ts = new TimeSpan(Convert.ToInt32(dr["hours"]), Convert.ToInt32(dr["minutes"]), 0);
                    if (ts.TotalMinutes > 300)
                    {
                        daysAbsencesYearBefore++;
                    }
                    else
                    {
                        daysAbsencesYearBefore = daysAbsencesYearBefore + 0.5;
                    }
                }
            }
        }
        ASPxTextBoxAbsenceAsVacations.Text = daysAbsences.ToString();
        ASPxLabelNumberAbsences.Text = daysAbsences.ToString();
        ASPxLabelNumberDaysNextYear.Text = daysAbsencesNextYear.ToString();
        ASPxLabelNumberDaysYearBefore.Text = daysAbsencesYearBefore.ToString();
    }
    /// <summary>
    /// Writes one vacation day into its month string and returns what it counts: 1 for a full day,
    /// 0.5 when numberDays is exactly 0.5, and 0 for an approved full day without a schedule, which
    /// also keeps the day's code. Approved days add the same amount to nDaysApp. State is checked
    /// in this order: approved (2 or A), alreadyApproved (B or C), alreadyApprovedByLower (D or E),
    /// otherwise marked (3 or 9), where the second code of each pair is the half day.
    /// </summary>
    private double PaintVacations(string idEmployee, DateTime dateVacations, bool approved, double numberDays,
        bool alreadyApproved, bool alreadyApprovedByLower, ref double nDaysApp)
    {
        List<String> l = new List<string>(); //ano
        double nDays = 0;

        l.Add(ASPxTextBoxMonth1Vacations.Text);
        l.Add(ASPxTextBoxMonth2Vacations.Text);
        l.Add(ASPxTextBoxMonth3Vacations.Text);
        l.Add(ASPxTextBoxMonth4Vacations.Text);
        l.Add(ASPxTextBoxMonth5Vacations.Text);
        l.Add(ASPxTextBoxMonth6Vacations.Text);
        l.Add(ASPxTextBoxMonth7Vacations.Text);
        l.Add(ASPxTextBoxMonth8Vacations.Text);
        l.Add(ASPxTextBoxMonth9Vacations.Text);
        l.Add(ASPxTextBoxMonth10Vacations.Text);
        l.Add(ASPxTextBoxMonth11Vacations.Text);
        l.Add(ASPxTextBoxMonth12Vacations.Text);

        nDays++;

        int dia = dateVacations.Day;
        int mes = dateVacations.Month;

        string[] tmp = l[mes - 1].Split(',');

        bool haveSchedule;
        // The schedule result matters only for approved full days; VacationsWithoutSchedule skips
        // the lookup and treats every day as scheduled.
        if (TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsWithoutSchedule)
        {
            haveSchedule = true;
        }
        else
        {
            DataTable schedule;
            bool graceLateValid;
            bool graceLeaveValid;
            haveSchedule = TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, dateVacations,
                out schedule, out graceLateValid, out graceLeaveValid);
        }
      
        if (approved)
        {
            if (numberDays == 0.5)
            {
                tmp[dia - 1] = "A";
                nDays = nDays - (double)0.5;
                nDaysApp = nDaysApp + (double)0.5;
            }
            else if (haveSchedule)
            {
                tmp[dia - 1] = "2";
                nDaysApp = nDaysApp + (double)1;
            }
            else
            {
                nDays--;
            }
        }
        else if (alreadyApproved)
        {
            if (numberDays == 0.5)
            {
                tmp[dia - 1] = "C";
                nDays = nDays - (double)0.5;
            }
            else
            {
                tmp[dia - 1] = "B";
            }
        }
        else if (alreadyApprovedByLower)
        {
            if (numberDays == 0.5)
            {
                tmp[dia - 1] = "E";
                nDays = nDays - (double)0.5;
            }
            else
            {
                tmp[dia - 1] = "D";
            }
        }
        else
        {
            if (numberDays == 0.5)
            {
                tmp[dia - 1] = "9";
                nDays = nDays - (double)0.5;
            }
            else
            {
                tmp[dia - 1] = "3";
            }
        }
        // Same rebuild as in PaintAbsenses: empty items, including the one after the trailing
        // comma, are dropped and each code gets its comma back.
        string tmp2 = "";
        for (int j = 0; j < tmp.Length; j++)
        {
            if (tmp[j] != "")
            {
                tmp2 = tmp2 + tmp[j] + ",";
            }
        }
        l[mes - 1] = tmp2;


        ASPxTextBoxMonth1Vacations.Text = l[0];
        ASPxTextBoxMonth2Vacations.Text = l[1];
        ASPxTextBoxMonth3Vacations.Text = l[2];
        ASPxTextBoxMonth4Vacations.Text = l[3];
        ASPxTextBoxMonth5Vacations.Text = l[4];
        ASPxTextBoxMonth6Vacations.Text = l[5];
        ASPxTextBoxMonth7Vacations.Text = l[6];
        ASPxTextBoxMonth8Vacations.Text = l[7];
        ASPxTextBoxMonth9Vacations.Text = l[8];
        ASPxTextBoxMonth10Vacations.Text = l[9];
        ASPxTextBoxMonth11Vacations.Text = l[10];
        ASPxTextBoxMonth12Vacations.Text = l[11];

        return nDays;
    }
    /// <summary>
    /// Maps the English names produced by DayOfWeek.ToString() to localized labels and returns any
    /// other text unchanged. LoadGrid, the cell renderer and the PDF export recognise weekends by
    /// comparing against the Saturday and Sunday labels, so those resources must differ from the
    /// weekday ones.
    /// </summary>
    private string ObtemDiaSemana(string p)
    {
        if (p.Equals("Monday"))
            return logic.Resources.Localization.Resx.Monday3;
        if (p.Equals("Tuesday"))
            return logic.Resources.Localization.Resx.Tuesday3;
        if (p.Equals("Wednesday"))
            return logic.Resources.Localization.Resx.Wednesday3;
        if (p.Equals("Thursday"))
            return logic.Resources.Localization.Resx.Thursday3;
        if (p.Equals("Friday"))
            return logic.Resources.Localization.Resx.Friday3;
        if (p.Equals("Saturday"))
            return logic.Resources.Localization.Resx.Saturday3;
        if (p.Equals("Sunday"))
            return logic.Resources.Localization.Resx.Sunday3;
        else
            return p;
    }
    /// <summary>
    /// Returns the localized month name for 1 to 12 and an empty string for any other number.
    /// </summary>
    private string ObtemMes(int p)
    {
        switch (p)
        {
            case 1:
                return logic.Resources.Localization.Resx.January;
            case 2:
                return logic.Resources.Localization.Resx.February;
            case 3:
                return logic.Resources.Localization.Resx.March;
            case 4:
                return logic.Resources.Localization.Resx.April;
            case 5:
                return logic.Resources.Localization.Resx.May;
            case 6:
                return logic.Resources.Localization.Resx.June;
            case 7:
                return logic.Resources.Localization.Resx.July;
            case 8:
                return logic.Resources.Localization.Resx.August;
            case 9:
                return logic.Resources.Localization.Resx.September;
            case 10:
                return logic.Resources.Localization.Resx.October;
            case 11:
                return logic.Resources.Localization.Resx.November;
            case 12:
                return logic.Resources.Localization.Resx.December;
            default:
                return "";
        }
    }
    //Botões e eventos da Página.
    protected void ASPxButtonSave_Click(object sender, EventArgs e)
    {
        // Saves the calendar: validates the selection, walks every day code in the twelve month
        // strings to add, update or approve vacation records, deletes records returned for the
        // cutoff time, recalculates the yearly summary, sends notifications and reloads the grid.
        // Any exception is only logged, so the user sees no message.
        try
        {

            if (string.IsNullOrEmpty(IdEmployeesFromConsult))
            {
                this.ShowAlertBox("Deverá clicar em consultar primeiro!", "Warning", "");
                return;
            }

            // Cutoff taken one second before any write; the deletion pass passes it to
            // GetEmployeeAllVacationsYearByUpdatedAt after all adds and updates below have run.
            DateTime date_now = DateTime.Now.AddSeconds(- 1);

            int yearSel = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text);
            //Faz as confirmações iniciais
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                idEmpVacSel = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
            }
            else
            {
                var node = SelectionTree.GetFocusedNode();
                if (node == null)
                {
                    ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                    return;
                }
                idEmpVacSel = node.Id.ToString();
            }

            if (string.IsNullOrEmpty(idEmpVacSel) || idEmpVacSel == "0")
            {
                ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                return;
            }

            // A focused node whose id equals a department id is a department, not an employee, so
            // the grid is cleared and nothing is saved. Guid.Parse throws for a non-GUID id, and
            // the outer catch logs it.
            if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == Guid.Parse(idEmpVacSel)))
            {
                idEmpVacSel = "";
                ASPxGridViewScalesEdit.DataSource = new DataTable();
                ASPxGridViewScalesEdit.DataBind();

                SelectionTree.DdNodes.Text = "";

                ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                return;
            }

            // Stops the strings of the consulted employee from being saved against another node
            // focused afterwards without pressing Consult.
            if (IdEmployeesFromConsult != idEmpVacSel)
            {
                ShowAlertBox("O funcionário selecionado não é o mesmo que está a consultar!", "Warning", "");
                return;
            }

            //Busca o resumo de férias do funcionário no ano.
            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeVacationsResumeYear(idEmpVacSel, yearSel);
            // As in LoadVacations, a missing summary row is calculated first so row 0 can be read.
            if (dt.Rows.Count <= 0)
            {
                TimeTrackLogic.Logic.Core.CalcVacationsResume(idEmpVacSel, yearSel);
                dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeVacationsResumeYear(idEmpVacSel, yearSel);
            }

            double Ferias1 = SharedUtils.GetDouble(dt.Rows[0]["total"], 0);

            //Pega numa string o mapa de marcações a guardar separado por mês
            List<String> l = new List<string>{       ASPxTextBoxMonth1Vacations.Text,
                                    ASPxTextBoxMonth2Vacations.Text,
                                    ASPxTextBoxMonth3Vacations.Text,
                                    ASPxTextBoxMonth4Vacations.Text,
                                    ASPxTextBoxMonth5Vacations.Text,
                                    ASPxTextBoxMonth6Vacations.Text,
                                    ASPxTextBoxMonth7Vacations.Text,
                                    ASPxTextBoxMonth8Vacations.Text,
                                    ASPxTextBoxMonth9Vacations.Text,
                                    ASPxTextBoxMonth10Vacations.Text,
                                    ASPxTextBoxMonth11Vacations.Text,
                                    ASPxTextBoxMonth12Vacations.Text};

            int Tot = 0;
            int Totaux = 0;
            bool mconsume = false;

            for (int i = 0; i < l.Count; i++)
            {
                for (int k = 0; k < Convert.ToInt32(l[i].Length); k++, k++)
                {
                    char ch = l[i][k];
                    String scharecter = ch.ToString();

                    if (scharecter == "2" || scharecter == "3" || scharecter == "7" || scharecter == "9" || scharecter == "A")
                    {
                        Totaux++;
                    }
                    else if (scharecter == "4" || scharecter == "8")
                    {
                        if (Totaux > 0)
                        {
                            Totaux++;
                        }
                        else
                        {
                            if (Tot < Totaux)
                            {
                                Tot = Totaux;
                                Totaux = 0;
                            }
                        }
                    }
                    else
                    {
                        if (Tot < Totaux)
                        {
                            Tot = Totaux;
                            Totaux = 0;
                        }
                    }
                }
            }
            dt.Rows[0]["idVacationsResume"].ToString();
            // Each day's date takes its year from the summary row, not from the combo.
            int yyrs = Convert.ToInt32(dt.Rows[0]["year"]);
            var vacationsTotal = SharedUtils.GetDouble(dt.Rows[0]["total"], 0);
            var vacationsOlder = SharedUtils.GetDouble(dt.Rows[0]["older"], 0);
            var vacationsOlderBool = Convert.ToBoolean(dt.Rows[0]["olderApproved"]);

            String pdfATrataPT = "";
            String idEmailPT = "";

            // Periods in which the employee may not take vacations; any day inside one is refused.
            DataTable dtEmpDenied = TimeTrackLogic.Logic.DbMethods.GetEmployeesNotAllowVacations(idEmpVacSel);

            string SeeConfig = "";

            // Flags set while walking the days and turned into alerts or notifications afterwards.
            // SeeConfig collects the dates of new records and of existing ones being approved,
            // idEmailPT the ids of every existing or new record handled, and pdfATrataPT only the
            // ids of newly inserted records.
            bool containssendSeeConfigApprovePT = false;
            bool conflictSendSeeConfigApprovePT = false;
            bool existingSendSeeConfigApprovePT = false;
            bool existingEmployeeDeniePT = false;
            bool existingPermissionsPT = false;
            bool approvedPendingPT = false;

            //Percorre os 12 meses pedidos e classifica na BD as marcações que o utilizador marcou de ferias. 
            for (int i = 0; i < l.Count; i++)
            {
                // dia counts the day while k walks the string; each path through the body ends
                // with one extra k++ on top of the loop's own, so k lands on the next code.
                // Example: with 3,1, the code 3 at k=0 is day 1 and the code 1 at k=2 is day 2.
                int dia = 1;
                for (int k = 0; k < Convert.ToInt32(l[i].Length); k++)
                {
                    bool adicionado = false;
                    // Default record type and one day of use; codes 9 and A switch to the half-day
                    // type and 0.5.
                    string tipo = "146ed7d9-3108-4b71-a3e1-7cef7698e43a";
                    double u = 1;
                    char ch = l[i][k];
                    String scharecter = ch.ToString();
                    if (scharecter == "3" || scharecter == "9")
                    {
                        adicionado = false;
                    }
                    if (scharecter == "A" || scharecter == "9") //Tipo Mudança de estado ou meio-dia de férias.
                    {
                        tipo = "7e09f287-2864-4e59-9fe6-39569fce063f";
                        u = 0.5;
                    }

                    // The month strings must hold exactly one code per day of their month, as
                    // LoadGrid builds them, or dia would run past the end of the month.
                    DateTime dtNow = new DateTime(yyrs, i + 1, dia); //dia atual no DataTime

                    // Codes 2 and A, 3 and 9, 7, and B to E are written; codes 1, 4, 8, Z and any
                    // others are not.
                    if (scharecter == "2" || scharecter == "3" || scharecter == "7" || scharecter == "9" || scharecter == "A" || scharecter == "B" || scharecter == "C" || scharecter == "D" || scharecter == "E")
                    {
                        // Locked days are skipped, and when employees edit their own calendar so
                        // are days locked to employees; the deletion pass applies the same two
                        // checks, so a locked day is neither written nor deleted.
                        if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmpVacSel, dtNow) ||
                        (idEmpVacSel == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmpVacSel, dtNow)))
                        {
                            k++;
                            dia++;
                            continue;
                        }

                        bool vacationNoteHaveSchedule;
                        bool conflictExists = false;
                        DataRow[] vacationsSameDay;

                        // With VacationsWithoutSchedule neither the schedule nor the holiday check
                        // runs, so conflictExists stays false.
                        if (TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsWithoutSchedule)
                        {
                            vacationNoteHaveSchedule = true;
                        }
                        else
                        {
                            DataTable schedule;
                            bool graceLateValid;
                            bool graceLeaveValid;
                            vacationNoteHaveSchedule = TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmpVacSel, dtNow,
                                out schedule, out graceLateValid, out graceLeaveValid);
                            conflictExists = TimeTrackLogic.Logic.Core.VerifyHolidays(dtNow, idEmpVacSel);
                        }
          
                        // Checks run in order: denied period, department limit, then schedule and
                        // holiday; only the first that applies sets its flag for the day. Example:
                        // with LimitDepartmentVacations 2, a day already covered by two other
                        // employees' rows is refused, and a limit of 0 turns this check off.
                        DataRow[] drs = dtEmpDenied.Select(string.Format("startDate <= '{0}' AND endDate >= '{0}' ",
                            Utils.DateTimeToString(dtNow)));

                        vacationsSameDay = dtDepartmentVacations.Select(string.Format("startDate <= '{0}' AND endDate >= '{0}' AND idEmployees <> '{1}' ",
                            Utils.DateTimeToString(dtNow), idEmpVacSel));
                        
                        if (drs.Length > 0)
                        {
                            existingEmployeeDeniePT = true;
                        }
                        else if (TimeTrackLogic.Logic.Parameters.ParametersDto.LimitDepartmentVacations > 0 && vacationsSameDay.Length >= TimeTrackLogic.Logic.Parameters.ParametersDto.LimitDepartmentVacations)
                        {
                            conflictSendSeeConfigApprovePT = true;
                        }
                        else if (vacationNoteHaveSchedule && !conflictExists)
                        {
                            bool tmpvacationsApproved = false;
                            string idTempvj = "-1";
                            // A record returned by GetEmployeeVacationFromDateWithNotApproved is
                            // updated; otherwise a new record is inserted for the day.
                            DataTable dtVacationsTemp = TimeTrackLogic.Logic.DbMethods.GetEmployeeVacationFromDateWithNotApproved(idEmpVacSel, dtNow);
                            //Vai verificar se já existem marcações que o funcionario marcou de ferias na base de dados e que estão não aprovadas e vai marcar como ferias.
                            //Quer dizer que ele marcou e tentou gravar de novo. Entretanto podem ao carregar em gravar ao menos que tenham sido guardados e já devem estar aprovadas.
                            if (dtVacationsTemp != null && dtVacationsTemp.Rows.Count > 0)
                            {
                                idTempvj = dtVacationsTemp.Rows[0]["idVacations"].ToString();
                                // For codes B to E only updateVacationsUpdatedAt is called; no
                                // approval call is made.
                                if (scharecter == "B" || scharecter == "C" || scharecter == "D" || scharecter == "E")
                                {
                                    TimeTrackLogic.Logic.DbMethods.updateVacationsUpdatedAt(idTempvj);
                                }
                                else
                                {
                                    // For the other codes an already approved record is kept
                                    // approved. A pending record coded 2 or A goes through
                                    // CheckApprovedOrNot, AddOrUpdateApprovals records the
                                    // approval, and a result of -2 raises the still-pending
                                    // warning.
                                    tmpvacationsApproved = Convert.ToBoolean(dtVacationsTemp.Rows[0]["approved"]);
                                    if (tmpvacationsApproved)
                                    {
                                        adicionado = true;
                                    }
                                    else
                                    {
                                        if (scharecter == "2" || scharecter == "A")  //Quer dizer que as férias estavam por aprovar e já foram aprovadas.
                                        {
                                            SeeConfig = SeeConfig + dtNow.ToString("yyyy-MM-dd") + ";";
                                            adicionado = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("vacations", idTempvj,
                                                TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(),
                                                idEmpVacSel, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, false, true);
                                            containssendSeeConfigApprovePT = adicionado;
                                            //Atualiza informação de aprovado caso necessário
                                            if (TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("vacations", idTempvj,
                                                    TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(),
                                                    idEmpVacSel, adicionado, true) == -2)
                                            {
                                                approvedPendingPT = true;
                                            }
                                        }
                                    }

                                    // A 2 or A approval that is not yet final only shows the info
                                    // alert and touches the record. Every other case rewrites the
                                    // record as a whole day, from 00:00 to 23:59 of dtNow, with
                                    // its amount, approved flag and type, after an audit entry.
                                    if (!adicionado && (scharecter == "2" || scharecter == "A")) //Quer dizer que as férias estavam por aprovar e já foram aprovadas.
                                    {
                                        ShowAlertBox(logic.Resources.Localization.Resx.RegistrationHasBeenApprovedSuccessfullyHoweverItStillNeedsOtherApprovalsToStayDefinitive, "Info", "");
                                        TimeTrackLogic.Logic.DbMethods.updateVacationsUpdatedAt(idTempvj);
                                        existingSendSeeConfigApprovePT = true;
                                    }
                                    else
                                    {
                                        // Audit texts are built in four languages from the same
                                        // resource key, with the name shown in the selection box
                                        // and the day.
                                        string descA1 = string.Format(Shared.Rm_GetString("VacationForTheOfficial0WithDate1", "PT"), SelectionTree.DdNodes.Text, dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                                        string descA2 = string.Format(Shared.Rm_GetString("VacationForTheOfficial0WithDate1", "EN"), SelectionTree.DdNodes.Text, dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                                        string descA3 = string.Format(Shared.Rm_GetString("VacationForTheOfficial0WithDate1", "FR"), SelectionTree.DdNodes.Text, dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                                        string descA4 = string.Format(Shared.Rm_GetString("VacationForTheOfficial0WithDate1", "ES"), SelectionTree.DdNodes.Text, dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", descA1, descA2, descA3, descA4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                                        TimeTrackLogic.Logic.DbMethods.updateVacations(idTempvj, dtNow, dtNow.AddDays(1).AddMinutes(-1), u
                                        , " ", adicionado, tipo);

                                        // With NeedApprovedBySuperior on, an approved record saved
                                        // by a user with AdminApprovalBool is also marked as
                                        // approved by admin.
                                        if (TimeTrackLogic.Logic.Parameters.ParametersDto.NeedApprovedBySuperior && adicionado && TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                                        {
                                            TimeTrackLogic.Logic.DbMethods.updateVacationsApprovedAdmin(idTempvj, "",true);
                                        }
                                    }
                                }

                                if (idEmailPT != "")
                                    idEmailPT += ";";
                                idEmailPT += idTempvj;
                            }
                            else
                            {
                                // For new records needApproved follows AdminApprovalBool only when
                                // NeedApprovedBySuperior is on, otherwise it is true. Codes 2 and
                                // A go through CheckApprovedOrNot with -1 because no record id
                                // exists yet, and manualyApprov is passed as true only for them.
                                // addEmployeeVacations returns the new id through idTempvj.
                                bool needApproved = true;
                                if (TimeTrackLogic.Logic.Parameters.ParametersDto.NeedApprovedBySuperior)
                                {
                                    needApproved = TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool;
                                }
                                bool manualyApprov = false;
                                if (scharecter == "2" || scharecter == "A")
                                {
                                    adicionado = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("vacations", "-1",
                                        TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(),
                                        idEmpVacSel, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, false, true);
                                    containssendSeeConfigApprovePT = adicionado;
                                    manualyApprov = true;
                                }
                                SeeConfig = SeeConfig + dtNow.ToString("yyyy-MM-dd") + ";";

                                string descD1 = string.Format(Shared.Rm_GetString("VacationForTheOfficial0WithDate1", "PT"), SelectionTree.DdNodes.Text, dtNow.ToString("yyyy-MM-dd"));
                                string descD2 = string.Format(Shared.Rm_GetString("VacationForTheOfficial0WithDate1", "EN"), SelectionTree.DdNodes.Text, dtNow.ToString("yyyy-MM-dd"));
                                string descD3 = string.Format(Shared.Rm_GetString("VacationForTheOfficial0WithDate1", "FR"), SelectionTree.DdNodes.Text, dtNow.ToString("yyyy-MM-dd"));
                                string descD4 = string.Format(Shared.Rm_GetString("VacationForTheOfficial0WithDate1", "ES"), SelectionTree.DdNodes.Text, dtNow.ToString("yyyy-MM-dd"));
                                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", descD1, descD2, descD3, descD4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                                TimeTrackLogic.Logic.DbMethods.addEmployeeVacations(idEmpVacSel, dtNow, dtNow.AddDays(1).AddMinutes(-1), u
                                , " ", adicionado, tipo, ref idTempvj, needApproved);
                                //Atualiza informação de aprovado caso necessário
                                TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("vacations", idTempvj,
                                    TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(),
                                    idEmpVacSel, adicionado, manualyApprov);
                                // mconsume records that at least one new record was inserted; the
                                // creation notifications depend on it.
                                mconsume = true;
                                if (idEmailPT != "")
                                    idEmailPT += ";";
                                idEmailPT += idTempvj;

                                if (pdfATrataPT != "")
                                    pdfATrataPT += ";";
                                pdfATrataPT += idTempvj;
                            }

                            // CheckTrackingRequests runs for every day written here except those
                            // whose record was already approved before this save.
                            if (!tmpvacationsApproved)
                            { 
                                TimeTrackLogic.Logic.Core.CheckTrackingRequests(idTempvj, "vacations", idEmpVacSel,
                                    adicionado, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                            }
                        }
                        else
                        {
                            existingPermissionsPT = true;
                        }
                    }
                    k++;
                    dia++;
                }
            }

            // Records returned for date_now are deleted unless locked, or unless a data-only user
            // targets a past record that is both approved and approved by a superior, in which
            // case a warning is shown for each such record. Each deletion is audited and its id
            // and start date are collected for the disapproval notification.
            bool deleteVacations = false;
            string idEmail2 = "";
            string startvac = "";
            DataTable dt1 = TimeTrackLogic.Logic.DbMethods.GetEmployeeAllVacationsYearByUpdatedAt(idEmpVacSel, yearSel, date_now);
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                DateTime d = Convert.ToDateTime(dt1.Rows[i]["startDate"]);

                //Não Apague dias bloqueados 
                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmpVacSel, d))
                {
                    continue;
                }
                //Para o Employee do login (não nos emps do grid) Também não apaga dias travados para employee
                if (idEmpVacSel == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmpVacSel, d))
                {
                    continue;
                }

                bool approvedDT1 =Convert.ToBoolean(dt1.Rows[i]["approved"]);
                bool approvedDT1Superior = Convert.ToBoolean(dt1.Rows[i]["approvedBySuperior"]);
                bool canDelete = true;
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && d < DateTime.Now && approvedDT1 && approvedDT1Superior)
                {
                    canDelete = false;
                    ShowAlertBox(logic.Resources.Localization.Resx.YouCanNotDeleteVacationsBeforeTodayThatHaveAlreadyBeenApproved, "Warning", "");
                }

                if (canDelete)
                {
                    deleteVacations = true;

                    string descA1 = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "PT"), SelectionTree.DdNodes.Text, d.ToString("yyyy-MM-dd HH:mm:ss"));
                    string descA2 = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "EN"), SelectionTree.DdNodes.Text, d.ToString("yyyy-MM-dd HH:mm:ss"));
                    string descA3 = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "FR"), SelectionTree.DdNodes.Text, d.ToString("yyyy-MM-dd HH:mm:ss"));
                    string descA4 = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "ES"), SelectionTree.DdNodes.Text, d.ToString("yyyy-MM-dd HH:mm:ss"));
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", descA1, descA2, descA3, descA4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    string idVacE = dt1.Rows[i]["idVacations"].ToString();
                    startvac = startvac + Convert.ToDateTime(dt1.Rows[i]["startDate"]).ToString("yyyy-MM-dd") + ";";
                    if (idEmail2 != "")
                        idEmail2 += ";";
                    idEmail2 += idVacE;

                    TimeTrackLogic.Logic.DbMethods.delEmployeeVacations(idEmpVacSel, idVacE);

                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacE, "vacations", idEmpVacSel, false, true,
                        TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                }
            }
            //Guarda no resumo de férias o resumo do ano com automáticos.
            TimeTrackLogic.Logic.Core.RefreshVacationsResume(idEmpVacSel, yearSel, ASPxMemoNotes.Text);

            //Verifica se precisa de enviar email a notificar que os registos foram aprovados!
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool || (
                !TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval && TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmpVacSel))
            {
                // For data-only users, and for users without automatic approval editing their own
                // calendar, notifications go out only when new records were inserted, carrying
                // their ids. Otherwise approvals take precedence over creations. Every link
                // carries idEmployee and year, which Page_Load reads to reopen this calendar.
                if (mconsume)
                {
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmpVacSel, "a09ef9a1-0b2a-45eb-a11d-9d55572efee1", DateTime.Now,
                        "", "", "", "", "", pdfATrataPT, "",
                        "AbsencesVacations/Vacations.aspx" +
                        "?idEmployee=" + idEmpVacSel +
                        "&year=" + yearSel.ToString(), SeeConfig,
                        TimeTrackLogic.PortalUrl, logic.Resources.Localization.Resx.Vacations, "", -1);

                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmpVacSel, "520c60be-a294-4a5d-a37a-e2b20fafb567",
                        DateTime.Now, "", "", "", "", "", pdfATrataPT, "",
                        "AbsencesVacations/Vacations.aspx" +
                        "?idEmployee=" + idEmpVacSel +
                        "&year=" + yearSel.ToString(), SeeConfig,
                        TimeTrackLogic.PortalUrl, logic.Resources.Localization.Resx.Vacations, "", -1);
                }
            }
            else
            {
                // Approval notifications send idEmailPT, which holds touched and updated records
                // as well as new ones.
                if (containssendSeeConfigApprovePT || existingSendSeeConfigApprovePT)
                {
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmpVacSel, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now,
                        "", "", "", "", "", idEmailPT, logic.Resources.Localization.Resx.Approved,
                        "AbsencesVacations/Vacations.aspx" +
                        "?idEmployee=" + idEmpVacSel +
                        "&year=" + yearSel.ToString(), SeeConfig,
                        TimeTrackLogic.PortalUrl, logic.Resources.Localization.Resx.Vacations, "", -1);

                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmpVacSel, "48dedf33-5a46-4842-a112-01c15a3f46bb",
                        DateTime.Now, "", "", "", "", "", idEmailPT, logic.Resources.Localization.Resx.Approved,
                        "AbsencesVacations/Vacations.aspx" +
                        "?idEmployee=" + idEmpVacSel +
                        "&year=" + yearSel.ToString(), SeeConfig,
                        TimeTrackLogic.PortalUrl, logic.Resources.Localization.Resx.Vacations, "", -1);
                }
                else if (mconsume)
                {
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmpVacSel, "a09ef9a1-0b2a-45eb-a11d-9d55572efee1", DateTime.Now,
                        "", "", "", "", "", pdfATrataPT, "",
                        "AbsencesVacations/Vacations.aspx" +
                        "?idEmployee=" + idEmpVacSel +
                        "&year=" + yearSel.ToString(), SeeConfig,
                        TimeTrackLogic.PortalUrl, logic.Resources.Localization.Resx.Vacations, "", -1);

                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmpVacSel, "520c60be-a294-4a5d-a37a-e2b20fafb567",
                        DateTime.Now, "", "", "", "", "", pdfATrataPT, "",
                        "AbsencesVacations/Vacations.aspx" +
                        "?idEmployee=" + idEmpVacSel +
                        "&year=" + yearSel.ToString(), SeeConfig,
                        TimeTrackLogic.PortalUrl, logic.Resources.Localization.Resx.Vacations, "", -1);
                }
            }

            // Deletions send their own pair of notifications with the deleted ids and their start
            // dates in startvac, whichever branch ran above.
            if (deleteVacations)
            {
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmpVacSel, "08d8268f-7d1f-4cc5-9380-0238302a9f21", DateTime.Now, "", "",
                    "", "", "", idEmail2, logic.Resources.Localization.Resx.Disapproved,
                    "AbsencesVacations/Vacations.aspx" +
                    "?idEmployee=" + idEmpVacSel +
                    "&year=" + yearSel.ToString(), startvac,
                    TimeTrackLogic.PortalUrl, logic.Resources.Localization.Resx.Vacations, "", -1);

                TimeTrackLogic.Logic.Core.needToSendAlert(idEmpVacSel, "48dedf33-5a46-4842-a112-01c15a3f46bb",
                    DateTime.Now, "", "", "", "", "", idEmail2, logic.Resources.Localization.Resx.Disapproved,
                    "AbsencesVacations/Vacations.aspx" +
                    "?idEmployee=" + idEmpVacSel +
                    "&year=" + yearSel.ToString(), startvac,
                    TimeTrackLogic.PortalUrl, logic.Resources.Localization.Resx.Vacations, "", -1);
            }

            // Reloading repaints the grid from the database before the alerts; the warnings are
            // shown first and the success message last, even when some days were refused.
            LoadGridData();

            if (existingEmployeeDeniePT)
            {
                this.ShowAlertBox(logic.Resources.Localization.Resx.VactionsDaysNotAllowed, "Warning", "");
            }
            if (existingPermissionsPT)
            {
                this.ShowAlertBox(logic.Resources.Localization.Resx.ThereAreVacationDaysThatWereNotSavedBecauseTheyHaveNotAssociatedSchedule, "Warning", "");
            }
            if (conflictSendSeeConfigApprovePT)
            {
                this.ShowAlertBox(logic.Resources.Localization.Resx.VacationsMarkLimitDepartmentVacations, "Warning", "");
            }
            if (approvedPendingPT)
            {
                this.ShowAlertBox(logic.Resources.Localization.Resx.YouHaveAlreadyApprovedThisRegistryThisIsStillPendingBecauseItNeedsOtherApprovals, "Warning", "");
            }

            this.ShowAlertBox(logic.Resources.Localization.Resx.SuccessfullySavedVacations, "Success", ""); 
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error save vactions: " + ex.Message, ex);
        }
    }

    /// <summary>
    /// Exports the bound grid through ASPxGridViewExporter1 with a bold 14-point page title in the
    /// header and localized page footers; an empty grid only shows an info alert. Cell colours in
    /// the PDF come from ASPxGridViewExporter1_RenderBrick.
    /// </summary>
    protected void ImageButtonPDF_Click(object sender, ImageClickEventArgs e)
    {
        if (ASPxGridViewScalesEdit.VisibleRowCount != 0)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                ASPxGridViewExporter1.PageFooter.Center = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.PageFooter_Center);
                ASPxGridViewExporter1.PageFooter.Right = DevExpress.XtraPrinting.Localization.PreviewLocalizer.GetString(DevExpress.XtraPrinting.Localization.PreviewStringId.PageFooter_RightWithPageCount);
                ASPxGridViewExporter1.PageFooter.Font.Name = "Arial";

                ASPxGridViewExporter1.PageHeader.Center = this.PageHeaderLabel.Text;
                ASPxGridViewExporter1.PageHeader.Font.Size = System.Web.UI.WebControls.FontUnit.Parse("14");
                ASPxGridViewExporter1.PageHeader.Font.Bold = true;
                ASPxGridViewExporter1.PageHeader.Font.Name = "Arial";
            }
            this.ASPxGridViewExporter1.WritePdfToResponse("GridExport");
        }
        else
        {
            ShowAlertBox(logic.Resources.Localization.Resx.TheTableHasNoData, "Info", "");
        }

    }

    /// <summary>
    /// Sends a PDF byte array as the whole response, with the file named after the localized
    /// Vacations resource and type as the disposition.
    /// </summary>
    public void WriteResponse(HttpResponse response, byte[] filearray, string type)
    {
        response.ClearContent();
        response.Buffer = true;
        // Private cacheability keeps shared caches from storing the file.
        response.Cache.SetCacheability(HttpCacheability.Private);
        response.ContentType = "application/pdf";
        System.Net.Mime.ContentDisposition contentDisposition = new System.Net.Mime.ContentDisposition
        {
            FileName = logic.Resources.Localization.Resx.Vacations + ".pdf",
            DispositionType = type // attachment - abre como download - inline - abre o pdf no iframe
        };
        response.AddHeader("Content-Disposition", contentDisposition.ToString());
        response.BinaryWrite(filearray);
        HttpContext.Current.ApplicationInstance.CompleteRequest();
        try
        {
            // Response.End raises ThreadAbortException, which the empty catch takes.
            response.End();
        }
        catch (ThreadAbortException)
        {

        }
    }
    /// <summary>
    /// Copies dtMes into a table headed by the localized Month name and day numbers 1 to 31 and
    /// hands it to DownloadExcelFile. Without a loaded calendar nothing happens, and errors are
    /// only logged.
    /// </summary>
    protected void ImageButtonXLS_Click(object sender, ImageClickEventArgs e)
    {

        try
        {
            if (dtMes != null && dtMes.Rows.Count > 0)
            {
                DataTable dt_export = new DataTable();
                dt_export.Columns.Add(logic.Resources.Localization.Resx.Month, typeof(string));
                dt_export.Columns.Add("1", typeof(string));
                dt_export.Columns.Add("2", typeof(string));
                dt_export.Columns.Add("3", typeof(string));
                dt_export.Columns.Add("4", typeof(string));
                dt_export.Columns.Add("5", typeof(string));
                dt_export.Columns.Add("6", typeof(string));
                dt_export.Columns.Add("7", typeof(string));
                dt_export.Columns.Add("8", typeof(string));
                dt_export.Columns.Add("9", typeof(string));
                dt_export.Columns.Add("10", typeof(string));
                dt_export.Columns.Add("11", typeof(string));
                dt_export.Columns.Add("12", typeof(string));
                dt_export.Columns.Add("13", typeof(string));
                dt_export.Columns.Add("14", typeof(string));
                dt_export.Columns.Add("15", typeof(string));
                dt_export.Columns.Add("16", typeof(string));
                dt_export.Columns.Add("17", typeof(string));
                dt_export.Columns.Add("18", typeof(string));
                dt_export.Columns.Add("19", typeof(string));
                dt_export.Columns.Add("20", typeof(string));
                dt_export.Columns.Add("21", typeof(string));
                dt_export.Columns.Add("22", typeof(string));
                dt_export.Columns.Add("23", typeof(string));
                dt_export.Columns.Add("24", typeof(string));
                dt_export.Columns.Add("25", typeof(string));
                dt_export.Columns.Add("26", typeof(string));
                dt_export.Columns.Add("27", typeof(string));
                dt_export.Columns.Add("28", typeof(string));
                dt_export.Columns.Add("29", typeof(string));
                dt_export.Columns.Add("30", typeof(string));
                dt_export.Columns.Add("31", typeof(string));

                for (int i = 0; i < dtMes.Rows.Count; i++)
                {
                    // Columns are read by name; day columns without a value give empty strings.
                    dt_export.Rows.Add(dtMes.Rows[i]["name"].ToString(), dtMes.Rows[i]["day1"].ToString(), dtMes.Rows[i]["day2"].ToString(),
                        dtMes.Rows[i]["day3"].ToString(), dtMes.Rows[i]["day4"].ToString(), dtMes.Rows[i]["day5"].ToString(), dtMes.Rows[i]["day6"].ToString(),
                        dtMes.Rows[i]["day7"].ToString(), dtMes.Rows[i]["day8"].ToString(), dtMes.Rows[i]["day9"].ToString(), dtMes.Rows[i]["day10"].ToString(),
                        dtMes.Rows[i]["day11"].ToString(), dtMes.Rows[i]["day12"].ToString(), dtMes.Rows[i]["day13"].ToString(), dtMes.Rows[i]["day14"].ToString(),
                        dtMes.Rows[i]["day15"].ToString(), dtMes.Rows[i]["day16"].ToString(), dtMes.Rows[i]["day17"].ToString(), dtMes.Rows[i]["day18"].ToString(),
                        dtMes.Rows[i]["day19"].ToString(), dtMes.Rows[i]["day20"].ToString(), dtMes.Rows[i]["day21"].ToString(), dtMes.Rows[i]["day22"].ToString(),
                        dtMes.Rows[i]["day23"].ToString(), dtMes.Rows[i]["day24"].ToString(), dtMes.Rows[i]["day25"].ToString(), dtMes.Rows[i]["day26"].ToString(),
                        dtMes.Rows[i]["day27"].ToString(), dtMes.Rows[i]["day28"].ToString(), dtMes.Rows[i]["day29"].ToString(), dtMes.Rows[i]["day30"].ToString(),
                        dtMes.Rows[i]["day31"].ToString());
                }

                DownloadExcelFile(logic.Resources.Localization.Resx.Vacations, dt_export);
            }
        }
        catch (Exception exception)
        {
            time.track.utils.Shared.Log.Error("", exception);
        }
    }
    //Quando alterar a escolha entre portal ou gestor
    protected void ASPxComboBoxDep_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    //Métodos que carregam grids
    private void LoadGrid()
    {
        // First step of LoadGridData. For users who are neither data-only nor automatically
        // approving, the actions depend on whose calendar is open: their own sets ASPxTextBoxNivel
        // to 0 and offers no approve action, someone else's sets it to 1 and offers approve when
        // the function exists. Other users keep the actions set by LoadInitialData.
        if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && !TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval)
        {
            ASPxButtonMarkVacations.Visible = false;
            ASPxButtonMarkHalfVacations.Visible = false;
            ASPxButtonUnMarkVacations.Visible = false;
            ASPxButtonApproveVacations.Visible = false;
            divFM2.Visible = false;
            divFM2Text.Visible = false;
            divFA2.Visible = false;
            divFA2Text.Visible = false;
            divFP2.Visible = false;
            divFP2Text.Visible = false;

            if (idEmpVacSel == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString())
            {
                ASPxTextBoxNivel.Text = "0";
                ASPxComboBoxAction.Items.Clear();
                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b170"))
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.MarkHolidays, 3);
                    ASPxButtonMarkVacations.Visible = true;

                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalHalfDayVacations)
                    {
                        ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.MarkHalfDayHolidays, 9);
                        ASPxButtonMarkHalfVacations.Visible = true;
                        divFM2.Visible = true;
                        divFM2Text.Visible = true;
                        divFA2.Visible = true;
                        divFA2Text.Visible = true;
                        divFP2.Visible = true;
                        divFP2Text.Visible = true;
                    }
                }
                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b171") && TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUnmarkVacations)
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.Deselect, 1);
                    ASPxButtonUnMarkVacations.Visible = true;
                }
                ASPxComboBoxAction.SelectedIndex = -1;
            }
            else
            {
                ASPxTextBoxNivel.Text = "1";
                ASPxComboBoxAction.Items.Clear();
                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b170"))
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.MarkHolidays, 3);
                    ASPxButtonMarkVacations.Visible = true;
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalHalfDayVacations)
                    {
                        ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.MarkHalfDayHolidays, 9);
                        ASPxButtonMarkHalfVacations.Visible = true;
                        divFM2.Visible = true;
                        divFM2Text.Visible = true;
                        divFA2.Visible = true;
                        divFA2Text.Visible = true;
                        divFP2.Visible = true;
                        divFP2Text.Visible = true;
                    }
                }
                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b171") && TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUnmarkVacations)
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.Deselect, 1);
                    ASPxButtonUnMarkVacations.Visible = true;
                }

                if (TimeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b175"))
                {
                    ASPxComboBoxAction.Items.Add(logic.Resources.Localization.Resx.ApproveVacation, 2);
                    ASPxButtonApproveVacations.Visible = true;
                }

                ASPxComboBoxAction.SelectedIndex = -1;
            }
        }

        // This table only carries weekday labels; LoadVacAndAbsToGrid builds the final one after
        // vacations and absences are painted.
        DataTable dt = new DataTable();
        dt.Columns.Add("name", typeof(string));
        dt.Columns.Add("day1", typeof(string));
        dt.Columns.Add("day2", typeof(string));
        dt.Columns.Add("day3", typeof(string));
        dt.Columns.Add("day4", typeof(string));
        dt.Columns.Add("day5", typeof(string));
        dt.Columns.Add("day6", typeof(string));
        dt.Columns.Add("day7", typeof(string));
        dt.Columns.Add("day8", typeof(string));
        dt.Columns.Add("day9", typeof(string));
        dt.Columns.Add("day10", typeof(string));
        dt.Columns.Add("day11", typeof(string));
        dt.Columns.Add("day12", typeof(string));
        dt.Columns.Add("day13", typeof(string));
        dt.Columns.Add("day14", typeof(string));
        dt.Columns.Add("day15", typeof(string));
        dt.Columns.Add("day16", typeof(string));
        dt.Columns.Add("day17", typeof(string));
        dt.Columns.Add("day18", typeof(string));
        dt.Columns.Add("day19", typeof(string));
        dt.Columns.Add("day20", typeof(string));
        dt.Columns.Add("day21", typeof(string));
        dt.Columns.Add("day22", typeof(string));
        dt.Columns.Add("day23", typeof(string));
        dt.Columns.Add("day24", typeof(string));
        dt.Columns.Add("day25", typeof(string));
        dt.Columns.Add("day26", typeof(string));
        dt.Columns.Add("day27", typeof(string));
        dt.Columns.Add("day28", typeof(string));
        dt.Columns.Add("day29", typeof(string));
        dt.Columns.Add("day30", typeof(string));
        dt.Columns.Add("day31", typeof(string));

        List<string> dtl = new List<string>();
        List<string> minutes1 = new List<string>();
        List<string> minutes2 = new List<string>();

        TimeTrackLogic.Logic.DbMethods.getEmployee(idEmpVacSel);

        // Without a year the method stops after the action setup, leaving the month strings and
        // the grid unchanged.
        if (string.IsNullOrEmpty(ASPxComboBoxYear.Text))
        {
            return;
        }
        //Faz as 12 linhas com os seus respectivas colunas onde se gravam as marcações de ferias.
        int year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text);
        DateTime d;

        string nivel = "0";

        // Each month yields two parallel strings with one entry and a comma per day: the day code
        // (8 holiday, 4 Saturday or Sunday, 1 any other day) and whether the client may change the
        // day (1 yes, 0 no). Example: a month starting on a Saturday with no holidays begins
        // 4,4,1.
        for (int i = 0; i < 12; i++)
        {
            string vacationsCellValues = "";
            string canInteractCellValues = "";
            d = new DateTime(year, i + 1, 1);
            int dayInMonth = DateTime.DaysInMonth(d.Year, d.Month);
            dtl.Add(ObtemMes(d.Month));
            for (int j = 0; j < dayInMonth; j++)
            {
                d = new DateTime(year, i + 1, j + 1);
                dtl.Add(ObtemDiaSemana(d.DayOfWeek.ToString()));
                bool dFeriados = TimeTrackLogic.Logic.Core.VerifyHolidays(d, idEmpVacSel);
               
                // Data-only users cannot change past days unless AllowEmployeesChangeBackVacations
                // is set; d is midnight, so today already counts as past. nivel passes
                // DontAllowCancelApprovedVacations to the page as 1 or 0, and for other users
                // every day stays changeable and nivel stays 0.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    nivel = TimeTrackLogic.Logic.Parameters.ParametersDto.DontAllowCancelApprovedVacations?"1":"0";
                    if (!TimeTrackLogic.Logic.Parameters.ParametersDto.AllowEmployeesChangeBackVacations && d < DateTime.Now)
                    {
                        canInteractCellValues += "0,";
                    }
                    else
                    {
                        canInteractCellValues += "1,";
                    }
                }
                else
                {
                    canInteractCellValues += "1,";
                }

                // The interaction flag is appended before this continue so both strings keep one
                // entry per day; holidays take precedence over weekends.
                if (dFeriados)
                {
                    vacationsCellValues += "8,";
                    continue;
                }

                // Weekends are recognised by comparing the localized labels, not the DayOfWeek
                // value itself.
                if (ObtemDiaSemana(d.DayOfWeek.ToString()).Equals(logic.Resources.Localization.Resx.Saturday3) || ObtemDiaSemana(d.DayOfWeek.ToString()).Equals(logic.Resources.Localization.Resx.Sunday3))
                {
                    vacationsCellValues += "4,";
                }
                else
                {
                    vacationsCellValues += "1,";
                }
            }
            dt.Rows.Add(dtl.ToArray());
            dtl.Clear();

            // minutes1 collects the code strings and minutes2 the flag strings, one per month, and
            // they go to the Month…Vacations and Month…CanInteract text boxes.
            minutes1.Add(vacationsCellValues);
            minutes2.Add(canInteractCellValues);
        }
        ASPxTextBoxMonth1Vacations.Text = minutes1[0];
        ASPxTextBoxMonth2Vacations.Text = minutes1[1];
        ASPxTextBoxMonth3Vacations.Text = minutes1[2];
        ASPxTextBoxMonth4Vacations.Text = minutes1[3];
        ASPxTextBoxMonth5Vacations.Text = minutes1[4];
        ASPxTextBoxMonth6Vacations.Text = minutes1[5];
        ASPxTextBoxMonth7Vacations.Text = minutes1[6];
        ASPxTextBoxMonth8Vacations.Text = minutes1[7];
        ASPxTextBoxMonth9Vacations.Text = minutes1[8];
        ASPxTextBoxMonth10Vacations.Text = minutes1[9];
        ASPxTextBoxMonth11Vacations.Text = minutes1[10];
        ASPxTextBoxMonth12Vacations.Text = minutes1[11];

        ASPxTextBoxMonth1CanInteract.Text = minutes2[0];
        ASPxTextBoxMonth2CanInteract.Text = minutes2[1];
        ASPxTextBoxMonth3CanInteract.Text = minutes2[2];
        ASPxTextBoxMonth4CanInteract.Text = minutes2[3];
        ASPxTextBoxMonth5CanInteract.Text = minutes2[4];
        ASPxTextBoxMonth6CanInteract.Text = minutes2[5];
        ASPxTextBoxMonth7CanInteract.Text = minutes2[6];
        ASPxTextBoxMonth8CanInteract.Text = minutes2[7];
        ASPxTextBoxMonth9CanInteract.Text = minutes2[8];
        ASPxTextBoxMonth10CanInteract.Text = minutes2[9];
        ASPxTextBoxMonth11CanInteract.Text = minutes2[10];
        ASPxTextBoxMonth12CanInteract.Text = minutes2[11];

        // nivel holds the value set for the last day processed, which is the same for every day.
        ASPxTextBoxDontAllowCancelApprovedVacations.Text = nivel;

        dtMes = dt;
        ASPxGridViewScalesEdit.DataSource = dt;
        ASPxGridViewScalesEdit.DataBind();
    }
    /// <summary>
    /// Parses with the current culture, so decimal and group separators follow the user's language;
    /// the parsed value is discarded.
    /// </summary>
    public bool isNumeric(string val, NumberStyles NumberStyle)
    {
        Double result;
        return Double.TryParse(val, NumberStyle,
            CultureInfo.CurrentCulture, out result);
    }
    /// <summary>
    /// Turns each stored cell value into what is shown: colours from the code suffix, hover popups
    /// and a red border from the markers, absence code and colours from absencesList, then the text
    /// without markers, HTML-encoded, and an onclick call. It reads the session lookups, so they
    /// must belong to the same load as the bound dtMes.
    /// </summary>
    protected void ASPxGridViewScalesEdit_HtmlDataCellPrepared(object sender, DevExpress.Web.ASPxGridViewTableDataCellEventArgs e)
    {
        string name = e.CellValue + "";

        if (e.VisibleIndex == 0)
        {
            e.Cell.Width = Unit.Pixel(50);
        }

        // Later checks override earlier colours. Every code starting with F matches the space-F
        // test and first gets the holiday colours; the specific codes below then replace only the
        // background, so their text keeps the holiday text colour.
        if (name.Equals(logic.Resources.Localization.Resx.Saturday3) || name.Equals(logic.Resources.Localization.Resx.Sunday3))
        {
            e.Cell.BackColor = System.Drawing.ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsBackColor);
            e.Cell.ForeColor = System.Drawing.ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsTextColor);
        }

        if (name.Contains(" F"))
        {
            e.Cell.BackColor = System.Drawing.ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysBackColor);
            e.Cell.ForeColor = System.Drawing.ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysTextColor);
        }

        // FPA codes are displayed as FP, and FPA2 as FP2. Palette entries 13 to 16 differ only by
        // one step in blue, so the four pending states get distinct but nearly identical
        // backgrounds.
        if (name.Contains(" FPA2"))
        {
            e.Cell.BackColor = GetColorFromIndex(16);
            name = name.Replace("FPA", "FP");
        }
        else if (name.Contains(" FPA"))
        {
            e.Cell.BackColor = GetColorFromIndex(15);
            name = name.Replace("FPA", "FP");
        }
        else if (name.Contains(" FP2"))
        {
            e.Cell.BackColor = GetColorFromIndex(14);
        }
        else if (name.Contains(" FP"))
        {
            e.Cell.BackColor = GetColorFromIndex(13);
        }

        // The space-FM test also matches FM2, which first gets colour 5 and is then set to 11; the
        // space-FA test already covers FA2.
        if (name.Contains(" FA") || name.Contains(" FA2"))
        {
            e.Cell.BackColor = GetColorFromIndex(2);
        }
        if (name.Contains(" FM"))
        {
            e.Cell.BackColor = GetColorFromIndex(5);
        }
        if (name.Contains(" FM2"))
        {
            e.Cell.BackColor = GetColorFromIndex(11);
        }
        if (name.IndexOf(" J") > -1)
        {
            e.Cell.BackColor = GetColorFromIndex(1);
        }
        if (name.Contains(" FO"))
        {
            e.Cell.BackColor = GetColorFromIndex(10);
        }
        if (name.Contains(" I"))
        {
            e.Cell.BackColor = GetColorFromIndex(7);
        }
        if (name.Contains(" DS"))
        {
            e.Cell.BackColor = GetColorFromIndex(1);
        }

        // Parsing example: weekday label, FM and ?Nyyyy-MM-dd? split on ? gives the label part,
        // Nyyyy-MM-dd and an empty item; item 1 with N removed is the lookup key. The marker is
        // then cut from ?N up to the next ? and the text trimmed. The popup is added only while
        // ShowPopups is checked.
        if (name.Contains(" ?N"))
        {
            string conflict = name.Split(new Char[] { '?', '?' })[1];
            conflict = conflict.Replace("N", "");
            if (dicNameApprovals.ContainsKey(conflict) && ASPxCheckBoxShowPopups.Checked)
            {
                // JavaScriptStringEncode escapes the popup HTML for use inside the double-quoted
                // script argument.
                e.Cell.Attributes.Add("onmouseover", "ShowAlertBox(\"" + HttpUtility.JavaScriptStringEncode(dicNameApprovals[conflict]) + "\", \"info\"); ");
            }
            int start = name.IndexOf("?N");
            if (start > 0)
            {
                int end = name.IndexOf("?", start + 1);
                name = name.Remove(start, end - start + 1).Trim();
            }
        }
        // Any day whose date is in conflictList gets the 2-pixel red border; the popup also needs
        // ShowPopups. The #C marker is cut from the text the same way as the ?N one.
        if (name.Contains(" #C"))
        {
            string conflict = name.Split(new Char[] { '#', '#' })[1];
            conflict = conflict.Replace("C", "");
            if (conflictList.ContainsKey(conflict))
            {
                if (ASPxCheckBoxShowPopups.Checked)
                {
                    e.Cell.Attributes.Add("onmouseover", "ShowAlertBox(\"" + HttpUtility.JavaScriptStringEncode(conflictList[conflict]) + "\", \"info\"); ");
                }
                e.Cell.BorderColor = System.Drawing.Color.Red;
                e.Cell.BorderWidth = Unit.Pixel(2);
            }
            int start = name.IndexOf("#C");
            if (start > 0)
            {
                int end = name.IndexOf("#", start + 1);
                name = name.Remove(start, end - start + 1).Trim();
            }
        }
        // Absence cells replace ZZ with the absence's abbreviation, or with its code when the
        // abbreviation is empty, and take the row's own back and text colours.
        if (name.Contains(" !Z"))
        {
            string reason = name.Split(new Char[] { '!', '!' })[1];
            reason = reason.Replace("Z", "");
            string code = "";

            if (absencesList.ContainsKey(reason))
            {
                DataRow dr = absencesList[reason];
                if (dr != null)
                {
                    if (string.IsNullOrEmpty(dr["abbreviation"].ToString()))
                    {
                        code = dr["code"].ToString();
                    }
                    else
                    {
                        code = dr["abbreviation"].ToString();
                    }

                    e.Cell.BackColor = System.Drawing.ColorTranslator.FromHtml(dr["backColor"].ToString());
                    e.Cell.ForeColor = System.Drawing.ColorTranslator.FromHtml(dr["textColor"].ToString());
                }
            }

            int start = name.IndexOf("!Z");
            if (start > 0)
            {
                int end = name.IndexOf("!", start + 1);
                name = name.Remove(start, end - start + 1).Trim();
            }
            name = name.Replace("ZZ", code);
        }

        // The click handler receives the row index, the column index (0 is the month name) and
        // accao.
        e.Cell.Text = HttpUtility.HtmlEncode(name);

        int i = accao;

        e.Cell.Attributes.Add("onclick", "setBKColorByName(" + e.VisibleIndex.ToString() + "," + e.DataColumn.Index.ToString() + "," + i.ToString() + ");");
    }
    /// <summary>
    /// Fixed palette for indices 0 to 16; any other index gives DarkCyan. It is shared by the grid
    /// renderer and the PDF export, which uses 13 for every FP variant.
    /// </summary>
    public static System.Drawing.Color GetColorFromIndex(int pIndex)
    {
        System.Drawing.Color result = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.DarkCyan);
        switch (pIndex)
        {
            case 0:
                result = System.Drawing.Color.FromArgb(229, 119, 151);
                break;
            case 1:
                result = System.Drawing.Color.FromArgb(124, 146, 202);
                break;
            case 2:
                result = System.Drawing.Color.FromArgb(147, 201, 73);
                break;
            case 3:
                result = System.Drawing.Color.FromArgb(234, 132, 62);
                break;
            case 4:
                result = System.Drawing.Color.FromArgb(86, 103, 150);
                break;
            case 5:
                result = System.Drawing.Color.FromArgb(239, 225, 95);
                break;
            case 6:
                result = System.Drawing.Color.FromArgb(176, 99, 168);
                break;
            case 7:
                result = System.Drawing.Color.FromArgb(231, 78, 52);
                break;
            case 8:
                result = System.Drawing.Color.FromArgb(247, 171, 190);
                break;
            case 9:
                result = System.Drawing.Color.FromArgb(216, 161, 79);
                break;
            case 10:
                result = System.Drawing.Color.FromArgb(255, 128, 0);
                break;
            case 11:
                result = System.Drawing.Color.FromArgb(239, 225, 94);
                break;
            case 12:
                result = System.Drawing.Color.FromArgb(160, 160, 160);
                break;
            case 13:
                result = System.Drawing.Color.FromArgb(208, 119, 60);
                break;
            case 14:
                result = System.Drawing.Color.FromArgb(208, 119, 61);
                break;
            case 15:
                result = System.Drawing.Color.FromArgb(208, 119, 62);
                break;
            case 16:
                result = System.Drawing.Color.FromArgb(208, 119, 63);
                break;
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// Saves the client layout into session once; later layouts do not replace it.
    /// </summary>
    protected void ASPxGridViewScalesEdit_ClientLayout(object sender, DevExpress.Web.ASPxClientLayoutArgs e)
    {
        if (Session["LayoutDataScaleSwitch"] == null)
            Session["LayoutDataScaleSwitch"] = (sender as ASPxGridView).SaveClientLayout();
    }
    /// <summary>
    /// Leaves for the approvals page; Back goes to the same page through a relative path.
    /// </summary>
    protected void ASPxButtonCancel_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/AbsencesVacations/AprovVac.aspx");
    }

    /// <summary>
    /// Reloads the whole calendar for the new year; LoadGrid rebuilds the month strings, so unsaved
    /// marks are dropped.
    /// </summary>
    protected void ASPxComboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        LoadGridData();
    }
    protected void ASPxButtonBack_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("../AbsencesVacations/AprovVac.aspx");
    }
    /// <summary>
    /// Colours PDF cells from their text: every brick starts as Arial 7 black on white, header and
    /// month-name bricks get WhiteSmoke, and text with a space uses its second word as the code.
    /// Weekend colours apply only to text equal to the Saturday or Sunday label.
    /// </summary>
    protected void ASPxGridViewExporter1_RenderBrick(object sender, ASPxGridViewExportRenderingEventArgs e)
    {
        e.BrickStyle.BackColor = System.Drawing.Color.White;
        e.BrickStyle.Font = new System.Drawing.Font("Arial", 7);
        e.BrickStyle.ForeColor = System.Drawing.Color.Black;

        if (e.RowType == DevExpress.Web.GridViewRowType.Header)
        {
            e.BrickStyle.BackColor = System.Drawing.Color.WhiteSmoke;
        }
        else
        {
            if (e.Column.Index == 0)
            {
                e.BrickStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            }
            else if (e.Text.Contains(" "))
            {
                string[] tmp = e.Text.Split(' ');

                // Example: the justification cell text is the weekday label, J and a trailing
                // space, which splits into the label, J and an empty item, so item 1 is J.
                if (tmp[1] == "F")
                {
                    e.BrickStyle.BackColor = ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysBackColor);
                    e.BrickStyle.ForeColor = ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysTextColor);
                }
                else if (tmp[1] == "FP" || tmp[1] == "FP2" || tmp[1] == "FPA"|| tmp[1] == "FPA2")
                {
                    e.BrickStyle.BackColor = GetColorFromIndex(13);
                }
                else if (tmp[1] == "FA" || tmp[1] == "FA2")
                {
                    e.BrickStyle.BackColor = GetColorFromIndex(2);
                }
                else if (tmp[1] == "FM")
                {
                    e.BrickStyle.BackColor = GetColorFromIndex(5);
                }
                else if (tmp[1] == "FM2")
                {
                    e.BrickStyle.BackColor = GetColorFromIndex(11);
                }
                else if (tmp[1] == "J")
                {
                    e.BrickStyle.BackColor = GetColorFromIndex(1);
                }
                else if (tmp[1] == "FO")
                {
                    e.BrickStyle.BackColor = GetColorFromIndex(10);
                }
                else if (tmp[1] == "I")
                {
                    e.BrickStyle.BackColor = GetColorFromIndex(7);
                }
                else if (tmp[1] == "DS")
                {
                    e.BrickStyle.BackColor = GetColorFromIndex(1);
                }

            }
            else if (e.Text == logic.Resources.Localization.Resx.Saturday3 || e.Text == logic.Resources.Localization.Resx.Sunday3)
            {
                e.BrickStyle.BackColor = System.Drawing.ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsBackColor);
                e.BrickStyle.ForeColor = System.Drawing.ColorTranslator.FromHtml(TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsTextColor);
            }
        }
    }
    protected void ASPxButton1_Click(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Reload entry point: checks idEmpVacSel (null returns silently, empty shows an alert, a
    /// department id clears the grid), stores the year in yearVacSel, then runs LoadGrid,
    /// LoadVacations, LoadAbsenses and LoadVacAndAbsToGrid in that order, because each step works
    /// on the month strings the previous ones wrote.
    /// </summary>
    private void LoadGridData()
    {
        if (idEmpVacSel == null)
            return;

        if (idEmpVacSel == "")
        {
            ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
            return;
        }

        if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == Guid.Parse(idEmpVacSel)))
        {
            idEmpVacSel = "";
            ASPxGridViewScalesEdit.DataSource = new DataTable();
            ASPxGridViewScalesEdit.DataBind();

            SelectionTree.DdNodes.Text = "";

            ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
            return;
        }

        // Uses the combo item's Value while the other steps parse its Text, so both must hold the
        // year number.
        yearVacSel = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);

        LoadGrid();
        LoadVacations();
        LoadAbsenses();
        LoadVacAndAbsToGrid();
    }
    /// <summary>
    /// Loads the calendar of the focused node and records it in IdEmployeesFromConsult, which the
    /// save handler requires.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        var node = SelectionTree.GetFocusedNode();
        if (node == null)
        {
            ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
            return;
        }

        idEmpVacSel = node.Id.ToString();
        IdEmployeesFromConsult = node.Id.ToString();

        LoadGridData(); 
    }
    /// <summary>
    /// Reloads so the hover popups, which are added only while the box is checked, appear or
    /// disappear.
    /// </summary>
    protected void ASPxCheckBoxShowPopups_CheckedChanged(object sender, EventArgs e)
    {
        LoadGridData();
    }

    /// <summary>
    /// Data rows are fixed at 46 pixels high.
    /// </summary>
    protected void ASPxGridViewScalesEdit_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType == DevExpress.Web.GridViewRowType.Data)
        {
            e.Row.Height = System.Web.UI.WebControls.Unit.Pixel(46);
        }
    }
}
