/*
 * Collects extra hours, absences and night-work hours for the employees picked in the selection
 * tree over a date range, shows them in a grid, and writes them to a semicolon-separated text file
 * for download. Page_Load checks access and, on the first request, restores the saved date filters
 * and creates an empty result table kept in Session. The Consult button clears that table, fills
 * it for each selected employee through AddEmployeeExtraHoursAbsencesAndNightWork, and binds it to
 * the grid. The Create button then reads the same table, through the grid's data source, to write
 * the file, so Consult must run first in the same session.
 */
namespace time.track_portal.ImportExport
{
    using DevExpress.Web;
    using System;
    using System.Data;
    using System.IO;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using time.track.logic;
    using time.track.logic.Dtos;
    using time.track.logic.Resources.Localization;
    using time.track.utils;
    using Shared = time.track.logic.Shared;

    public partial class DynamicsNav : BasePageExtended
    {
        /// <summary>
        /// Result table kept in Session so it survives postbacks and callbacks. It is null until
        /// BuildFinalTable runs on the first request. Session.Add replaces any value already stored
        /// under the key. Rows are appended by AddEmployeeExtraHoursAbsencesAndNightWork and read
        /// by BuildConfFile1.
        /// </summary>
        public DataTable _finalresult15 { get { return (DataTable)Session["_finalresult15"]; } set { Session.Add("_finalresult15", value); } }

        protected void Page_Load(object sender, EventArgs e)
        {

            //Validação de Acessos-----------------------------------------------------------------------
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || TimeTrackLogic?.fLicence?.ModuleExportation == true))
            {
                return;
            }
            //-------------------------------------------------------------------------------------------

            loadLanguageResources();
            // Only the first GET restores filters, writes the audit entry and creates the table.
            // Every later postback or callback goes to the else branch instead.
            if (!IsCallback && !IsPostBack)
            {

                //Buscar valores de filtro da sessão
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                //--------------------------------------------------
                // Log de Auditoria - Iniciar página/ação-----------
                var strPT_Info = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("DynamicsNav", "PT"));
                var strEN_Info = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("DynamicsNav", "EN"));
                var strFR_Info = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("DynamicsNav", "FR"));
                var strES_Info = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("DynamicsNav", "ES"));

                // The audit entry uses a fixed action identifier, the current user's id and the
                // "Portal" origin.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", strPT_Info, strEN_Info, strFR_Info, strES_Info, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                //--------------------------------------------------

                //Inicializar grid do _final table
                LoadInitialData();
            }
            else
            {
                //Se a página se atualiza é necessário sempre colocar a tabela nova na grid, pois esta pode ter sido atualizada pelos filtros ou outros
                if (this._finalresult15 != null)
                {
                    // A grid data source does not persist between requests, so the session table
                    // is rebound each time. BuildConfFile1 also depends on this, because it reads
                    // the grid's DataSource on the Create postback.
                    this.ASPxGridView1.DataSource = this._finalresult15;
                    this.ASPxGridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// Runs on every request, before the first-load branch, so labels and menu state are set
        /// for postbacks as well.
        /// </summary>
        private void loadLanguageResources()
        {
            // Set active menu items: sidebar, topbar and breadcrumbs
            UpdateBreadcrumbText(Resx.ImportExport, Resx.DynamicsNav);
            SetActiveMenuItems("ParentImportExport", "DynamicsNav");

            // Grid
            ConfigureGridResources(ASPxGridView1);

            // Specific Page Resources
            PageHeaderLabel.Text = Resx.DynamicsNav;
            // The radio items are relabeled by position, so their order in the markup must stay
            // All, Extra hours, Absences, Night work. The value checks in
            // AddEmployeeExtraHoursAbsencesAndNightWork compare against "0" to "3".
            ASPxLabel3.Text = Resx.ExportType + ":";
            ((ListEditItem)ASPxRadioButtonList1.Items[0]).Text = Resx.AllM;
            ((ListEditItem)ASPxRadioButtonList1.Items[1]).Text = Resx.ExtraHours;
            ((ListEditItem)ASPxRadioButtonList1.Items[2]).Text = Resx.Absences;
            ((ListEditItem)ASPxRadioButtonList1.Items[3]).Text = Resx.NightWork;
            ASPxLabel1.Text = Resx.EndDate + ":";
            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.Employees + ":";
            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;

        }


        #region Load Data 

        /// <summary>
        /// The first load only needs the empty table, so the grid starts with columns and no rows.
        /// </summary>
        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        private void BuildFinalTable()
        {
            // Replaces any session table with a new empty one. All six columns are strings, so
            // dates and integers assigned later are stored as text.
            _finalresult15 = new DataTable();

            _finalresult15.Columns.Add("Numero", typeof(string));
            _finalresult15.Columns.Add("Funcionario", typeof(string));
            // "Data" keeps dates as text. DateBuilder later parses them back with
            // Convert.ToDateTime, so the text must be readable in the current culture.
            _finalresult15.Columns.Add("Data", typeof(string));
            _finalresult15.Columns.Add("Codigo", typeof(string));
            _finalresult15.Columns.Add("Duracao", typeof(string));
            _finalresult15.Columns.Add("Horas", typeof(string));
        }

        #endregion

        #region Events

        /// <summary>
        /// Consult handler. It validates the range, stores it, rebuilds the table contents, audits
        /// the query, and binds the grid.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            string strErrorTitle = "Error";

            // Compares the full date values. An end date earlier than the start date stops here
            // with an alert, and equal dates are allowed.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, strErrorTitle, "");
                return;
            }

            //Guardar valores de filtro na sessão
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clear removes rows but keeps the columns. It relies on the table created on the
            // first load still being in Session.
            this._finalresult15.Clear();

            // The table must be filled before the audit and the bind that follow.
            this.loadData();

            //--------------------------------------------------
            // Log de Auditoria - Iniciar página/ação-----------
            var strPT_Info = string.Format(Shared.Rm_GetString("ConsultPhc", "PT"), Shared.Rm_GetString("DynamicsNav", "PT"), ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            var strEN_Info = string.Format(Shared.Rm_GetString("ConsultPhc", "EN"), Shared.Rm_GetString("DynamicsNav", "EN"), ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            var strFR_Info = string.Format(Shared.Rm_GetString("ConsultPhc", "FR"), Shared.Rm_GetString("DynamicsNav", "FR"), ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            var strES_Info = string.Format(Shared.Rm_GetString("ConsultPhc", "ES"), Shared.Rm_GetString("DynamicsNav", "ES"), ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", strPT_Info, strEN_Info, strFR_Info, strES_Info, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            //--------------------------------------------------

            this.ASPxGridView1.DataSource = this._finalresult15;
            // After binding, later postbacks rebind the same session table through Page_Load.
            this.ASPxGridView1.DataBind();
        }


        /// <summary>
        /// Rows build up in the order the selection tree returns employees. Within each employee,
        /// rows come as extra hours, then absences, then night work, depending on the chosen type.
        /// </summary>
        private void loadData()
        {
            foreach (EmployeeReportDto emprep in this.SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeExtraHoursAbsencesAndNightWork(emprep.IdEmployees.ToString());
            }
        }

        /// <summary>
        /// Appends result rows for one employee. There are three sections, each in its own try
        /// block, so an exception in one is logged and the following sections still run. The export
        /// type value decides which sections run: "0" runs all three, and "1", "2" and "3" run one
        /// section each.
        /// </summary>
        private void AddEmployeeExtraHoursAbsencesAndNightWork(string idEmployee)
        {
            // This flag is set only in the extra-hours section but is read by the absences and
            // night sections, so that section must stay first.
            bool allMovements = false;
            // The global night window is the default. Only its hour, minute and second are used
            // later, when it is placed on each day.
            DateTime horaInicioPeriodoNoturno = TimeTrackLogic.Logic.Parameters.ParametersDto.ExtraHourNightShift;
            DateTime horaFimPeriodoNoturno = TimeTrackLogic.Logic.Parameters.ParametersDto.ExtraHourNightShiftEnd;

            try
            {
                // The default is replaced only when the employee row has the differentParameters
                // flag set. Parameter rows are name/value pairs, unknown names are ignored, and
                // when a name appears twice the last row wins.
                DataTable dtEmpl = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployee, false);

                // Se o funcionario tem parametros extra employee, carregar esses parametros
                if (dtEmpl.Rows.Count > 0 && Convert.ToBoolean(dtEmpl.Rows[0]["differentParameters"]))
                {
                    // Buscar parâmetros do funcionario
                    DataTable dtParamsEmpl = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);

                    if (dtParamsEmpl != null && dtParamsEmpl.Rows.Count > 0)
                    {
                        for (int w = 0; w < dtParamsEmpl.Rows.Count; w++)
                        {
                            switch (dtParamsEmpl.Rows[w]["name"].ToString())
                            {
                                case "initHourNightShift":
                                    // Hora a que começa o periodo nocturno por defeito 
                                    horaInicioPeriodoNoturno = Convert.ToDateTime(dtParamsEmpl.Rows[w]["value"]);
                                    break;
                                case "endHourNightShift":
                                    // Hora a que termina o periodo nocturno por defeito  
                                    horaFimPeriodoNoturno = Convert.ToDateTime(dtParamsEmpl.Rows[w]["value"]);
                                    break;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // If reading the employee parameters fails, the global night window stays in use.
                Shared.Log.Error("", ex);
            }

            #region ExtraHours

            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {
                    allMovements = true;
                }
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 || allMovements)
                {
                    // The start date loses its time part, and the end becomes the last second of
                    // the end date. For example, an end date of day D gives D 23:59:59.
                    DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");

                    if (dt != null && dt.Rows.Count > 0)
                    {

                        // A zero threshold means quantities are exported unchanged. The threshold
                        // is read from the employee parameters whether or not differentParameters
                        // is set, and the last "minExtraHoursToExport" row wins.
                        int minHoras = 0;

                        // Buscar parâmetros do funcionario
                        try
                        {
                            DataTable dtParamsEmpl = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);

                            if (dtParamsEmpl != null && dtParamsEmpl.Rows.Count > 0)
                            {
                                for (int w = 0; w < dtParamsEmpl.Rows.Count; w++)
                                {
                                    if (dtParamsEmpl.Rows[w]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        minHoras = Convert.ToInt32(dtParamsEmpl.Rows[w]["value"]);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Shared.Log.Error("", ex);
                        }

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {

                            // The trimmed rhEmployeeNumber is preferred, and the plain number is
                            // used only when it is blank. The absences and night sections use the
                            // same rule.
                            string strEmplNum = dt.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                            if (dt.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                            {
                                strEmplNum = dt.Rows[i]["number"].ToString();
                            }


                            // With no threshold, the raw quantity text is exported as it is.
                            string strExtrHours = dt.Rows[i]["quantity"].ToString();
                            // verificar se existe valor parametro: retirar squant excede minimo
                            if (minHoras > 0)
                            {
                                try
                                {
                                    double dblQt;
                                    // The threshold is subtracted, and the row is skipped when
                                    // nothing is left. For example, with a threshold of 2, a
                                    // quantity of 3.5 exports 1.50, while 2 or 1.5 is skipped. If
                                    // this block throws, the error is logged and the row is still
                                    // added with the raw quantity.
                                    dblQt = SharedUtils.GetDouble(dt.Rows[i]["quantity"], 0);

                                    if (minHoras > dblQt)
                                    {
                                        continue;
                                    }

                                    double dblQt2 = dblQt - minHoras;
                                    if (dblQt2 > 0)
                                    {
                                        // The "0.00" format uses the current culture's decimal
                                        // separator. BuildConfFile1 accepts either a point or a
                                        // comma.
                                        strExtrHours = string.Format("{0:0.00}", dblQt2);
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Shared.Log.Error("", ex);
                                }
                            }

                            //adicionar novo row na tabela que vai ser usada para gerar o ficheiro 
                                this._finalresult15.Rows.Add();
                                // Rows.Add() appends an empty row, and each column is then set on
                                // the last row by index.
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Numero"] = strEmplNum;
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Funcionario"] = dt.Rows[i]["emplName"];
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Data"] = dt.Rows[i]["date"];
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Codigo"] = dt.Rows[i]["code"];
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Duracao"] = strExtrHours;
                                // Every exported row carries the unit marker "H".
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Horas"] = "H";
                           
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here stops the remaining extra-hour rows for this employee, but the
                // absences and night sections still run.
                Shared.Log.Error("Adding GetEmployeeDatePeriodExtraHours Primavera Soft", ex);
            }

            #endregion

            #region Absences

            try
            {

                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 || allMovements)
                {
                    // Uses the same whole-day period as the extra-hours query.
                    DataTable dtabs = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                    if (dtabs != null && dtabs.Rows.Count > 0)
                    {
                        if (dtabs != null && dtabs.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtabs.Rows.Count; i++)
                            {
                                // Hours above 23 are accepted because TimeSpan carries them into
                                // days, and TotalHours still counts them all. For example, 25
                                // hours and 0 minutes gives TotalHours 25.
                                TimeSpan tsTotalHours = new TimeSpan(Convert.ToInt32(dtabs.Rows[i]["hours"]), Convert.ToInt32(dtabs.Rows[i]["minutes"]), 0);

                                // Absences of 12 minutes or less (0.20 h) are skipped. For
                                // example, 0h12 gives 0.2 and is skipped, while 0h15 gives 0.25,
                                // gets rounded up to 1h15, and exports as 1.
                                if (tsTotalHours.TotalHours > 0.20)
                                {
                                    // Whole hours are exported, rounding up when more than 10
                                    // minutes remain past the hour. For example, 7h15 becomes 8
                                    // and 7h10 stays 7; 25h00 exports as 25.
                                    if (tsTotalHours.Minutes > 10)
                                    {
                                        tsTotalHours = tsTotalHours + new TimeSpan(1, 0, 0);
                                    }

                                    string strEmplNum = dtabs.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                                    if (dtabs.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                                    {
                                        strEmplNum = dtabs.Rows[i]["number"].ToString();
                                    }

                                    //adicionar novo row na tabela que vai ser usada para gerar o ficheiro 
                                    this._finalresult15.Rows.Add();
                                    this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Numero"] = strEmplNum;
                                    this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Funcionario"] = dtabs.Rows[i]["emplName"];
                                    // Absence rows are dated by the absence start date and coded
                                    // with its reason code.
                                    this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Data"] = dtabs.Rows[i]["startDate"];
                                    this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Codigo"] = dtabs.Rows[i]["codeReason"];
                                    this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Duracao"] = (int)tsTotalHours.TotalHours;
                                    this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Horas"] = "H";


                                }
                            }
                        }
                    }
                    dtabs = null;
                }

            }
            catch (Exception ex)
            {
                Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences Primavera Soft", ex);
            }

            #endregion

            #region Nightshift

            try
            {
                // Night work is computed one calendar day at a time, from the start date to the
                // end date inclusive, with one row at most per day.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("3") == 0 || allMovements)
                {
                    // The loop compares only the date parts, so any time on the start date does
                    // not change which days are visited.
                    DateTime dtIntervalo = ASPxDateEdit1.Date;
                    while (dtIntervalo.Date <= ASPxDateEdit2.Date.Date)
                    {

                        // Without a schedule, the working day runs from midnight to 23:59:59 of
                        // the visited day.
                        DateTime horaInicioDia = new DateTime(dtIntervalo.Year, dtIntervalo.Month, dtIntervalo.Day, 0, 0, 0);
                        DateTime horaFimDiaInicioDia = new DateTime(dtIntervalo.Year, dtIntervalo.Month, dtIntervalo.Day, 0, 0, 0);
                        DateTime horaFimDiaFimDia = new DateTime(dtIntervalo.Year, dtIntervalo.Month, dtIntervalo.Day, 23, 59, 59);

                        bool startPreviousDay = false;
                        DataTable dtSchedule;
                        bool hasPreviousSchedule, hasNextSchedule;

                        // When the employee has a schedule for the day, its first row decides
                        // where the working day starts and whether it begins on the previous day.
                        if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, dtIntervalo, out dtSchedule, out hasPreviousSchedule, out hasNextSchedule))
                        {
                            try
                            {
                                // Only the hour and minute of hourToChangeDay are used below. If
                                // reading it fails, midnight is kept.
                                horaInicioDia = Convert.ToDateTime(dtSchedule.Rows[0]["hourToChangeDay"]);
                            }
                            catch (Exception ex)
                            {
                                Shared.Log.Error("Error: hourToChangeDay not defined. Use default (00:00)", ex);
                            }

                            try
                            {
                                startPreviousDay = Convert.ToBoolean(dtSchedule.Rows[0]["startPreviousDay"]);
                            }
                            catch (Exception ex)
                            {
                                startPreviousDay = false;
                                Shared.Log.Error("Error: startPreviousDay not defined. Use default false", ex);
                            }

                            // Example: for day D with hourToChangeDay 06:00, the window is D 06:00
                            // to D+1 05:59:59. With startPreviousDay set, it becomes D-1 06:00 to
                            // D 05:59:59.
                            horaFimDiaInicioDia = new DateTime(dtIntervalo.Year, dtIntervalo.Month, dtIntervalo.Day, 0, 0, 0);
                            horaFimDiaInicioDia = horaFimDiaInicioDia.AddHours(horaInicioDia.Hour);
                            horaFimDiaInicioDia = horaFimDiaInicioDia.AddMinutes(horaInicioDia.Minute);
                            if (startPreviousDay)
                            {
                                horaFimDiaInicioDia = horaFimDiaInicioDia.AddDays(-1);
                            }

                            horaFimDiaFimDia = horaFimDiaInicioDia.AddDays(1).AddSeconds(-1);
                        }


                        // The night window is placed on the visited day, and its end is always
                        // moved to the next day. For example, 22:00 and 07:00 give D 22:00 to D+1
                        // 07:00. startPreviousDay shifts both ends back one day, like the
                        // working-day window.
                        DateTime horaInicioPeriodoNoturno1 = new DateTime(dtIntervalo.Year, dtIntervalo.Month, dtIntervalo.Day, horaInicioPeriodoNoturno.Hour, horaInicioPeriodoNoturno.Minute, horaInicioPeriodoNoturno.Second);
                        DateTime horaFimPeriodoNoturno1 = new DateTime(dtIntervalo.Year, dtIntervalo.Month, dtIntervalo.Day, horaFimPeriodoNoturno.Hour, horaFimPeriodoNoturno.Minute, horaFimPeriodoNoturno.Second);
                        horaFimPeriodoNoturno1 = horaFimPeriodoNoturno1.AddDays(1);

                        if (startPreviousDay)
                        {
                            horaInicioPeriodoNoturno1 = horaInicioPeriodoNoturno1.AddDays(-1);
                            horaFimPeriodoNoturno1 = horaFimPeriodoNoturno1.AddDays(-1);
                        }

                        // Until an entry is seen, the start stays at DateTime.MinValue. An exit
                        // that comes before any entry is therefore counted from the night start.
                        DateTime movimentoInicioJornada = new DateTime();
                        //selecionar os movimentos por funcionario
                        DataTable dt = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, horaFimDiaInicioDia, horaFimDiaFimDia, false);

                        // TOTAL HORAS NOCTURNAS
                        TimeSpan totalHorasNoturnas = new TimeSpan(0, 0, 0);

                        // Marks an entry made before the morning end of the night window, that is,
                        // time worked late in the previous night.
                        bool entradaNaoFechada = false;

                        if (dt != null)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                string movTyp = dt.Rows[i]["movimentType"].ToString();
                                DateTime dtDate = Convert.ToDateTime(dt.Rows[i]["date"]);

                                // The first group of movement type identifiers is treated as an
                                // entry. It records the start time used by the next exit.
                                if (movTyp == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || movTyp == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || movTyp == "efbee471-0088-4938-b963-2d3ef7b63a55")
                                {
                                    movimentoInicioJornada = dtDate;
                                    // The night end minus one day is the morning end of the night
                                    // on the visited day. For example, with an end of 07:00, an
                                    // entry at D 05:00 is earlier than D 07:00 and sets the flag.
                                    DateTime useddate = horaFimPeriodoNoturno1.AddDays(-1);
                                    if (dtDate < useddate)
                                    {
                                        entradaNaoFechada = true;
                                    }
                                }

                                // The second group of movement type identifiers is treated as an
                                // exit, which closes the period opened by the last entry.
                                if (movTyp == "15fdeb65-f005-4af2-bce3-b65007b2044a" || movTyp == "0570cc01-35b1-4060-a64b-dc047fcb5276" || movTyp == "537680e4-965b-4464-a75d-9571fca36bb5")
                                {
                                    // Only exits after the night start add evening time. Example,
                                    // with a 22:00 to 07:00 window: entry 20:00 and exit 02:00 add
                                    // 4h, entry 23:00 and exit 08:00 add 8h, and an entry after
                                    // 07:00 adds nothing.
                                    if (dtDate > horaInicioPeriodoNoturno1)
                                    {
                                        if (dtDate > horaFimPeriodoNoturno1)
                                        {
                                            if (movimentoInicioJornada < horaFimPeriodoNoturno1)
                                            {
                                                if (movimentoInicioJornada < horaInicioPeriodoNoturno1)
                                                {
                                                    totalHorasNoturnas = totalHorasNoturnas + (horaFimPeriodoNoturno1 - horaInicioPeriodoNoturno1);
                                                    entradaNaoFechada = false;
                                                }
                                                else
                                                {
                                                    totalHorasNoturnas = totalHorasNoturnas + (horaFimPeriodoNoturno1 - movimentoInicioJornada);
                                                    entradaNaoFechada = false;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (movimentoInicioJornada < horaInicioPeriodoNoturno1)
                                            {
                                                totalHorasNoturnas = totalHorasNoturnas + (dtDate - (horaInicioPeriodoNoturno1));
                                                entradaNaoFechada = false;
                                            }
                                            else
                                            {
                                                totalHorasNoturnas = totalHorasNoturnas + (dtDate - (movimentoInicioJornada));
                                                entradaNaoFechada = false;
                                            }
                                        }
                                    }

                                    // If the exit added no evening time and the flag is still set,
                                    // time from the entry to the morning night end is added. For
                                    // example, entry D 04:00 and exit D 09:00 with an end of 07:00
                                    // add 3h.
                                    if (entradaNaoFechada)
                                    {
                                        DateTime useddate2 = horaFimPeriodoNoturno1.AddDays(-1);
                                        if (movimentoInicioJornada < useddate2)
                                        { //verifica se os movimentos dizem respeito a periodos diferentes, por exemplo, horas noturnas de jornada diferente                                        
                                            totalHorasNoturnas = totalHorasNoturnas + (useddate2 - movimentoInicioJornada);
                                        }
                                        entradaNaoFechada = false;
                                    }

                                }
                            }
                        }

                        // More than 55 leftover minutes round up to the next hour, because only
                        // the Hours component (0 to 23) is exported. For example, 3h56 exports 4
                        // and 3h50 exports 3.
                        if (totalHorasNoturnas.Minutes > 55)
                        {
                            totalHorasNoturnas = totalHorasNoturnas + new TimeSpan(1, 0, 0);
                        }

                        // Days with less than one whole hour, after rounding, produce no row.
                        if (totalHorasNoturnas.Hours > 0)
                        {
                            // The employee record is read again for each exported day, to get its
                            // number and the "name" column.
                            DataTable dt2 = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployee, false);
                            if (dt2 != null && dt2.Rows.Count > 0)
                            {

                                string strEmplNum = dt2.Rows[0]["rhEmployeeNumber"].ToString().Trim();
                                if (dt2.Rows[0]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                                {
                                    strEmplNum = dt2.Rows[0]["number"].ToString();
                                }

                                //adicionar novo row na tabela que vai ser usada para gerar o ficheiro 
                                this._finalresult15.Rows.Add();
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Numero"] = strEmplNum;
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Funcionario"] = dt2.Rows[0]["name"];
                                // Night rows use the visited day's DateTime text as their date and
                                // the fixed code "TS05".
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Data"] = dtIntervalo.ToString();
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Codigo"] = "TS05";
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Duracao"] = totalHorasNoturnas.Hours.ToString().Replace('.', ',');
                                this._finalresult15.Rows[this._finalresult15.Rows.Count - 1]["Horas"] = "H";

                            }
                        }

                        // The loop advances by one day. Its time part does not matter because the
                        // loop condition compares dates.
                        dtIntervalo = dtIntervalo.AddDays(1);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here stops the night calculation for the remaining days of this
                // employee.
                Shared.Log.Error("Adding nightHours Dynamics", ex);
            }

            #endregion

        }


        /// <summary>
        /// Create handler. It works only on rows already in the session table, so an empty table
        /// shows an alert and no file is written.
        /// </summary>
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            if (_finalresult15.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error", "");
                return;
            }

            BuildConfFile1();
        }

        #region Export graphic

        /// <summary>
        /// Writes one line per result row, in the form number;code;ddMMyyyy;duration;H, into the
        /// downloads folder. It then opens the file's URL in a new browser window and shows a
        /// success alert. For example, a night row can look like 00042;TS05;ddMMyyyy;4;H.
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {

                StreamWriter w = null;

                //--------------------------------------------------
                // Log de Auditoria - Iniciar página/ação-----------
                var strPT_Info = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Dynamics Nav");
                var strEN_Info = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Dynamics Nav");
                var strFR_Info = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Dynamics Nav");
                var strES_Info = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Dynamics Nav");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", strPT_Info, strEN_Info, strFR_Info, strES_Info, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                //--------------------------------------------------


                string fileName = "Dynamics" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";
                // The file name is made of a timestamp to the minute plus a 32-digit "N" GUID, so
                // names stay unique within the same minute. Type 1 adds the extra-hours text
                // without spaces as a prefix, type 2 adds the absences text, and types 0 and 3 add
                // no prefix.
                switch (Convert.ToInt32(ASPxRadioButtonList1.Value))
                {
                    case 1:
                        fileName = Resx.ExtraHrs.Replace(" ", "") + fileName;
                        break;
                    case 2:
                        fileName = Resx.Absences + fileName;
                        break;
                    default:
                        break;
                }


                // File.CreateText creates the file, or overwrites it if it exists, under the
                // configured downloads folder.
                string path = Path.Combine(TimeTrackLogic.DownloadsPath, fileName);

                // Create File 
                w = File.CreateText(path);
                try
                {
                    string info;


                    // The grid's source is the session table, which Page_Load binds on every
                    // postback. Duration is read from it by the same row index as the other
                    // columns.
                    DataTable dt = (DataTable)ASPxGridView1.DataSource;
                    string strTemp, stb2, stb3, stb3b;
                    for (int i = 0; i < _finalresult15.Rows.Count; i++)
                    {


                        // The number is left-padded with zeros to five characters, so "42" becomes
                        // "00042". Longer numbers are kept as they are.
                        strTemp = _finalresult15.Rows[i]["Numero"].ToString();
                        while (strTemp.Length < 5)
                        {
                            strTemp = "0" + strTemp;
                        }
                        info = strTemp;
                        info += ";";
                        stb2 = _finalresult15.Rows[i]["Codigo"].ToString();
                        info += stb2 + ";";
                        stb3 = _finalresult15.Rows[i]["Data"].ToString();
                        info += DateBuilder(stb3) + ";";
                        stb3b = dt.Rows[i]["Duracao"].ToString();
                        // After formatting, every ".00" or ",00" is removed and the remaining
                        // commas become points. So "8,00" gives "8", and "1,50" gives "1.50".
                        stb3b = Utils.FormatQuantity(stb3b);
                        stb3b = stb3b.Replace(".00", "");
                        stb3b = stb3b.Replace(",00", "");
                        info += stb3b.Replace(",", ".") + ";";
                        info += _finalresult15.Rows[i]["Horas"].ToString();

                        w.WriteLine(info);
                        info = string.Empty;
                    }

                    //Abrir Ficheiro
                    FileInfo fi = new FileInfo(path);

                    if (fi.Exists)
                    {
                        // The link is the downloads base URL plus the file name, opened in a new
                        // window by a startup script once the page renders.
                        string link = $"{TimeTrackLogic.DownloadsUrl}{fi.Name}";

                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + link + "','_blank');", true);
                    }

                    ShowAlertBox(Resx.FileCreatedSuccess, "Success", "");

                    dt?.Dispose();
                }
                catch (Exception ex)
                {
                    // Errors while writing lines are logged and reported. The writer is still
                    // closed below, so a partial file can remain.
                    Shared.Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(Resx.ErrorCreatingFile, "Error", "");
                }

                // Closing flushes the buffered lines to disk. It runs before the response reaches
                // the browser, so the opened link serves the finished file.
                if (w != null)
                    w.Close();


            }
            catch (Exception ex)
            {
                // The outer catch covers failures in the audit, the naming or the file creation,
                // before any writer exists.
                Shared.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Resx.ErrorCreatingFile, "Error", "");
            }
        }

        /// <summary>
        /// Parses the stored date text with the current culture and returns it as ddMMyyyy. Day and
        /// month are padded to two digits, so day 5 of month 3 gives "0503" followed by the year.
        /// </summary>
        private string DateBuilder(string Date)
        {
            DateTime dtDate = Convert.ToDateTime(Date.ToString());

            string strTempDay = dtDate.Day.ToString();
            if (strTempDay == string.Empty) { strTempDay = "  "; }
            if (strTempDay.Length == 1) { strTempDay = "0" + dtDate.Day.ToString(); }

            string strTempMonth = dtDate.Month.ToString();
            if (strTempMonth == string.Empty) { strTempMonth = "  "; }
            if (strTempMonth.Length == 1) { strTempMonth = "0" + dtDate.Month.ToString(); }

            string strTempYear = dtDate.Year.ToString();
            if (strTempYear == string.Empty) { strTempYear = "  "; }
            return strTempDay + strTempMonth + strTempYear;
        }

        #endregion

        #endregion


    }
}
