/*
 * Builds an export of extra hours, absences and vacations for the employees chosen in a selection
 * tree over a date range, shows it in a grid and writes it to a downloadable text file. Consult
 * runs ButtonImport_Click, which checks the inputs, empties both result tables and calls loadData.
 * loadData calls AddEmployeeExtraHoursAbsencesAndVacations once per employee, and that method,
 * with calcVacationsDaysToExport for single vacation days, adds each row to a coded table and to a
 * translated copy for the grid. Both tables are kept in session state, so they are still there on
 * the later postback when Create runs. Create runs ButtonCreate_Click and then BuildConfFile1,
 * which may first move absence dates onto the working days from GetAvailableWorkDays through
 * ProcessFinalResultToExportAbsences, then writes the coded table to a file and opens its download
 * link. Page views, consults and created files are recorded with addSystemAudit in four languages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;
using DevExpress.Web;

namespace time.track_portal.ImportExport
{
    /// <summary>
    /// Page code-behind built on BasePageExtended, which supplies ValidateUserAccess, ShowAlertBox,
    /// TimeTrackLogic and the breadcrumb and menu helpers used here. ASP.NET fills the protected
    /// control fields from the page markup by matching ID, so renaming one needs the same change in
    /// the markup.
    /// </summary>
    public class Wintouch : BasePageExtended
    {
        /// <summary>
        /// Coded result rows, kept in session under "_finalresult" so that the rows built by
        /// Consult are still there when ButtonCreate_Click runs. The getter casts whatever the key
        /// holds and returns null until BuildFinalTable has stored a table for this session. The
        /// setter uses Session.Add, which replaces any table already stored under the key.
        /// generateFile receives this table, and ProcessFinalResultToExportAbsences changes its
        /// dates in place.
        /// </summary>
        public DataTable _finalresult { get { return (DataTable)Session["_finalresult"]; } set { Session.Add("_finalresult", value); } }
        /// <summary>
        /// Grid copy of the same rows, also in session, under its own key. It holds the translated
        /// texts (Sim/Não, Dias/Horas), Page_Load rebinds it to ASPxGridView1 on every postback,
        /// and it is never written to the file.
        /// </summary>
        public DataTable _finalresultForm { get { return (DataTable)Session["_finalresultForm"]; } set { Session.Add("_finalresultForm", value); } }
        /// <summary>
        /// Page instances last for one request, so this field starts empty on each postback.
        /// BuildConfFile1 assigns it again right before generateFile.
        /// </summary>
        private time.track.logic.Primavera primavera;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ButtonImport;
        protected ASPxLabel ASPxLabel2;
        /// <summary>
        /// Employee picker. ButtonImport_Click counts TreeDeps.GetSelectedNodes to block an empty
        /// choice, loadData takes the employees from GetSelectedNodesReport, and DdNodes.Text goes
        /// into the consult audit text.
        /// </summary>
        protected SelectionTree SelectionTree;
        protected ASPxLabel ASPxLabel5;
        /// <summary>
        /// Start of the chosen range. Its Date, cut to the day, is the lower bound for every query
        /// and for clipping vacations. Consult stores it in EmployeeDetails.StartDateFilters, and
        /// Page_Load reads it back from there on a first load.
        /// </summary>
        protected ASPxDateEdit ASPxDateEdit1;
        protected ASPxLabel ASPxLabel1;
        /// <summary>
        /// End of the chosen range. Queries run to 23:59:59 of this day, vacation days are kept up
        /// to it, and grouped absences are dated with it. Consult stores it in EndDateFilters.
        /// </summary>
        protected ASPxDateEdit ASPxDateEdit2;
        protected ASPxLabel ASPxLabel3;
        /// <summary>
        /// Export type. AddEmployeeExtraHoursAbsencesAndVacations reads its Value as text and
        /// BuildConfFile1 reads it as a number, while the month option and the redistribution test
        /// SelectedIndex 2. Item values and item positions must therefore stay matched.
        /// </summary>
        protected ASPxRadioButtonList ASPxRadioButtonList1;
        /// <summary>
        /// When checked, absences with certain reason codes and vacation days get an extra F40 row
        /// right after their own row. The thresholds differ: the absence duration must be over 3,
        /// the vacation day length over 4.
        /// </summary>
        protected ASPxCheckBox ASPxCheckBoxCreate;
        /// <summary>
        /// Sends vacation rows in days instead of hours: Duracao becomes "1" or "0,5" and Horas
        /// becomes "0". It has no effect on extra-hours or absence rows.
        /// </summary>
        protected ASPxCheckBox ASPxCheckBoxExportHolidays;
        /// <summary>
        /// Collects absences whose reason has groupOnExport set into one row per reason, instead of
        /// one row per record.
        /// </summary>
        protected ASPxCheckBox ASPxCheckBoxGroupAbsences;
        /// <summary>
        /// Sets the meal-subsidy flag to 1 on every vacation row and on its F40 row. When unchecked
        /// the flag is 0.
        /// </summary>
        protected ASPxCheckBox ASPxCheckBoxDiscountMealVacations;
        /// <summary>
        /// Month option, enabled only for the absences export. When checked, BuildConfFile1 moves
        /// absence dates onto working days of the month and year chosen in the two combo boxes
        /// below.
        /// </summary>
        protected ASPxCheckBox ASPxCheckBoxMonthToExport;
        protected ASPxLabel ASPxLabelMonth;
        /// <summary>
        /// BuildConfFile1 takes SelectedIndex + 1 as the month number, so index 0 gives 1 and index
        /// 11 gives 12.
        /// </summary>
        protected ASPxComboBox ASPxComboBoxMonth;
        protected ASPxLabel ASPxLabelYear;
        /// <summary>
        /// BuildConfFile1 turns SelectedIndex into a year by adding the current year minus 10, so
        /// index 9 gives last year and index 12 gives the year two ahead of this one.
        /// </summary>
        protected ASPxComboBox ASPxComboBoxYear;
        /// <summary>
        /// Shows _finalresultForm. Page_Load rebinds it on each postback, and ButtonImport_Click
        /// binds it again after a Consult.
        /// </summary>
        protected ASPxGridView ASPxGridView1;
        protected ASPxButton ButtonCreate;

        /// <summary>
        /// Runs on every request. After the access check it sets the control texts. On the first
        /// request it also records a page-view audit, fills in the dates, fills the combos and
        /// creates empty tables. On postbacks it only rebinds the grid from session.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Access is allowed on cloud installs or when the licence has the exportation module.
            // If the check fails, the page stops loading.
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false)))
                return;
            // Placed before the first-load test so the texts are also set on postbacks. The audit
            // in ButtonImport_Click reads ASPxCheckBoxCreate.Text, which is set here.
            loadLanguageResources();
            // True only on the initial request, which is neither a full postback nor a callback.
            if (!IsCallback && !IsPostBack)
            {
                // Four audit texts, one per language, built from the same two resource keys. The
                // second key fills the placeholder of the first.
                var str = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("PrimaveraManagementSoftware", "PT"));
                var str2 = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("PrimaveraManagementSoftware", "EN"));
                var str3 = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("PrimaveraManagementSoftware", "FR"));
                var str4 = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("PrimaveraManagementSoftware", "ES"));
                // The first argument is the same fixed string in every audit call on this page.
                // The last argument is the current user's id as text.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", str, str2, str3, str4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
                // The dates come from the filter values that ButtonImport_Click stores after a
                // valid Consult, so they show the last range stored there.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                // Calls BuildFinalTable, which replaces both session tables with empty ones. A
                // fresh load therefore drops the results of any earlier Consult in this session.
                LoadInitialData();
                // This instance is not the one used to write the file, because BuildConfFile1
                // creates its own.
                primavera = new time.track.logic.Primavera();
            }
            else
            {
                // On postbacks the grid is rebound from the stored table. Without this, it would
                // lose its rows between Consult and Create.
                if (_finalresultForm != null)
                {
                    ASPxGridView1.DataSource = _finalresultForm;
                    ASPxGridView1.DataBind();
                }
            }
        }

        #region Methods
        /// <summary>
        /// Sets the breadcrumb, the menu state, the grid texts and the labels from Resx on every
        /// request. The radio list is indexed 0 to 3 directly, so it must hold at least four items
        /// or this throws.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "Wintouch");
            SetActiveMenuItems("ParentImportExport", "Wintouch");
            ConfigureGridResources(ASPxGridView1);
            // The header shows a fixed text, not a resource.
            PageHeaderLabel.Text = "Wintouch";
            ASPxLabel3.Text = Resx.ExportType + ":";
            ASPxRadioButtonList1.Items[0].Text = Resx.AllM;
            ASPxRadioButtonList1.Items[1].Text = Resx.ExtraHours;
            ASPxRadioButtonList1.Items[2].Text = Resx.Absences;
            ASPxRadioButtonList1.Items[3].Text = Resx.Vacations;
            // This is a fixed text, not a Resx entry, so it reads the same in every language,
            // including inside all four audit messages built in ButtonImport_Click.
            ASPxCheckBoxCreate.Text = "Criar ausência F40 em caso de férias/ausências";
            ASPxCheckBoxMonthToExport.Text = Resx.SetMonthForExport;
            ASPxLabelMonth.Text = Resx.Month + ":";
            ASPxLabelYear.Text = Resx.Year + ":";
            ASPxLabel1.Text = Resx.EndDate + ":";
            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.Employees + ":";
            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;
        }
        /// <summary>
        /// Fills the month and year combos with their defaults and creates both result tables. It
        /// is called only on the first request.
        /// </summary>
        private void LoadInitialData()
        {
            // Clearing first stops the items from doubling if this runs again on the same control.
            ASPxComboBoxMonth.Items.Clear();
            ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
            // The month list is expected to start at January, so Now.Month - 1 selects the current
            // month.
            ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;

            // BuildConfFile1 gets the year from the selected position, not from the item text. The
            // item text is used only in the audit message.
            ASPxComboBoxYear.Items.Clear();
            ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);
            // Index 10 is the current year, matching the year arithmetic in BuildConfFile1.
            ASPxComboBoxYear.SelectedIndex = 10;
            // Runs last, so the grid and file code find tables with the expected columns in
            // session.
            BuildFinalTable();
        }
        /// <summary>
        /// Creates two tables of ten string columns each: the export table and the grid table. Both
        /// start with no rows. ButtonImport_Click later clears rows without touching the columns.
        /// </summary>
        private void BuildFinalTable()
        {
            // Both tables are created again here, which clears any earlier results. Their columns
            // must stay in the same order, because rows are copied between them by ItemArray.
            _finalresult = new DataTable();
            _finalresultForm = new DataTable();
            // ProcessFinalResultToExportAbsences reads these columns by name ("HorasFaltas",
            // "Funcionario", "Codigo", "Duracao", "Data"), and generateFile receives the whole
            // table.
            _finalresult.Columns.Add("HorasFaltas", typeof(string));
            _finalresult.Columns.Add("Funcionario", typeof(string));
            _finalresult.Columns.Add("Data", typeof(string));
            _finalresult.Columns.Add("Codigo", typeof(string));
            _finalresult.Columns.Add("Duracao", typeof(string));
            _finalresult.Columns.Add("Horas", typeof(string));
            _finalresult.Columns.Add("Subs.Alimentacao", typeof(string));
            _finalresult.Columns.Add("Subs.Turno", typeof(string));
            _finalresult.Columns.Add("ExcluiEstatisticas", typeof(string));
            _finalresult.Columns.Add("ExcluiProcessamento", typeof(string));

            // The grid translation steps use the "Sub." names below. Writing a "Subs." name to
            // this table would throw, because the DataRow indexer rejects unknown column names.
            _finalresultForm.Columns.Add("HorasFaltas", typeof(string));
            _finalresultForm.Columns.Add("Funcionario", typeof(string));
            _finalresultForm.Columns.Add("Data", typeof(string));
            _finalresultForm.Columns.Add("Codigo", typeof(string));
            _finalresultForm.Columns.Add("Duracao", typeof(string));
            _finalresultForm.Columns.Add("Horas", typeof(string));
            _finalresultForm.Columns.Add("Sub.Alimentacao", typeof(string));
            _finalresultForm.Columns.Add("Sub.Turno", typeof(string));
            _finalresultForm.Columns.Add("ExcluiEstatisticas", typeof(string));
            _finalresultForm.Columns.Add("ExcluiProcessamento", typeof(string));

        }
        #endregion

        #region "Events"
        /// <summary>
        /// Keeps the month and year combos enabled exactly when the month option is checked. The
        /// radio handler also calls this method directly, so it must only read control state and
        /// not depend on sender or e.
        /// </summary>
        protected void ASPxCheckBoxMonthToExport_CheckedChanged(object sender, EventArgs e)
        {
            if (ASPxCheckBoxMonthToExport.Checked)
            {
                ASPxComboBoxMonth.Enabled = true;
                ASPxComboBoxYear.Enabled = true;
            }
            else
            {
                ASPxComboBoxMonth.Enabled = false;
                ASPxComboBoxYear.Enabled = false;
            }
        }
        protected void ASPxRadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the absences export can be spread over a month. Any other choice unchecks and
            // disables that option, and then re-syncs the month and year boxes.
            if (ASPxRadioButtonList1.SelectedIndex == 2)//Se é ausência
            {
                // Enabling alone leaves Checked as it was, so the combos follow whatever the
                // checkbox already holds.
                ASPxCheckBoxMonthToExport.Enabled = true;
                ASPxCheckBoxMonthToExport_CheckedChanged(sender, e);
            }
            else
            {
                ASPxCheckBoxMonthToExport.Checked = false;
                ASPxCheckBoxMonthToExport.Enabled = false;
                ASPxCheckBoxMonthToExport_CheckedChanged(sender, e);
            }
        }
        /// <summary>
        /// Consult: checks the inputs, stores the dates, rebuilds the rows for every selected
        /// employee, records an audit of the options and binds the grid. Both early exits leave the
        /// previous rows in the tables, and Page_Load has already rebound them to the grid.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Validation happens before the filters are saved, so invalid dates never replace the
            // stored filter dates.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                // Reached only when the end is strictly before the start. A one-day range, where
                // both dates are equal, passes.
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }
            // Only the count matters here. The employee ids come from GetSelectedNodesReport in
            // loadData.
            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }
            // Stored only after both checks pass. Page_Load reads these values on the next first
            // load.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            // Earlier results are cleared so that a new Consult does not add to the previous rows.
            _finalresult.Clear();
            // Clear drops the rows but keeps the columns from BuildFinalTable, which the row
            // writes in loadData need.
            _finalresultForm.Clear();
            // Fills both tables row by row. Failures inside are logged per section and do not stop
            // the Consult.
            loadData();
            
            // Each checked option adds its text and " ; " to all four messages. For example, with
            // only the F40 option checked, every message is that checkbox text followed by " ; ".
            // The group-absences and meal-discount options are not recorded.
            string auditMessagePT = "";
            string auditMessageEN = "";
            string auditMessageFR = "";
            string auditMessageES = "";
            if (ASPxCheckBoxCreate.Checked)
            {
                auditMessagePT = auditMessagePT + ASPxCheckBoxCreate.Text + " ; ";
                auditMessageEN = auditMessageEN + ASPxCheckBoxCreate.Text + " ; ";
                auditMessageFR = auditMessageFR + ASPxCheckBoxCreate.Text + " ; ";
                auditMessageES = auditMessageES + ASPxCheckBoxCreate.Text + " ; ";
            }
            // The control text is used as it is, so the same wording goes into all four languages.
            if (ASPxCheckBoxExportHolidays.Checked)
            {
                auditMessagePT = auditMessagePT + ASPxCheckBoxExportHolidays.Text + " ; ";
                auditMessageEN = auditMessageEN + ASPxCheckBoxExportHolidays.Text + " ; ";
                auditMessageFR = auditMessageFR + ASPxCheckBoxExportHolidays.Text + " ; ";
                auditMessageES = auditMessageES + ASPxCheckBoxExportHolidays.Text + " ; ";
            }
            if (ASPxCheckBoxMonthToExport.Checked)
            {
                // Here each language gets its own resource text.
                auditMessagePT = auditMessagePT + Shared.Rm_GetString("SetMonthForExport", "PT") + " ; ";
                auditMessageEN = auditMessageEN + Shared.Rm_GetString("SetMonthForExport", "EN") + " ; ";
                auditMessageFR = auditMessageFR + Shared.Rm_GetString("SetMonthForExport", "FR") + " ; ";
                auditMessageES = auditMessageES + Shared.Rm_GetString("SetMonthForExport", "ES") + " ; ";
            }
            // The audit text includes the month and year only when the month option is checked.
            if (!ASPxCheckBoxMonthToExport.Checked)
            {
                // The arguments, in order, are the software name, the chosen export type text, the
                // option list, the selected-employee text and both dates as shown in the date
                // boxes.
                string str = string.Format(Shared.Rm_GetString("ConsultPrimavera", "PT"), Shared.Rm_GetString("PrimaveraManagementSoftware", "PT"), ASPxRadioButtonList1.SelectedItem.Text, auditMessagePT, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string str2 = string.Format(Shared.Rm_GetString("ConsultPrimavera", "EN"), Shared.Rm_GetString("PrimaveraManagementSoftware", "EN"), ASPxRadioButtonList1.SelectedItem.Text, auditMessageEN, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string str3 = string.Format(Shared.Rm_GetString("ConsultPrimavera", "FR"), Shared.Rm_GetString("PrimaveraManagementSoftware", "FR"), ASPxRadioButtonList1.SelectedItem.Text, auditMessageFR, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string str4 = string.Format(Shared.Rm_GetString("ConsultPrimavera", "ES"), Shared.Rm_GetString("PrimaveraManagementSoftware", "ES"), ASPxRadioButtonList1.SelectedItem.Text, auditMessageES, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", str, str2, str3, str4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
            }
            else
            {
                // Same as above, with the month and year item texts added after the option list.
                string str = string.Format(Shared.Rm_GetString("ConsultPrimaveraMonth", "PT"), Shared.Rm_GetString("PrimaveraManagementSoftware", "PT"), ASPxRadioButtonList1.SelectedItem.Text, auditMessagePT, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string str2 = string.Format(Shared.Rm_GetString("ConsultPrimaveraMonth", "EN"), Shared.Rm_GetString("PrimaveraManagementSoftware", "EN"), ASPxRadioButtonList1.SelectedItem.Text, auditMessageEN, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string str3 = string.Format(Shared.Rm_GetString("ConsultPrimaveraMonth", "FR"), Shared.Rm_GetString("PrimaveraManagementSoftware", "FR"), ASPxRadioButtonList1.SelectedItem.Text, auditMessageFR, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string str4 = string.Format(Shared.Rm_GetString("ConsultPrimaveraMonth", "ES"), Shared.Rm_GetString("PrimaveraManagementSoftware", "ES"), ASPxRadioButtonList1.SelectedItem.Text, auditMessageES, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", str, str2, str3, str4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
            }
            // The message is shown, but the empty table is still bound, so the grid clears.
            if (_finalresultForm.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
            }
            // The grid shows the translated table. The coded table stays in session for Create.
            ASPxGridView1.DataSource = _finalresultForm;
            ASPxGridView1.DataBind();
        }
        /// <summary>
        /// Calls the row builder once per selected employee, in list order. All rows of one
        /// employee are therefore next to each other, in the order extra hours, single absences,
        /// grouped absences, vacations.
        /// </summary>
        private void loadData()
        {
            List<time.track.logic.Dtos.EmployeeReportDto> listEmployeesSelected = SelectionTree.GetSelectedNodesReport();

            foreach (time.track.logic.Dtos.EmployeeReportDto drNode1 in listEmployeesSelected)
            {
                // The id is passed as a string because every DbMethods call below takes the
                // employee id as a string.
                AddEmployeeExtraHoursAbsencesAndVacations(drNode1.IdEmployees.ToString());
            }

        }
        /// <summary>
        /// Adds the export rows for one employee to both tables. _finalresult holds the payroll
        /// codes, and _finalresultForm holds the same row translated for the grid. Each section has
        /// its own try block, so a failure in one of extra hours, absences or vacations is logged
        /// and the other sections still run.
        /// </summary>
        private void AddEmployeeExtraHoursAbsencesAndVacations(string idEmployee)
        {
            // Set once, by the first test, and used again by the absence and vacation sections. If
            // that first test fails, it stays false for all three sections.
            bool jump = false;
            //Horas
            try
            {
                // Value "0" means "all". jump then switches on all three sections below.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {

                    jump = true;
                }
                // Extra hours run for type "1" or for all.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 || jump)
                {//Horas Extras
                    DataTable dtExtra = null;
                    // The end date is pushed to 23:59:59 of the chosen day, so records on the last
                    // day are included. For example, 31 Jan becomes 31 Jan 23:59:59.
                    dtExtra = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");

                    // A null or empty table adds nothing for this employee.
                    if (dtExtra != null && dtExtra.Rows.Count > 0)
                    {
                        // The default of 0 turns off the threshold. A missing or unparsable
                        // parameter also leaves it at 0, because the error is only logged.
                        int minExtraHoursToExport = 0;
                        // This inner try stops a bad parameter from ending the extra-hours
                        // section. It only logs the error.
                        try
                        {                           
                            // Each parameter row has a "name" and a "value". When
                            // "minExtraHoursToExport" appears more than once, the last one wins.
                            DataTable dtparameters = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if (dtparameters != null && dtparameters.Rows.Count > 0)
                            {
                                for (int j = 0; j < dtparameters.Rows.Count; j++)
                                {
                                    if (dtparameters.Rows[j]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        // A value that is not a whole number makes Convert throw.
                                        // The loop stops there, and the threshold keeps what it
                                        // already held: 0 or an earlier match.
                                        minExtraHoursToExport = Convert.ToInt32(dtparameters.Rows[j]["value"]);
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            time.track.utils.Shared.Log.Error("", ex);
                        }

                        // Each approved record becomes its own export row. Records are not merged
                        // by day.
                        for (int i = 0; i < dtExtra.Rows.Count; i++)
                        {
                            // The HR number is trimmed, but the fallback "number" is used as
                            // stored, without trimming.
                            string funcionario = dtExtra.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                            // When the HR number is blank, the extra-hours row falls back to the
                            // internal employee number. Absences and vacations skip such rows
                            // instead.
                            if (dtExtra.Rows[i]["rhEmployeeNumber"].ToString().Trim() == String.Empty)
                            {
                                funcionario = dtExtra.Rows[i]["number"].ToString();
                            }
                            // dateOfProccess picks the day for the approval lookup. The exported
                            // date is the separate "date" column.
                            DateTime dtpro = Convert.ToDateTime(dtExtra.Rows[i]["dateOfProccess"]);
                            // The work resume is fetched once per record, for that single day from
                            // 00:00 to 23:59:59. Two records on the same day each run their own
                            // query.
                            DataTable workResume = TimeTrackLogic.Logic.DbMethods.GetWorkResume(dtpro.Date, dtpro.Date.AddDays(1).AddSeconds(-1), idEmployee, "", false, false, false, false, false);
                            // A record is exported only when its type is set to ignore approval,
                            // or when the first work-resume row for that day shows the extra hours
                            // as approved.
                            if (SharedUtils.IsTypeExtraHoursToIgnoreApproved(dtExtra.Rows[i]["idTypeExtraHours"].ToString()) || (workResume != null && workResume.Rows.Count > 0 && Convert.ToBoolean(workResume.Rows[0]["extraHoursAproved"])))
                            {
                                // Without a threshold, or if the threshold step fails, the
                                // quantity goes out as its raw text, with no rounding and no comma
                                // swap. Absence and vacation durations are formatted differently.
                                string duracao = dtExtra.Rows[i]["quantity"].ToString();
                                // The threshold is taken off each record. With quantity 3 and
                                // minimum 2, "1.00" is exported in the current culture's format. A
                                // quantity equal to or below the minimum is dropped.
                                if (minExtraHoursToExport > 0)
                                {
                                    try
                                    {
                                        double duracaoToConvert = SharedUtils.GetDouble(dtExtra.Rows[i]["quantity"], 0);
                                        if (minExtraHoursToExport > duracaoToConvert)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            double remaining = duracaoToConvert - minExtraHoursToExport;
                                            if (remaining > 0)
                                            {
                                                duracao = string.Format("{0:0.00}", remaining);
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    catch (Exception e2)
                                    {
                                        // On a conversion failure the record is still exported,
                                        // with the raw quantity.
                                        time.track.utils.Shared.Log.Error("", e2);
                                    }

                                }
                                // Rows.Add with no values adds an empty row, which is then filled
                                // field by field through the last index.
                                _finalresult.Rows.Add();
                                // Type marker: "H" is used only for extra-hours rows. Absence,
                                // vacation and F40 rows all use "F".
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "H";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = funcionario;
                                // The source value is stored in a string column, so from here on
                                // it is kept as text.
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = dtExtra.Rows[i]["date"];
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = dtExtra.Rows[i]["code"];
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = duracao;
                                // Horas "1" means the duration is in hours, and "0" means days.
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "1";//Indica Horas
                                // Extra-hours rows never carry either subsidy flag.
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";//Apenas Contabilizar
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";//Contabilizar e Calcular

                                // The row is copied by position into the grid table. Both tables
                                // need the same column order, even though the subsidy columns are
                                // named "Subs." in one and "Sub." in the other.
                                _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);



                                // In the grid, a code of "0" is shown as "Sim" and anything else
                                // as "Não". For Horas, "0" is shown as "Dias" and "1" as "Horas".
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                                {
                                    // All four flags are "0" on extra-hours rows, so the grid
                                    // shows "Sim" for Sub.Alimentacao, Sub.Turno,
                                    // ExcluiEstatisticas and ExcluiProcessamento, and "Horas" for
                                    // Horas.
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and moves on. Rows already added for this employee stay in both tables.
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodExtraHours Primavera Soft", ex);
            }

            try
            {
                // Absences run for type "2" or for all.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 || jump)
                {//Ausências
                    // Groups absences per idReason when grouping is checked and the reason is
                    // marked groupOnExport. The tuple holds the summed time, the HR number of the
                    // first row and the reason code.
                    Dictionary<string, Tuple<TimeSpan, string, string>> tupleDictionary = new Dictionary<string, Tuple<TimeSpan, string, string>>();
                    // Each record is read for its hours, minutes, reason id and code, start and
                    // end dates, and the groupOnExport and exportedInDays flags.
                    DataTable dtAusencias = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                    if (dtAusencias != null && dtAusencias.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtAusencias.Rows.Count; i++)
                        {
                            // Absences without an HR number are not exported at all.
                            if (dtAusencias.Rows[i]["rhEmployeeNumber"].ToString().Trim() == String.Empty)
                            {
                                continue;
                            }
                            // Both the checkbox and the reason flag must be set. A null flag makes
                            // Convert.ToBoolean throw, and the catch below then ends the absence
                            // section for this employee, grouped totals included.
                            if (ASPxCheckBoxGroupAbsences.Checked && Convert.ToBoolean(dtAusencias.Rows[i]["groupOnExport"]))
                            {
                                // Worked example: two records with the same reason, 3h30 and 2h00,
                                // add up to 5h30, which is 330 minutes. That passes the 240-minute
                                // test and goes out as "5,5" hours.
                                if (tupleDictionary.ContainsKey(dtAusencias.Rows[i]["idReason"].ToString()))
                                {
                                    // Tuples cannot be changed, so the entry is replaced by a new
                                    // one with the new sum and with the HR number and code of the
                                    // first row.
                                    tupleDictionary[dtAusencias.Rows[i]["idReason"].ToString()] = new Tuple<TimeSpan, string, string>(tupleDictionary[dtAusencias.Rows[i]["idReason"].ToString()].Item1.Add(new TimeSpan(Convert.ToInt32(dtAusencias.Rows[i]["hours"]), Convert.ToInt32(dtAusencias.Rows[i]["minutes"]), 0)), tupleDictionary[dtAusencias.Rows[i]["idReason"].ToString()].Item2, tupleDictionary[dtAusencias.Rows[i]["idReason"].ToString()].Item3);
                                }
                                else
                                {
                                    tupleDictionary.Add(dtAusencias.Rows[i]["idReason"].ToString(), new Tuple<TimeSpan, string, string>(new TimeSpan(Convert.ToInt32(dtAusencias.Rows[i]["hours"]), Convert.ToInt32(dtAusencias.Rows[i]["minutes"]), 0), dtAusencias.Rows[i]["rhEmployeeNumber"].ToString(), dtAusencias.Rows[i]["codeReason"].ToString()));
                                }
                            }
                            else
                            {

                                // Absences that are not grouped get one row each.
                                _finalresult.Rows.Add();
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = dtAusencias.Rows[i]["rhEmployeeNumber"];
                                // Absences are dated by their end date.
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = dtAusencias.Rows[i]["endDate"];
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = dtAusencias.Rows[i]["codeReason"];
                                // Hours and minutes become a TimeSpan. For example, 7 and 30 give
                                // 7.5 hours before any conversion to days.
                                TimeSpan timespan = new TimeSpan(Convert.ToInt32(dtAusencias.Rows[i]["hours"]), Convert.ToInt32(dtAusencias.Rows[i]["minutes"]), 0);
                                double duracao = Math.Round(timespan.TotalHours, 2);
                                // The default is midnight today. Only its hour and minute are read
                                // later.
                                var startOfTodayTime = DateTime.Now.Date;
                                // The daily minimum work time is taken from the schedule on the
                                // absence start date. Without a schedule, the value stays at
                                // today's midnight, which has hour and minute 0.
                                bool haveSchedule = TimeTrackLogic.Logic.Core.HasEmployeeSchedule(dtAusencias.Rows[i]["idEmployee"].ToString(), Convert.ToDateTime(dtAusencias.Rows[i]["startDate"]), out DataTable dtSchedule, out _, out _);
                                if (haveSchedule)
                                {
                                    // Only row 0 of the schedule is read, and only the hour and
                                    // minute of minWorkHours are used.
                                    startOfTodayTime = Convert.ToDateTime(dtSchedule.Rows[0]["minWorkHours"]);
                                }
                                // Hours are the default unit. The exportedInDays flag switches the
                                // row to days.
                                string horas = "1";
                                // Exported in days, a full scheduled day counts as 1. Otherwise
                                // the absence is a fraction of the scheduled day: 4h against an 8h
                                // day gives 0.5. Without a schedule, the value is always 1.
                                if (Convert.ToBoolean(dtAusencias.Rows[i]["exportedInDays"]))
                                {
                                    horas = "0";
                                    duracao = 1;
                                    if (haveSchedule)
                                    {
                                        if (startOfTodayTime.Hour == timespan.Hours && startOfTodayTime.Minute == timespan.Minutes)
                                        {
                                            horas = "0";
                                            duracao = 1;
                                        }
                                        else
                                        {
                                            TimeSpan dayTimespan = new TimeSpan(startOfTodayTime.Hour, startOfTodayTime.Minute, 0);
                                            // Worked example: 6h against a 7h30 day gives 0.8
                                            // after rounding.
                                            duracao = timespan.TotalHours / dayTimespan.TotalHours;
                                            duracao = Math.Round(duracao, 2);
                                        }
                                    }
                                }

                                // The decimal point is replaced by a comma for the file format.
                                // For example, 2.5 becomes "2,5".
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = duracao.ToString().Replace('.', ',');
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = horas;
                                int substitutesFood;
                                // The meal-subsidy flag is set for a whole day in days, or when
                                // the absence time equals the scheduled day.
                                if (horas == "0" && duracao == 1 || (timespan.Hours == startOfTodayTime.Hour && timespan.Minutes == startOfTodayTime.Minute))
                                {
                                    // Without a schedule the day is 00:00, so the second test
                                    // holds only for an absence of zero length. A record in days
                                    // still gets the flag through the first test.
                                    substitutesFood = 1;
                                }
                                else
                                {
                                    substitutesFood = 0;
                                }
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = substitutesFood.ToString();
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";
                                // The grid row copies the export row and then sets type, code,
                                // duration, HR number and date again to the values it already
                                // holds. A change to any of these must be made in both places.
                                _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = dtAusencias.Rows[i]["codeReason"];
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = duracao.ToString().Replace('.', ',');
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = dtAusencias.Rows[i]["rhEmployeeNumber"];
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = dtAusencias.Rows[i]["endDate"];
                                // Absence rows have "0" for ExcluiEstatisticas,
                                // ExcluiProcessamento and Sub.Turno, so those show "Sim".
                                // Sub.Alimentacao shows "Sim" when substitutesFood is 0 and "Não"
                                // when it is 1.
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                                }
                                // Adds an extra F40 row for the listed reason codes when the
                                // duration is over 3. That value is in hours or in days, depending
                                // on the branch above.
                                if (ASPxCheckBoxCreate.Checked && duracao > 3)
                                {
                                    // The codes must match exactly, so case and surrounding spaces
                                    // count.
                                    if (dtAusencias.Rows[i]["codeReason"].ToString() == "F01" || dtAusencias.Rows[i]["codeReason"].ToString() == "F81" || dtAusencias.Rows[i]["codeReason"].ToString() == "F10" || dtAusencias.Rows[i]["codeReason"].ToString() == "F09" || dtAusencias.Rows[i]["codeReason"].ToString() == "F62")
                                    {
                                        // Worked example: an F01 absence of 4 hours in hours mode
                                        // has duration 4, which is over 3, so this row follows it.
                                        // A full day in days mode has duration 1 and gets no F40
                                        // row. The F40 row is in hours, with duration "1", and
                                        // copies the absence's meal flag.
                                        _finalresult.Rows.Add();
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = dtAusencias.Rows[i]["rhEmployeeNumber"];
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = dtAusencias.Rows[i]["endDate"];
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = "F40";
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = "1";
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "1";
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = substitutesFood.ToString();
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                                        _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";
                                        _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = "F40";
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = "1";
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = dtAusencias.Rows[i]["rhEmployeeNumber"];
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = dtAusencias.Rows[i]["endDate"];
                                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                                        }
                                        else
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                                        }
                                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                                        }
                                        else
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                                        }
                                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                                        }
                                        else
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                                        }
                                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                                        }
                                        else
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                                        }
                                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                                        }
                                        else
                                        {
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                                        }
                                    }
                                }


                            }
                        }
                    }
                    // Grouped totals are written after all single absences of this employee, once
                    // the whole absence list has been read.
                    if (tupleDictionary.Count > 0)
                    {
                        foreach (KeyValuePair<string, Tuple<TimeSpan, string, string>> test in tupleDictionary)
                        {
                            // Only groups over 240 minutes, which is 4 hours, are exported.
                            // Shorter totals are dropped. The row is dated at the end of the
                            // chosen period.
                            if (test.Value.Item1.TotalMinutes > 240)
                            {

                                // Grouped rows are always in hours, with both subsidy flags at 0.
                                // They never get an F40 row, whatever the checkbox says.
                                _finalresult.Rows.Add();
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = test.Value.Item2;
                                // The range end, a DateTime, is stored in the string column.
                                // Single absences use the record's endDate instead.
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = ASPxDateEdit2.Date;
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = test.Value.Item3;
                                double duracao = test.Value.Item1.TotalHours;
                                duracao = Math.Round(duracao, 2);
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = duracao.ToString().Replace('.', ',');
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "1";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";
                                _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = test.Value.Item3;
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = duracao.ToString().Replace('.', ',');
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = test.Value.Item2;
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = ASPxDateEdit2.Date;
                                // Translation works as for single absences. With both subsidy
                                // flags at 0, all four flag columns show "Sim".
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                                }

                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                                }
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                                }
                            }
                        }
                    }
                    dtAusencias = null;
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences Primavera Soft", ex);
            }
            try
            {
                // Vacations run for type "3" or for all.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("3") == 0 || jump)
                {//Vacations
                    //function to get vacations
                    DataTable resF = TimeTrackLogic.Logic.DbMethods.getEmployeeVacationsByPeriodToPrimavera(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
                    // Each record is matched to the range by one of the three cases below. Only
                    // the overlap with the range decides which days are exported.
                    if (resF != null && resF.Rows.Count > 0)
                    {

                        for (int i = 0; i < resF.Rows.Count; i++)
                        {
                            // Vacation records without an HR number are skipped, as absences are.
                            if (resF.Rows[i]["rhEmployeeNumber"].ToString().Trim() == String.Empty)
                            {
                                continue;
                            }
                            // The period is clipped in three cases: the vacation starts inside the
                            // range; it ends inside it (the start is moved up to the range start);
                            // or it spans the range entirely. Vacations wholly outside the range
                            // add nothing.
                            DateTime vacationStartDate = Convert.ToDateTime(resF.Rows[i]["startDate"]);
                            DateTime vacationEndDate = Convert.ToDateTime(resF.Rows[i]["endDate"]);
                            int numberDays = Convert.ToInt32(resF.Rows[i]["numberDays"]);

                            // Case one: the start day is inside the range. Days run from the start
                            // up to the range end or the vacation end, whichever comes first.
                            if (vacationStartDate.Date >= ASPxDateEdit1.Date.Date && vacationStartDate.Date <= ASPxDateEdit2.Date.Date)
                            {
                                calcVacationsDaysToExport(idEmployee, vacationStartDate, vacationEndDate, resF, i);
                            }
                            else if (vacationEndDate.Date >= ASPxDateEdit1.Date.Date && vacationEndDate.Date <= ASPxDateEdit2.Date.Date)
                            {
                                // Case two: only the end is inside the range. Worked example: for
                                // a vacation from day 28 of one month to day 3 of the next, with
                                // the range starting on day 1, the start moves forward one day at
                                // a time to day 1, keeping its time of day. Days 1 to 3 are then
                                // exported.
                                while (ASPxDateEdit1.Date.Date > vacationStartDate.Date)
                                {
                                    vacationStartDate = vacationStartDate.AddDays(1);
                                }
                                calcVacationsDaysToExport(idEmployee, vacationStartDate, vacationEndDate, resF, i);
                            }
                            else if (ASPxDateEdit1.Date.Date > vacationStartDate.Date && ASPxDateEdit1.Date.Date < vacationEndDate.Date)
                            {
                                // A vacation that covers the whole range is exported only when the
                                // range end falls strictly inside it.
                                if (ASPxDateEdit2.Date.Date < vacationEndDate.Date && ASPxDateEdit2.Date.Date > vacationStartDate.Date)
                                {
                                    // Case three: the vacation covers both ends of the range. The
                                    // start moves to the range start, and
                                    // calcVacationsDaysToExport stops at the range end.
                                    while (ASPxDateEdit1.Date.Date > vacationStartDate.Date)
                                    {
                                        vacationStartDate = vacationStartDate.AddDays(1);
                                    }
                                    calcVacationsDaysToExport(idEmployee, vacationStartDate, vacationEndDate, resF, i);
                                }
                            }
                        }
                    }
                    resF = null;
                }
            }
            catch (Exception ex)
            {
                // Logs the error and ends the vacation section for this employee. Days already
                // written stay.
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences Primavera Soft", ex);
            }
        }
        /// <summary>
        /// Emits one vacation row per day from start to end, limited to the chosen range. A day is
        /// included when vacations without a schedule are allowed, or when the employee has a
        /// schedule that day.
        /// </summary>
        private void calcVacationsDaysToExport(string idEmployee, DateTime startVacationsDate, DateTime endVacationsDate, DataTable resF, int i)
        {
            // Each pass is one calendar day. The time of day from the record start is kept on
            // every pass, and the comparisons use only the date part.
            while (startVacationsDate.Date >= ASPxDateEdit1.Date.Date && startVacationsDate.Date <= ASPxDateEdit2.Date.Date && startVacationsDate.Date <= endVacationsDate.Date)
            {
                // When VacationsWithoutSchedule is true, the || operator skips the schedule
                // lookup. This empty table then stays, and every day uses the 8:00 fallback.
                DataTable dtschedule = new DataTable();
                // The fallback day length is 8:00. Only the time part matters.
                var startOfTodayTime = new DateTime(2001, 01, 01, 8, 0, 0);
                // A day is skipped when vacations without a schedule are off and the employee has
                // no schedule for that day.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsWithoutSchedule || TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, startVacationsDate, out dtschedule, out var noWorkTimeInAllDay, out _))
                {

                    _finalresult.Rows.Add();
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                    // The date is written with DateTime.ToString, which uses the current culture
                    // and includes the time of day. The other sections store the database values
                    // instead.
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = startVacationsDate.ToString();
                    // Every vacation row uses the single code from the parameters, not a code from
                    // the record.
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsCode;
                    if (dtschedule != null && dtschedule.Rows.Count > 0)
                    {
                        // minWorkHours from row 0 replaces the 8:00 fallback. Seconds are kept
                        // here, unlike in the absence section.
                        startOfTodayTime = Convert.ToDateTime(dtschedule.Rows[0]["minWorkHours"]);
                    }
                    TimeSpan timspan = new TimeSpan(startOfTodayTime.Hour, startOfTodayTime.Minute, startOfTodayTime.Second);
                    double duracao = timspan.TotalHours;

                    // A single-day vacation with a start hour uses end time minus start time. For
                    // example, 09:00 to 13:00 gives 4h.
                    if (Convert.ToDateTime(resF.Rows[i]["startDate"]).Date == endVacationsDate.Date && startVacationsDate.Hour > 0)
                    {
                        TimeSpan timspan2 = new TimeSpan(startVacationsDate.Hour, startVacationsDate.Minute, startVacationsDate.Second);
                        TimeSpan workhoursforday = new TimeSpan(endVacationsDate.Hour, endVacationsDate.Minute, endVacationsDate.Second);
                        timspan = workhoursforday.Subtract(timspan2);
                        // A start hour of 0 skips this branch even when minutes are set, so 00:30
                        // to 04:00 uses the day length instead.
                        duracao = timspan.TotalHours;
                    }

                    duracao = Math.Round(duracao, 2);
                    // A zero length, such as a midnight-to-midnight single day, is counted as 8
                    // hours.
                    if (duracao == 0)
                        duracao = 8;
                    // With this option, the row is sent in days: "0,5" only when numberDays is
                    // exactly half a day, otherwise "1".
                    if (ASPxCheckBoxExportHolidays.Checked)
                    {
                        // The stored numberDays is compared as text after '.' is swapped for ','.
                        // "0.5" and "0,5" match, but "0.50" does not and goes out as a full day.
                        if (resF.Rows[i]["numberDays"].ToString().Replace('.', ',') == "0,5")
                        {
                            _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = "0,5";
                        }
                        else
                        {
                            _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = "1";
                        }
                        // Horas "0" marks the row as days, which the grid shows as "Dias".
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "0";
                    }
                    else
                    {
                        // Otherwise the rounded length in hours goes out. With the 8:00 fallback
                        // it is "8".
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = duracao.ToString().Replace('.', ',');
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "1";
                    }
                    // With the meal-discount option, every vacation row has the meal subsidy flag
                    // set.
                    int substitutesFoodVac = ASPxCheckBoxDiscountMealVacations.Checked ? 1 : 0;
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = substitutesFoodVac.ToString();
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";
                    // The grid row copies the export row and then sets code, duration, HR number
                    // and date again to the same values, so both tables must be changed together.
                    _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsCode;

                    if (ASPxCheckBoxExportHolidays.Checked)
                    {
                        if (resF.Rows[i]["numberDays"].ToString().Replace('.', ',') == "0,5")
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = "0,5";
                        }
                        else
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = "1";
                        }
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = duracao.ToString().Replace('.', ',');
                    }

                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = startVacationsDate.ToString();
                    // Translation: the three flags that are "0" show "Sim". Sub.Alimentacao shows
                    // "Não" when the meal option is checked and "Sim" when it is not.
                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                    }
                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                    }
                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                    }
                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                    }
                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                    }

                    // Here the F40 row is added only when the day length in hours is over 4, even
                    // when the row is sent in days.
                    if (ASPxCheckBoxCreate.Checked && duracao > 4)
                    {
                        // Unlike the absence F40 row, this one is in days, with Horas "0" and
                        // Duracao "1". Worked example: an 8:00 schedule gives 8, which is over 4,
                        // so each vacation day gets one F40 row. A half day from 09:00 to 13:00
                        // gives 4 and gets none.
                        _finalresult.Rows.Add();
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = startVacationsDate.ToString();
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = "F40";
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = "1";
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "0";
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = substitutesFoodVac.ToString();
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";
                        _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = "F40";
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = "1";
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = startVacationsDate.ToString();
                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                        }
                        else
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                        }
                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                        }
                        else
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                        }
                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                        }
                        else
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                        }
                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                        }
                        else
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                        }
                        if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                        }
                        else
                        {
                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                        }
                    }
                }
                // Moves to the next day. The loop ends once it passes the range end or the
                // vacation end.
                startVacationsDate = startVacationsDate.AddDays(1);
            }
        }
        /// <summary>
        /// Create: refuses when the export table has no rows, and otherwise writes the file.
        /// </summary>
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {

            // The check uses _finalresult, so Consult must have run in this session before a file
            // can be created.
            if (_finalresult.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }
            // BuildConfFile1 catches its own exceptions, logs them and shows an error alert.
            BuildConfFile1();
        }
        /// <summary>
        /// Names the file, moves absence dates into the chosen month when that option applies,
        /// writes _finalresult to the downloads folder, opens the download and records an audit.
        /// Errors before the inner try, such as a radio value that is not a number, reach the outer
        /// catch. Later errors reach the inner catch. Both show the same alert.
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {
                // The name carries the minute and a unique suffix, so two exports within one
                // minute produce different file names.
                string namefile = "Wintouch" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";
                // Radio values are "0" for all, "1" for extra hours, "2" for absences and "3" for
                // vacations. Only the extra-hours and absences exports get a prefix on the file
                // name.
                switch (Convert.ToInt32(ASPxRadioButtonList1.Value))
                {
                    case 1:
                        // Spaces are removed from the extra-hours prefix, while the absences
                        // prefix is used as it is. The prefix goes before "Wintouch", and the
                        // other types get no prefix.
                        namefile = Resx.ExtraHrs.Replace(" ", "") + namefile;
                        break;
                    case 2:
                        namefile = Resx.Absences + namefile;
                        break;
                    default:
                        break;
                }
                try
                {
                    // On this postback Page_Load set the grid's data source to the session grid
                    // table, so this is that table.
                    DataTable dtAuxiliat = (DataTable)ASPxGridView1.DataSource;
                    // With no month selected the index is -1 and month becomes 0. If
                    // redistribution then runs, GetAvailableWorkDays throws and the inner catch
                    // shows the file error.
                    int month = ASPxComboBoxMonth.SelectedIndex + 1;
                    // This reverses the year list: index 10 maps to the current year. It matches
                    // the default SelectedIndex of 10 in LoadInitialData only while
                    // Parameters.Years starts ten years back, in ascending order.
                    int year = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 10);
                    // Redistribution runs only for the absences export with the month option set.
                    // It must run before generateFile, because it rewrites the dates that are
                    // written to the file.
                    if (ASPxCheckBoxMonthToExport.Checked && Convert.ToInt32(ASPxRadioButtonList1.SelectedIndex) == 2)//Ausências
                    {
                        // Running Create twice gives the same dates, because each pass overwrites
                        // Data without reading it.
                        ProcessFinalResultToExportAbsences(month, year);
                    }
                    // The file is written to the server downloads folder under the generated name.
                    string path = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, namefile);
                    Utils.EnsureDirectoryExists(path);
                    primavera = new time.track.logic.Primavera();
                    // The file is written from _finalresult, the table with codes 0/1, not from
                    // the grid table with Sim/Não and Dias/Horas.
                    primavera.generateFile(_finalresult, path, "", true);//neste caso o service não atraso e o export é de exportação pontual
                    // If the file is missing after generateFile, no window opens, but the audit
                    // and the success alert below still run.
                    System.IO.FileInfo FileToDownload = new System.IO.FileInfo(path);
                    if (FileToDownload.Exists)
                    {
                        // The name is added straight onto DownloadsUrl with no separator in
                        // between, so that URL needs to end with one.
                        var itemToDownload = TimeTrackLogic.DownloadsUrl + FileToDownload.Name;
                        // The download link opens in a new window through a startup script,
                        // because the file is written on the server and served from the downloads
                        // URL.
                        System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + itemToDownload + "','_blank');", true);
                    }
                    // The format receives a fixed name for the export target, the same in all four
                    // languages.
                    var str = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Primavera");
                    var str2 = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Primavera");
                    var str3 = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Primavera");
                    var str4 = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Primavera");
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", str, str2, str3, str4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
                    ShowAlertBox(Resx.FileCreatedSuccess, "Success");
                    dtAuxiliat?.Dispose();
                }
                catch (Exception ex)
                {
                    // Catches failures from the month redistribution through to the audit. Nothing
                    // is undone, so dates already moved in _finalresult stay moved.
                    time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(Resx.ErrorCreatingFile, "Error");
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Resx.ErrorCreatingFile, "Error");
            }
        }
        /// <summary>
        /// Returns, in day order, the dates of the month for which IsHoliday is false and which are
        /// not Saturday or Sunday. ProcessFinalResultToExportAbsences uses this list as the
        /// sequence of dates to place absences on. An empty list leaves nothing to place them on.
        /// </summary>
        private ArrayList GetAvailableWorkDays(int month, int year)
        {
            ArrayList aux = new ArrayList();
            // DateTime.DaysInMonth throws for a month outside 1 to 12 or a year outside 1 to 9999.
            int daysInMonth = DateTime.DaysInMonth(year, month);
            for (int day = 1; day <= daysInMonth; day++)
            {
                DateTime dt = new DateTime(year, month, day);
                // IsHoliday is called with day, month and year. A holiday on a weekday is removed
                // here, and a weekend day by the test below. Worked example: a 30-day month that
                // starts on a Monday and has no holidays gives 22 dates.
                if (!TimeTrackLogic.Logic.IsHoliday(day, month, year))
                {
                    // E não é fim de semana
                    if (dt.DayOfWeek != DayOfWeek.Saturday &&
                        dt.DayOfWeek != DayOfWeek.Sunday)
                    {
                        // Adicionar á lista de dias disponíveis no mês
                        aux.Add(dt);
                    }
                }
            }

            // The list holds boxed DateTime values at midnight. The caller indexes it and stores
            // the values directly.
            return aux;
        }

        /// <summary>
        /// Spreads the absence rows of the export table over the dates returned by
        /// GetAvailableWorkDays for the chosen month. It changes only the "Data" column of
        /// _finalresult, so the grid still shows the original dates. Rows are handled in table
        /// order, and the per-employee counters reset each time "Funcionario" changes. Rows of one
        /// employee therefore need to sit next to each other, as AddEmployeeExtraHoursAbsencesAndVacations adds them per
        /// employee.
        /// </summary>
        private void ProcessFinalResultToExportAbsences(int month, int year)
        {
            // The list is built once for the whole table, so every employee uses the same sequence
            // of days.
            ArrayList resultado = GetAvailableWorkDays(month, year);
            string idemployeevalid = string.Empty;
            // Running sum of durations for the current employee. indexDay is that employee's
            // position in the day list.
            double valueverify = 0;
            int indexDay = 0;
            for (int i = 0; i < _finalresult.Rows.Count; i++)
            {
                string employeeNumberAux = _finalresult.Rows[i]["Funcionario"].ToString();
                // A row is placed when any one of type, employee or code is non-empty. Only a row
                // with all three empty is left alone.
                if (_finalresult.Rows[i]["HorasFaltas"].ToString().CompareTo("") != 0 || employeeNumberAux.CompareTo("") != 0 || _finalresult.Rows[i]["Codigo"].ToString().CompareTo("") != 0)
                {
                    // The first row sets the starting employee, so the change test below does not
                    // reset the counters on row 0.
                    if (i == 0)
                    {
                        idemployeevalid = employeeNumberAux;
                    }
                    // Worked example: for rows A, A, B the counters reset at the first B row, so B
                    // starts again on the first listed day.
                    if (idemployeevalid != employeeNumberAux)
                    {
                        valueverify = 0;
                        indexDay = 0;
                        idemployeevalid = employeeNumberAux;
                    }
                    double hours = 0;
                    try
                    {
                        // If conversion throws, hours stays 0 and the row is placed on the current
                        // day without adding to the sum.
                        hours = SharedUtils.GetDouble(_finalresult.Rows[i]["Duracao"], 0);
                    }
                    catch (Exception ex)
                    {
                        time.track.utils.Shared.Log.Error("Error converting _finalresult.Rows[i]['Duracao'] to double! _finalresult.Rows[i]['Duracao'] : " + _finalresult.Rows[i]["Duracao"].ToString(), ex);
                    }
                    // Durations are summed per employee, and the date moves to the next listed day
                    // only once the sum passes 24. With durations 8, 8, 8, 8 the sums are 8, 16
                    // and 24, which all stay on day 0. The fourth row pushes the sum to 32, so it
                    // moves to day 1 and the sum restarts at 8.
                    valueverify = valueverify + hours;
                    if (valueverify > 24)
                    {
                        // The row that goes past 24 starts the next day. A row of more than 24 on
                        // its own always moves one day, even when it is an employee's first row,
                        // which then lands on day 1. Rows in days count their Duracao as hours, so
                        // twenty-four rows of "1" all fit on day 0 and the 25th moves to day 1.
                        indexDay = indexDay + 1;
                        valueverify = hours;
                    }
                    try
                    {
                        // Once an employee runs past the last listed date, every further row keeps
                        // that last date rather than going out of range.
                        if (indexDay > (resultado.Count - 1))
                        {
                            // The DateTime from the list is stored in the string column.
                            _finalresult.Rows[i]["Data"] = resultado[resultado.Count - 1];
                        }
                        else
                        {
                            _finalresult.Rows[i]["Data"] = resultado[indexDay];
                        }
                    }
                    catch (Exception ex)
                    {
                        time.track.utils.Shared.Log.Error("Error distributing days on month ProcessFinalResultToExportAbsences!!", ex);
                        // This fallback is reached when indexing fails, for example when the list
                        // is empty. With fewer than two dates this line throws too, and the
                        // exception then reaches the handler in BuildConfFile1, which shows the
                        // file error.
                        _finalresult.Rows[i]["Data"] = resultado[resultado.Count - 2];
                    }
                    
                }
            }
        }
        #endregion
    }
}
