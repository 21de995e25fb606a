/*
 * Builds a semicolon-separated export of employee time records for the employees picked in
 * SelectionTree and the date range in the two date editors, shows it in a grid and writes it to a
 * downloadable file. A consult runs loadData, which calls AddEmployeeExportRows once per selected
 * employee. That method appends meal-allowance, extra-hour, absence and vacation rows to two
 * session-held tables in step, so both tables always gain rows in pairs. _finalresult8 keeps the
 * source dates while _finalresultForm5 keeps formatted dates; _finalresultForm5 is the table the
 * grid shows and the file receives. The first page load must create the tables before any consult
 * or export, and the create button reads the grid's data source, which each postback rebinds from
 * the session copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using time.track.logic.Dtos;
using time.track.logic;

namespace time.track_portal.ImportExport
{
    public partial class Sirhus : BasePageExtended
    {
        /// <summary>
        /// Kept in session so rows survive between the consult and the later file-creation
        /// postback. The getter returns null until BuildFinalTable has run in this session, and
        /// Session.Add replaces any earlier value under the same key. Its "data" column is
        /// string-typed, so the source date is held as text.
        /// </summary>
        public DataTable _finalresult8 { get { return (DataTable)Session["_finalresult8"]; } set { Session.Add("_finalresult8", value); } }
        /// <summary>
        /// Session twin of _finalresult8 with the same six columns. It carries the formatted dates,
        /// is bound to ASPxGridView1 on every postback once it exists, and its rows are what the
        /// export file receives.
        /// </summary>
        public DataTable _finalresultForm5 { get { return (DataTable)Session["_finalresultForm5"]; } set { Session.Add("_finalresultForm5", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Cloud installations are granted access outright; otherwise the licence must enable
            // the exportation module. If TimeTrackLogic is null, the cloud test falls to false and
            // the licence lookup also yields false, so the page stops here whenever
            // ValidateUserAccess returns false.
            if (!ValidateUserAccess(null, !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true))
                return;

            // Captions and menu state are applied on every request, postbacks included, before any
            // data work.
            loadLanguageResources();

            // First GET only: seed the date filters, audit the page view and create the empty
            // session tables.
            if (!IsCallback && !IsPostBack)
            {
                // The filters come from the per-user EmployeeDetails, which ButtonImport_Click
                // writes back, so the last consulted range reappears on the next visit.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                // One message per supported language is built from the same ViewPage template, so
                // the audit record exists in each language.
                string msgPT = String.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("SiRHus", "PT"));
                string msgEN = String.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("SiRHus", "EN"));
                string msgFR = String.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("SiRHus", "FR"));
                string msgES = String.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("SiRHus", "ES"));
                // Every audit call on this page uses the same fixed event identifier, with the
                // current user's id turned into text by string concatenation.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", msgPT, msgEN, msgFR, msgES, "" + TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers, "Portal");
                
                LoadInitialData();
            }
            else
            {
                // On postbacks and callbacks the grid is rebound from the session copy, because a
                // control's DataSource object is not kept between requests. This rebinding is also
                // what gives ButtonCreate_Click a DataSource to read.
                if (_finalresultForm5 != null )
                {
                    ASPxGridView1.DataSource = _finalresultForm5;
                    ASPxGridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// Load resources language
        /// </summary>
        private void loadLanguageResources()
        {
            // Breadcrumb, menu highlight and grid texts all come from the shared localisation
            // resources.
            UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.ImportExport, time.track.logic.Resources.Localization.Resx.SiRHus);

            SetActiveMenuItems("ParentImportExport", "SiRHus");

            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.SiRHus;
            ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";
            ASPxLabel5.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";            
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Consult;
            ButtonCreate.Text = time.track.logic.Resources.Localization.Resx.CreateFile;
            ASPxCheckBoxSubsAlim.Text = time.track.logic.Resources.Localization.Resx.SubFood;
        }

        /// <summary>
        /// carregamento inicial
        /// </summary>
        private void LoadInitialData()
        {
            BuildFinalTable();            
        }

        /// <summary>
        /// Both tables get the same six columns: a per-employee row counter, the record type code,
        /// a reference code, the employee number, the date and the quantity. Assigning new tables
        /// here replaces whatever the session held before.
        /// </summary>
        private void BuildFinalTable()
        {
            _finalresult8 = new DataTable();
            _finalresult8.Columns.Add("idColumn", typeof(int));
            _finalresult8.Columns.Add("regType", typeof(string));
            _finalresult8.Columns.Add("ref", typeof(string));
            _finalresult8.Columns.Add("numFunc", typeof(string));
            _finalresult8.Columns.Add("data", typeof(string));
            _finalresult8.Columns.Add("nHoras", typeof(string));

            _finalresultForm5 = new DataTable();
            _finalresultForm5.Columns.Add("idColumn", typeof(int));
            _finalresultForm5.Columns.Add("regType", typeof(string));
            _finalresultForm5.Columns.Add("ref", typeof(string));
            _finalresultForm5.Columns.Add("numFunc", typeof(string));
            _finalresultForm5.Columns.Add("data", typeof(string));
            _finalresultForm5.Columns.Add("nHoras", typeof(string));
        }

        /// <summary>
        /// importar para a grelha
        /// </summary>        
        protected void ButtonImport_Click(Object sender, EventArgs e)
        {
            // A range whose end precedes its start is rejected; equal dates are allowed and select
            // a single day.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            // The chosen range is persisted so that the next first load of the page starts from
            // it.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Both tables are emptied rather than recreated, so the column layout from
            // BuildFinalTable is kept. This requires the first load to have already stored them in
            // the session.
            _finalresult8.Clear();
            _finalresultForm5.Clear();
            loadData();
            // The audit text records which mode ran. With the checkbox ticked, the message also
            // names the meal-allowance option; otherwise a movements message with the selection
            // text and both dates is used.
            if (ASPxCheckBoxSubsAlim.Checked)
            {
                string msgPT = String.Format(Shared.Rm_GetString("ConsultFilter", "PT"), Shared.Rm_GetString("SiRHus", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("SubFood", "PT"));
                string msgEN = String.Format(Shared.Rm_GetString("ConsultFilter", "EN"), Shared.Rm_GetString("SiRHus", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("SubFood", "EN"));
                string msgFR = String.Format(Shared.Rm_GetString("ConsultFilter", "FR"), Shared.Rm_GetString("SiRHus", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("SubFood", "FR"));
                string msgES = String.Format(Shared.Rm_GetString("ConsultFilter", "ES"), Shared.Rm_GetString("SiRHus", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("SubFood", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", msgPT, msgEN, msgFR, msgES, "" + TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers, "Portal");
            }
            else
            {
                string msgPT = String.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), Shared.Rm_GetString("SiRHus", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string msgEN = String.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), Shared.Rm_GetString("SiRHus", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string msgFR = String.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), Shared.Rm_GetString("SiRHus", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string msgES = String.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), Shared.Rm_GetString("SiRHus", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", msgPT, msgEN, msgFR, msgES, "" + TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers, "Portal");
            }
            
                        
            // An empty result still rebinds the grid below, so rows left from an earlier consult
            // disappear.
            if (_finalresultForm5.Rows.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
            }

            ASPxGridView1.DataSource = _finalresultForm5;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            // One DTO per selected employee; export rows are appended in the order the tree
            // returns them.
            List<EmployeeReportDto> selectedNodeId = SelectionTree.GetSelectedNodesReport();

            foreach (EmployeeReportDto node in selectedNodeId)
            {
                // Rows accumulate across employees in the shared tables, and nothing here removes
                // duplicates between employees.
                AddEmployeeExportRows(node.IdEmployees.ToString());
            }
        }

        /// <summary>
        /// Appends one employee's rows in a fixed order: SA rows (only when the checkbox is
        /// ticked), then E, A and F rows. idcolumn starts at zero on each call, so it numbers rows
        /// within one employee and repeats across employees. Every query uses the start date at
        /// midnight and the end date at 23:59:59, so the whole last day is included.
        /// </summary>
        private void AddEmployeeExportRows(string idEmployee)
        {
            int idcolumn = 0;

            // Sirhus: Subsidio Alimentação
            if (ASPxCheckBoxSubsAlim.Checked)
            {
                // The end bound is the end date's midnight plus one day minus one second. For
                // example, an end date on day 7 becomes day 7 at 23:59:59.
                DataTable te = TimeTrackLogic.Logic.DbMethods.GetEmployeeAllMovimentsFrominterval(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
                if (te != null && te.Rows.Count > 0)
                {
                    // Each movement row yields at most one SA row. A row is added only when no row
                    // with the same employee number and calendar day exists yet, so several
                    // movements on one day count as a single allowance.
                    for (int x = 0; x < te.Rows.Count; x++)
                    { //--deter o 1 - inserção do subsidio de refeição
                        //--SUBSIDIO DE REFEIÇÃO
                        bool jaExisteDia = false;
                        DateTime tempdt1 = Convert.ToDateTime(te.Rows[x]["date"]);

                        // The loop scans every row added so far, including other employees' rows
                        // and non-SA rows; the number comparison keeps rows of other employees
                        // from matching.
                        for (int y = 0; y < _finalresult8.Rows.Count; y++)
                        {
                            // Because "data" is a string column, the stored date comes back as
                            // text and is parsed again here for the day comparison.
                            DateTime tempdt2 = Convert.ToDateTime(_finalresult8.Rows[y]["data"]);
                            if (_finalresult8.Rows[y]["numFunc"].ToString() == te.Rows[x]["number"].ToString() && tempdt1.Day == tempdt2.Day && tempdt1.Month == tempdt2.Month && tempdt1.Year == tempdt2.Year)
                            {
                                jaExisteDia = true;
                                break;
                            }
                        }

                        if (!jaExisteDia)
                        {
                            // An empty object array adds a row with every column null. The columns
                            // are then filled one by one through the last-row index.
                            _finalresult8.Rows.Add(new object[] { });
                            _finalresult8.Rows[_finalresult8.Rows.Count - 1]["idColumn"] = idcolumn;
                            _finalresult8.Rows[_finalresult8.Rows.Count - 1]["regType"] = "SA"; //--tipo de movimento
                            // Meal-allowance rows carry the fixed reference 000 and a quantity of
                            // 1 per day.
                            _finalresult8.Rows[_finalresult8.Rows.Count - 1]["ref"] = "000";
                            _finalresult8.Rows[_finalresult8.Rows.Count - 1]["numFunc"] = te.Rows[x]["number"];

                            // A yyyy-MM-dd string is built by hand with zero padding. For example,
                            // year Y, month 3 and day 7 give Y-03-07.
                            DateTime dt = Convert.ToDateTime(te.Rows[x]["date"]);
                            string sdt = "";
                            sdt += dt.Year + "-";
                            if (dt.Month < 10)
                                sdt += "0";
                            sdt += dt.Month + "-";
                            if (dt.Day < 10)
                                sdt += "0";
                            sdt += dt.Day;

                            // DataTable column lookup falls back to a case-insensitive match, so
                            // "Data" resolves to the "data" column.
                            _finalresult8.Rows[_finalresult8.Rows.Count - 1]["Data"] = te.Rows[x]["date"];
                            _finalresult8.Rows[_finalresult8.Rows.Count - 1]["nHoras"] = "1";

                            // _finalresultForm5

                            _finalresultForm5.Rows.Add(new object[] { });
                            _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["idColumn"] = idcolumn;
                            _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["regType"] = "SA"; //--tipo de movimento
                            _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["ref"] = "000";
                            _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["numFunc"] = te.Rows[x]["number"];
                            // The grid and file table receive the padded date string instead of
                            // the source value.
                            _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["Data"] = sdt;
                            _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["nHoras"] = "1";

                            idcolumn++;

                        }
                    }
                }
            }


            #region SirHus: Horas Extraordinárias

            // Extra-hour records become E rows. Their quantities may be reduced by the employee's
            // minExtraHoursToExport parameter read below.
            DataTable t = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1),"");
            if (t != null && t.Rows.Count > 0)
            {

                // Zero means no threshold, and quantities are then exported exactly as read.
                int minExtraHoursToExport = 0;

                // If reading or converting the parameter fails, the error is logged and the
                // threshold keeps its last successfully read value, or zero if none was read.
                try
                {
                    DataTable dtParameters = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                    if (dtParameters != null && dtParameters.Rows.Count > 0)
                    {
                        for (int s = 0; s < dtParameters.Rows.Count; s++)
                        {
                            // If the name appears more than once, the last matching row wins.
                            if (dtParameters.Rows[s]["name"].ToString() == "minExtraHoursToExport")
                            {
                                minExtraHoursToExport = Convert.ToInt32(dtParameters.Rows[s]["value"]);                            
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    time.track.utils.Shared.Log.Error("", exc);
                }

                for (int x = 0; x < t.Rows.Count; x++)
                {

                    string quantity = t.Rows[x]["quantity"].ToString();

                    // With a threshold, the first minExtraHoursToExport hours of each record are
                    // dropped. With threshold 2, a quantity of 5.5 exports 3.50, while 1.5 or
                    // exactly 2 exports nothing.
                    if (minExtraHoursToExport > 0)
                    {
                        try
                        {
                            double qtdExtraHoras = SharedUtils.GetDouble(t.Rows[x]["quantity"]);

                            if(minExtraHoursToExport > qtdExtraHoras)
                            {
                                continue;
                            }
                            else
                            {
                                double reduz = qtdExtraHoras - minExtraHoursToExport;

                                if(reduz > 0)
                                {
                                    // Reduced quantities get two decimals with the current
                                    // culture's separator; unreduced ones keep the source text.
                                    quantity = string.Format("{0:0.00}", reduz);
                                }
                                else
                                {
                                    continue;
                                }
                            }                            
                        
                        }
                        catch (Exception exc)
                        {
                            // If the quantity cannot be read, the error is logged and the row is
                            // still exported with its original quantity.
                            time.track.utils.Shared.Log.Error("", exc);
                        }
                    }


                    // E rows use reference 000 and the same hand-built yyyy-MM-dd date as SA rows.
                    _finalresult8.Rows.Add(new object[] { });
                    _finalresult8.Rows[_finalresult8.Rows.Count - 1]["idColumn"] = idcolumn;
                    _finalresult8.Rows[_finalresult8.Rows.Count - 1]["regType"] = "E";
                    _finalresult8.Rows[_finalresult8.Rows.Count - 1]["ref"] = "000";
                    _finalresult8.Rows[_finalresult8.Rows.Count - 1]["numFunc"] = t.Rows[x]["number"];

                    DateTime dt2 = Convert.ToDateTime(t.Rows[x]["date"]);
                    string sdt2 = "";
                    sdt2 += dt2.Year + "-";
                    if (dt2.Month < 10)
                        sdt2 += "0";
                    sdt2 += dt2.Month + "-";
                    if (dt2.Day < 10)
                        sdt2 += "0";
                    sdt2 += dt2.Day;

                    _finalresult8.Rows[_finalresult8.Rows.Count - 1]["Data"] = t.Rows[x]["date"];
                    _finalresult8.Rows[_finalresult8.Rows.Count - 1]["nHoras"] = quantity;

                    _finalresultForm5.Rows.Add(new object[] { });
                    _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["idColumn"] = idcolumn;
                    _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["regType"] = "E";
                    _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["ref"] = "000";
                    _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["numFunc"] = t.Rows[x]["number"];
                    _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["Data"] = sdt2;
                    _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["nHoras"] = quantity;

                    idcolumn++;

                }
            }


            #endregion SirHus: Horas Extraordinárias

            #region SirHus: A -> Ausências

            // Absences become A rows, and their reference is the absence reason code rather than
            // 000.
            DataTable dtf = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
            if (dtf != null && dtf.Rows.Count > 0)
            {
                if (dtf != null && dtf.Rows.Count > 0)
                {

                    for (int x = 0; x < dtf.Rows.Count; x++)
                    {

                        _finalresult8.Rows.Add(new object[] { });
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["idColumn"] = idcolumn;
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["regType"] = "A";
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["ref"] = dtf.Rows[x]["codeReason"];
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["numFunc"] = dtf.Rows[x]["number"];

                        DateTime dt = Convert.ToDateTime(dtf.Rows[x]["startDate"]);
                        string sdt = "";
                        sdt += dt.Year + "-";
                        if (dt.Month < 10)
                            sdt += "0";
                        sdt += dt.Month + "-";
                        if (dt.Day < 10)
                            sdt += "0";
                        sdt += dt.Day;

                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["Data"] = dtf.Rows[x]["startDate"];

                        // The quantity is in hours for absences of at most one day and a day count
                        // for longer ones.
                        double xx;

                        // For example, numberDays 1 with hours 3 and minutes 30 gives a TimeSpan
                        // of 3:30 and so 3.5 hours, while numberDays 4 gives 4.
                        if (Convert.ToInt32(dtf.Rows[x]["numberDays"]) <= 1)
                        {
                            TimeSpan ts = new TimeSpan(Convert.ToInt32(dtf.Rows[x]["hours"]), Convert.ToInt32(dtf.Rows[x]["minutes"]), 0);
                            xx = ts.TotalHours;
                        }
                        else
                        {
                            xx = Convert.ToInt32(dtf.Rows[x]["numberDays"]);
                        }

                        // Any dot in the number text becomes a comma, so 3.5 is written as 3,5. In
                        // a culture that already uses a comma, the text is unchanged.
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["nHoras"] = xx.ToString().Replace('.', ',');

                        // _finalresultForm5

                        _finalresultForm5.Rows.Add(new object[] { });
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["idColumn"] = idcolumn;
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["regType"] = "A";
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["ref"] = dtf.Rows[x]["codeReason"];
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["numFunc"] = dtf.Rows[x]["number"];
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["Data"] = sdt;
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["nHoras"] = xx.ToString().Replace('.', ',');

                        idcolumn++;
                    }

                }
            }
            #endregion

            #region SirHus: Férias
            // Vacations become F rows with reference 000 and a quantity taken straight from
            // numberDays.
            DataTable dta = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodVacations(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
            if (dta != null && dta.Rows.Count > 0)
            {
                if (dta != null && dta.Rows.Count > 0)
                {

                    for (int x = 0; x < dta.Rows.Count; x++)
                    {

                        _finalresult8.Rows.Add(new object[] { });
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["idColumn"] = idcolumn;
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["regType"] = "F";
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["ref"] = "000";
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["numFunc"] = dta.Rows[x]["number"];

                        // The date here is compact yyyyMMdd with no separators. For example, year
                        // Y, month 3 and day 7 give Y0307.
                        DateTime dt = Convert.ToDateTime(dta.Rows[x]["startDate"]);
                        string sdt = dt.Year.ToString();
                        if (dt.Month < 10)
                            sdt += "0";
                        sdt += dt.Month.ToString();
                        if (dt.Day < 10)
                            sdt += "0";
                        sdt += dt.Day.ToString();


                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["Data"] = dta.Rows[x]["startDate"];
                        // numberDays is written into the string column as given, so its text
                        // depends on the source value.
                        _finalresult8.Rows[_finalresult8.Rows.Count - 1]["nHoras"] = dta.Rows[x]["numberDays"];

                        // _finalresultForm5

                        _finalresultForm5.Rows.Add(new object[] { });
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["idColumn"] = idcolumn;
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["regType"] = "F";
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["ref"] = "000";
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["numFunc"] = dta.Rows[x]["number"];
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["Data"] = sdt;
                        _finalresultForm5.Rows[_finalresultForm5.Rows.Count - 1]["nHoras"] = dta.Rows[x]["numberDays"];

                        idcolumn++;

                    }

                }
            }
            #endregion
        }

        /// <summary>
        /// criar ficheiro de exportação
        /// </summary>
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // The check reads _finalresult8 while the file is written from the grid's data source.
            // The two tables gain rows in pairs, so their counts agree after a consult.
            if (_finalresult8.Rows.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheTableHasNoData, "Error");
                return;
            }
            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                // Failures in building the path, creating the folder or opening the writer reach
                // the outer handler. Failures while writing rows reach the inner one.
                StreamWriter sw;
                // The name carries the minute and a unique suffix, so two exports in the same minute
                // use different names. The content is plain semicolon-separated text despite the
                // .xls extension.
                string fileName = "siRHus" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".xls";
                // The file goes into DownloadsPath, and its name is later appended to DownloadsUrl
                // to open it, so both settings must refer to the same location.
                string filePath = Path.Combine(TimeTrackLogic.DownloadsPath, fileName);

                // This must run before CreateText, which throws when the target folder does not
                // exist.
                time.track.logic.Utils.EnsureDirectoryExists(filePath);

                // CreateText creates the file or overwrites an existing one with the same name.
                sw = File.CreateText(filePath);

                try
                {
                    // This is _finalresultForm5 as rebound in Page_Load for this postback, so the
                    // file gets the formatted dates shown in the grid.
                    DataTable dt5 = (DataTable)ASPxGridView1.DataSource;

                    string msgPT = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "SiRHus");
                    string msgEN = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "SiRHus");
                    string msgFR = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "SiRHus");
                    string msgES = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "SiRHus");
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", msgPT, msgEN, msgFR, msgES, "" + TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers, "Portal");

                    string str;
                    // Each row becomes one unquoted line in the form
                    // regType;ref;numFunc;Data;nHoras, for example E;000;<number>;Y-03-07;3.50.
                    for (int j = 0; j < dt5.Rows.Count; j++)
                    {
                        str = dt5.Rows[j]["regType"].ToString();
                        str += ";";
                        str += dt5.Rows[j]["ref"].ToString();
                        str += ";";
                        str += dt5.Rows[j]["numFunc"].ToString();
                        str += ";";
                        str += dt5.Rows[j]["Data"].ToString();
                        str += ";";
                        str += dt5.Rows[j]["nHoras"].ToString();

                        sw.WriteLine(str);
                        str = string.Empty;

                    }

                    // The download window opens only when the file is found on disk. The
                    // registered script runs in the browser after this postback's response loads.
                    FileInfo fInfo = new FileInfo(filePath);

                    if (fInfo.Exists)
                    {
                        string URL = TimeTrackLogic.DownloadsUrl + fInfo.Name;
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + URL + "','_blank');", true);
                    }

                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess, "Success");

                    dt5?.Dispose();

                }
                catch (Exception ex)
                {
                    // Write errors are logged and reported, and execution then continues to close
                    // the writer.
                    time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error");
                }
                // Closing flushes the buffered lines to disk. This step is reached after both the
                // successful path and the inner catch.
                if (sw != null)
                    sw.Close();
            }
            catch (Exception ex)
            {
                // Outer handler for failures in building the path, creating the folder or opening
                // the writer.
                time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error");
            }

        }
    }
}
