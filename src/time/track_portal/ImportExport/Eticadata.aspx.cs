/*
 * Lets a user pick employees and a date range, gathers their approved extra hours and/or absences
 * into a table kept in session state, shows it in a grid, and exports it either as a
 * semicolon-delimited text file or as an Excel workbook totalled per employee and code. On the
 * first load, Page_Load fills the date editors from the stored filters and builds the empty table.
 * The consult button then clears and refills that table through loadData, which calls
 * AddEmployeeExtraHoursAndAbsences once per selected employee. Because the table lives in Session,
 * every later postback rebinds the grid from it, and both export buttons read it without querying
 * again.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using time.track.logic;
using time.track.utils;
using Shared = time.track.utils.Shared;

namespace time.track_portal.ImportExport
{
    public class Eticadata : BasePageExtended
    {
        /// <summary>
        /// Session-backed result table shared by every handler on the page. The getter returns null
        /// until BuildFinalTable has run in this session, which is why Page_Load checks for null.
        /// Session.Add on an existing key replaces the stored table.
        /// </summary>
        public DataTable _finalresult3 { get { return (DataTable)Session["_finalresult3"]; } set { Session.Add("_finalresult3", value); } }
        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ButtonImport;
        protected ASPxLabel ASPxLabel2;
        protected SelectionTree SelectionTree;
        protected ASPxLabel ASPxLabel5;
        protected ASPxDateEdit ASPxDateEdit1;
        protected ASPxLabel ASPxLabel1;
        protected ASPxDateEdit ASPxDateEdit2;
        protected ASPxLabel ASPxLabel3;
        protected ASPxRadioButtonList ASPxRadioButtonList1;
        protected ASPxCheckBox ASPxCheckBoxRound;
        protected ASPxGridView ASPxGridView1;
        protected ASPxButton ButtonCreate;
        protected ASPxButton ASPxButtonCreateExcel;

        protected void Page_Load(object sender, EventArgs e)
        {
            // In a cloud deployment the access check is always passed true for the module flag.
            // Otherwise it needs the licence's export module, and a missing licence or logic
            // object counts as false. When validation fails, nothing else on the page is loaded.
            if (!this.ValidateUserAccess(null, !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true))
                return;

            // Runs on every request, postbacks included, so labels, radio items and buttons are
            // re-localised each time rather than relying on view state.
            this.loadLanguageResources();

            // First visit only: write a view audit, pre-fill the date range from the filters saved
            // by the last consult, and create a fresh empty result table.
            if (!IsCallback && !IsPostBack)
            {
                string audiCode = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), "Eticadata");
                string audiCodeEN = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), "Eticadata");
                string audiCodeFR = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), "Eticadata");
                string audiCodeES = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), "Eticadata");

                // The same fixed identifier is passed to every audit call on this page, with the
                // message in four languages and the current user's id.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", audiCode, audiCodeEN, audiCodeFR, audiCodeES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                LoadInitialData();
            }
            else
            {
                // On postbacks and callbacks the grid is rebound from the session table, so paging
                // and sorting keep working and BuildConfFile1 finds the table as the grid's
                // DataSource.
                if (_finalresult3 != null)
                {
                    ASPxGridView1.DataSource = _finalresult3;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            // Configurar breadcrumb e sidebar
            UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.ImportExport, "Eticadata");
            SetActiveMenuItems("ParentImportExport", "Eticadata");

            // Configurar recursos do grid
            ConfigureGridResources(ASPxGridView1);

            // Labels dos filtros
            ASPxLabel3.Text = time.track.logic.Resources.Localization.Resx.ExportType + ":";
            // The radio list is expected to hold three items in this order; their values "0", "1"
            // and "2" are what AddEmployeeExtraHoursAndAbsences and BuildConfFile1 compare
            // against.
            ASPxRadioButtonList1.Items[0].Text = time.track.logic.Resources.Localization.Resx.AllM;
            ASPxRadioButtonList1.Items[1].Text = time.track.logic.Resources.Localization.Resx.ExtraHours;
            ASPxRadioButtonList1.Items[2].Text = time.track.logic.Resources.Localization.Resx.Absences;
            
            ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";
            ASPxLabel5.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";

            // Botões
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Consult;
            ButtonCreate.Text = time.track.logic.Resources.Localization.Resx.CreateFile;

            PageHeaderLabel.Text = "Eticadata";
        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        private void BuildFinalTable()
        {
            // Replaces any earlier session table. Duracao is the formatted text used by the grid
            // and the text file. total is a TimeSpan that the Excel export sums per employee and
            // code.
            _finalresult3 = new DataTable();
            _finalresult3.Columns.Add("Numero", typeof(String));
            _finalresult3.Columns.Add("Funcionario", typeof(String));
            _finalresult3.Columns.Add("Data", typeof(String));
            _finalresult3.Columns.Add("Codigo", typeof(String));
            _finalresult3.Columns.Add("Duracao", typeof(String));
            _finalresult3.Columns.Add("reason", typeof(String));
            _finalresult3.Columns.Add("total", typeof(TimeSpan));
        }


        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Compares the full DateTime values from the editors; an equal start and end are
            // accepted as a one-day range.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate);
            }
            else
            {
                // Saving the chosen range back to the employee filters is what pre-fills the
                // editors on the next first load.
                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
                // Clear removes the rows but keeps the columns built by BuildFinalTable, so
                // loadData can add rows straight away.
                _finalresult3.Clear();
                loadData();
                // No rows can mean nothing matched or that every row was filtered out, for example
                // by the approval check or the minimum threshold, hence the hint about
                // parameterised codes.
                if (_finalresult3.Rows.Count == 0)
                {
                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
                }

                // The audit text records the export type, the selection tree text and both dates
                // as the user saw them.
                String audiCode = String.Format(time.track.logic.Shared.Rm_GetString("ConsultEticadata", "PT"), "Eticadata", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                String audiCodeEN = String.Format(time.track.logic.Shared.Rm_GetString("ConsultEticadata", "EN"), "Eticadata", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                String audiCodeFR = String.Format(time.track.logic.Shared.Rm_GetString("ConsultEticadata", "FR"), "Eticadata", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                String audiCodeES = String.Format(time.track.logic.Shared.Rm_GetString("ConsultEticadata", "ES"), "Eticadata", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", audiCode, audiCodeEN, audiCodeFR, audiCodeES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                ASPxGridView1.DataSource = _finalresult3;
                ASPxGridView1.DataBind();
            }
        }

        private void loadData()
        {
            // Each selected node adds its rows to the shared table in turn, so rows come grouped
            // by employee in the tree's order.
            foreach (var employee in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeExtraHoursAndAbsences(employee.IdEmployees.ToString());
            }
        }

        /// <summary>
        /// Adds one employee's rows to the session table from up to two sources, chosen by the
        /// radio value: "0" takes both, "1" extra hours only, "2" absences only. Each source has
        /// its own try block, so an error while loading extra hours is logged and absences are
        /// still tried. Both queries run from the start date at 00:00 to the end date at 23:59:59,
        /// so the whole end day is included.
        /// </summary>
        private void AddEmployeeExtraHoursAndAbsences(string idEmployee)
        {
            bool showALL = false;
            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {
                    showALL = true;
                }

                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 | showALL)
                {
                    // The end bound is the end date plus one day minus one second, so a range
                    // ending on a given day covers that day up to 23:59:59.
                    DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Threshold from the employee parameter named minExtraHoursToExport, in
                        // the same units as the quantity column. If several rows match, the last
                        // one wins. A read or conversion error is logged and leaves 0, which turns
                        // the threshold off.
                        int minToIgnore = 0;
                        try
                        {
                            DataTable tableParameters = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if (tableParameters != null && tableParameters.Rows.Count > 0)
                            {
                                for (int o = 0; o < tableParameters.Rows.Count; o++)
                                {
                                    if (tableParameters.Rows[o]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        minToIgnore = Convert.ToInt32(tableParameters.Rows[o]["value"]);
                                    }
                                }
                            }
                        }
                        catch (Exception ex) { Shared.Log.Error("", ex); }

                        // Each extra-hours row is checked on its own, and the work summary is
                        // queried once per row for that row's single day.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            DateTime linhaData = Convert.ToDateTime(dt.Rows[i]["date"]);
                            DataTable check = TimeTrackLogic.Logic.DbMethods.GetWorkResume(linhaData.Date, linhaData.Date.AddDays(1).AddSeconds(-1), idEmployee, "", false, false, false, false, false, false);
                            // A row is kept when the helper returns true for its extra-hours type
                            // id, or when the first row of that day's work summary has
                            // extraHoursAproved true. Other rows are dropped without notice.
                            if (SharedUtils.IsTypeExtraHoursToIgnoreApproved(dt.Rows[i]["idTypeExtraHours"].ToString()) ||
                                (check != null && check.Rows.Count > 0 && Convert.ToBoolean(check.Rows[0]["extraHoursAproved"])))
                            {
                                String duration = dt.Rows[i]["quantity"].ToString();
                                // Only the part above the threshold is exported. Example: quantity
                                // 2.5 with threshold 1 gives "1.50". A quantity of exactly 1
                                // leaves 0, and 0.5 is below the threshold, so both rows are
                                // skipped by the continue statements.
                                if (minToIgnore > 0)
                                {
                                    try
                                    {
                                        double quantity = SharedUtils.GetDouble(dt.Rows[i]["quantity"], 0);
                                        if (minToIgnore <= quantity)
                                        {
                                            double remaining = quantity - minToIgnore;
                                            if (remaining > 0)
                                            {
                                                duration = String.Format("{0:0.00}", remaining);
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    catch (Exception ex) { Shared.Log.Error("", ex); }
                                }

                                // The HR employee number is preferred. When it is blank after
                                // trimming, the internal number is used instead.
                                String numero = dt.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                                if (dt.Rows[i]["rhEmployeeNumber"].ToString().Trim() == String.Empty)
                                {
                                    numero = dt.Rows[i]["number"].ToString();
                                }

                                double totalDuration = 0;
                                try
                                {
                                    // Rounded to one decimal, for example 1.25 becomes 1.2 under
                                    // banker's rounding, which is written as "1.2". If parsing
                                    // fails, the value stays 0.
                                    totalDuration = Math.Round(SharedUtils.GetDouble(duration, 0), 1);
                                }
                                catch (Exception ex) { Shared.Log.Error("", ex); }

                                // Rows.Add() with no values appends an empty row, which is then
                                // filled by addressing the last row index.
                                _finalresult3.Rows.Add();
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Numero"] = numero;
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Funcionario"] = dt.Rows[i]["emplName"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Data"] = dt.Rows[i]["date"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Codigo"] = dt.Rows[i]["code"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Duracao"] = totalDuration.ToString("0.0");
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["reason"] = dt.Rows[i]["description"];
                                // The rounded duration is read as hours, so 1.5 becomes 01:30:00.
                                // This is the value the Excel export adds up.
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["total"] = TimeSpan.FromHours(totalDuration);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Adding GetEmployeeDatePeriodExtraHours Eticadata Soft", ex);
            }

            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 | showALL)
                {
                    DataTable auxEmplAbsences11 = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                    if (auxEmplAbsences11 != null && auxEmplAbsences11.Rows.Count > 0)
                    {
                        if (auxEmplAbsences11 != null && auxEmplAbsences11.Rows.Count > 0)
                        {
                            for (int j = 0; j < auxEmplAbsences11.Rows.Count; j++)
                            {
                                // The absence length is rebuilt from the separate hours and
                                // minutes columns. A conversion error here ends the whole absence
                                // loop for this employee through the outer catch.
                                TimeSpan av = new TimeSpan(Convert.ToInt32(auxEmplAbsences11.Rows[j]["hours"]), Convert.ToInt32(auxEmplAbsences11.Rows[j]["minutes"]), 0);
                                // Skips absences whose combined length is negative. Zero-length
                                // absences are kept.
                                if (av.TotalMinutes >= 0)
                                {
                                    String numero = auxEmplAbsences11.Rows[j]["rhEmployeeNumber"].ToString().Trim();
                                    if (auxEmplAbsences11.Rows[j]["rhEmployeeNumber"].ToString().Trim() == String.Empty)
                                    {
                                        numero = auxEmplAbsences11.Rows[j]["number"].ToString();
                                    }

                                    _finalresult3.Rows.Add();
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Numero"] = numero;
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Funcionario"] = auxEmplAbsences11.Rows[j]["emplName"];
                                    // The absence start date is used as the row date, so an
                                    // absence is listed under the day it begins.
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Data"] = auxEmplAbsences11.Rows[j]["startDate"];
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Codigo"] = auxEmplAbsences11.Rows[j]["codeReason"];
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["reason"] = auxEmplAbsences11.Rows[j]["reasonName"];
                                    String dur = "";
                                    // For absences exported in days, the result is the fraction of
                                    // the scheduled minimum work time. It defaults to "1.0" when
                                    // no schedule is found for that day.
                                    if (Convert.ToBoolean(auxEmplAbsences11.Rows[j]["exportedInDays"]))
                                    {
                                        dur = "1.0";
                                        if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(auxEmplAbsences11.Rows[j]["idEmployee"].ToString(), Convert.ToDateTime(auxEmplAbsences11.Rows[j]["startDate"]), out DataTable tableSchedule, out _, out _))
                                        {
                                            DateTime minWorkHours = Convert.ToDateTime(tableSchedule.Rows[0]["minWorkHours"]);
                                            // Only the hour and minute parts of minWorkHours are
                                            // compared, so a full scheduled day gives exactly
                                            // "1.0" without division.
                                            if (minWorkHours.Hour == av.Hours && minWorkHours.Minute == av.Minutes)
                                            {
                                                dur = "1.0";
                                            }
                                            else
                                            {
                                                TimeSpan minWork = new TimeSpan(minWorkHours.Hour, minWorkHours.Minute, 0);
                                                // Example: a 4h absence against an 8h minimum gives
                                                // 0.5. The ".0" format has no integer digit
                                                // placeholder, so it prints ".5", and Replace turns
                                                // a culture decimal comma into a dot. A minimum of
                                                // 00:00 would make the divisor zero.
                                                Double divi = av.TotalHours / minWork.TotalHours;
                                                divi = Math.Round(divi, 1);
                                                dur = String.Format("{0:.0}", divi).Replace(",", ".");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With rounding on, minutes are moved up to the next half
                                        // hour. 2h15 and 2h30 become "2.5" (2:30), 2h45 becomes
                                        // "3.0" (3:00), and 2h00 stays "2.0". The total is changed
                                        // to match, so the Excel sums agree with the text.
                                        if (ASPxCheckBoxRound.Checked)
                                        {
                                            if (av.Minutes != 0)
                                            {
                                                if (av.Minutes > 30)
                                                {
                                                    dur = (av.Hours + 1).ToString() + ".0";
                                                    av = new TimeSpan(av.Hours + 1, 0, 0);
                                                }
                                                else
                                                {
                                                    dur = av.Hours.ToString() + ".5";
                                                    av = new TimeSpan(av.Hours, 30, 0);
                                                }
                                            }
                                            else
                                            {
                                                dur = av.Hours.ToString() + ".0";
                                                av = new TimeSpan(av.Hours, 0, 0);
                                            }
                                        }
                                        else
                                        {
                                            // Without rounding, the exact decimal hours are
                                            // written with two places: 2h15 gives "2.25".
                                            dur = String.Format("{0:0.00}", av.TotalHours).Replace(",", ".");
                                        }
                                    }
                                    // Duracao and total are written only after the type branch has
                                    // run, so the row gets both values together.
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Duracao"] = dur;
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["total"] = av;
                                }
                            }
                        }
                    }
                    auxEmplAbsences11 = null;
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences Eticadata Soft", ex);
            }
        }


        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // The export works only from the session table filled by the last consult. It does not
            // query again.
            if (_finalresult3.Rows.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheTableHasNoData);
            }
            else
            {
                BuildConfFile1();
            }
        }

        /// <summary>
        /// Writes the consult result as a text file in the downloads folder and opens its URL in a
        /// new browser window. Each table row becomes one line: the number padded with zeros to 5
        /// characters, the date as ddMMyyyy, the code, and the duration padded to 6 characters,
        /// separated by semicolons. Example: number 42 with duration 1.5 gives
        /// "00042;&lt;ddMMyyyy&gt;;&lt;code&gt;;0001.5".
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {
                String audiCode = String.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Eticadata");
                String audiCodeEN = String.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Eticadata");
                String audiCodeFR = String.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Eticadata");
                String audiCodeES = String.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Eticadata");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", audiCode, audiCodeEN, audiCodeFR, audiCodeES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // The file name carries the minute and a unique suffix, so two exports in the same
                // minute write to different files. A type prefix is added only for extra hours or
                // absences; "all" keeps the bare name.
                string path = "Eticadata_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";
                // Values other than 1 and 2 (the "all" option) leave the name unchanged. The
                // extra-hours label has its spaces removed before it is used as a prefix.
                switch (Convert.ToInt32(ASPxRadioButtonList1.Value))
                {
                    case 1:
                        path = time.track.logic.Resources.Localization.Resx.ExtraHrs.Replace(" ", "") + path;
                        break;
                    case 2:
                        path = time.track.logic.Resources.Localization.Resx.Absences + path;
                        break;
                }

                string AuxFilename = Path.Combine(TimeTrackLogic.DownloadsPath, path);
                // File.CreateText creates the file or overwrites an existing one, using UTF-8
                // encoding.
                StreamWriter output = File.CreateText(AuxFilename);
                try
                {
                    string strLigne;
                    string aux;
                    // The grid's DataSource is the session table bound in Page_Load on this
                    // postback, so indexing it with i reads the Duracao value of the same row.
                    DataTable resultTemp = (DataTable)ASPxGridView1.DataSource;
                    for (int i = 0; i < _finalresult3.Rows.Count; i++)
                    {
                        aux = _finalresult3.Rows[i]["Numero"].ToString();
                        // Zero-padding never shortens the value, so numbers longer than 5
                        // characters are written in full.
                        while (aux.Length < 5)
                        {
                            aux = "0" + aux;
                        }

                        //Numero
                        strLigne = aux;

                        //;
                        strLigne = strLigne + ";";

                        //Data
                        strLigne = strLigne + Convert.ToDateTime(_finalresult3.Rows[i]["Data"]).ToString("ddMMyyyy");

                        // Inserimos ;
                        strLigne = strLigne + ";";

                        //Cód
                        strLigne = strLigne + _finalresult3.Rows[i]["Codigo"].ToString();

                        //Inserimos ;
                        strLigne = strLigne + ";";

                        //Qtd
                        aux = resultTemp.Rows[i]["Duracao"].ToString();
                        // The duration is padded before the comma is replaced, so the padding
                        // counts the comma as one character: "2,5" becomes "0002.5".
                        while (aux.Length < 6)
                        {
                            aux = "0" + aux;
                        }

                        strLigne = strLigne + aux.Replace(",", ".");

                        output.WriteLine(strLigne);
                        strLigne = string.Empty;
                    }

                    FileInfo finfo = new FileInfo(AuxFilename);
                    if (finfo.Exists)
                    {
                        string url_exportTR2 = TimeTrackLogic.DownloadsUrl + finfo.Name;
                        // The startup script runs in the browser after the partial postback and
                        // opens the file's public URL in a new tab.
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url_exportTR2 + "','_blank');", true);
                    }

                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess, "Success");
                    resultTemp?.Dispose();
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile);
                }

                if (output != null)
                {
                    output.Close();
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile);
            }
        }

        protected void ASPxButtonCreateExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds a workbook in which rows with the same number and code are merged and
                // their total TimeSpans added, so dates are dropped and each code shows one sum
                // per employee. Two rows are then inserted above the header, with the period label
                // and both dates in the first row. Nothing happens when the table is empty, and
                // any failure is only logged.
                if (_finalresult3 != null && _finalresult3.Rows.Count > 0)
                {
                    // The name only goes down to the second. Two exports in the same second reach
                    // SaveAs with the same path.
                    string nameFile = TimeTrackLogic.ExcelPath + "\\Eticadata_" + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".xlsx";
                    Shared.Log.Debug("FileName: " + nameFile);

                    ClosedXML.Excel.XLWorkbook wb = new ClosedXML.Excel.XLWorkbook();

                    DataTable dt = new DataTable();
                    dt.Columns.Add("Número", typeof(string));
                    dt.Columns.Add("Nome funcionario", typeof(string));
                    dt.Columns.Add("Codigo", typeof(string));
                    dt.Columns.Add("Descrição", typeof(string));
                    dt.Columns.Add("Quantidade (H)", typeof(TimeSpan));

                    foreach (DataRow row in _finalresult3.Rows)
                    {
                        // Single quotes in the values are doubled so they stay valid inside the
                        // DataTable.Select filter string.
                        DataRow[] result = dt.Select(string.Format("Número = '{0}' AND Codigo = '{1}'", row["Numero"].ToString().Replace("'", "''"), row["Codigo"].ToString().Replace("'", "''")));
                        if (result.Length == 0)
                        {
                            dt.Rows.Add(row["Numero"].ToString(), row["Funcionario"].ToString(), row["Codigo"].ToString(), row["reason"].ToString(), row["total"]);
                        }
                        else
                        {
                            TimeSpan ts = (TimeSpan)row["total"];
                            // Adds this row's total to the first matching summary row. The summed
                            // value can go past 24 hours.
                            result[0]["Quantidade (H)"] = ts.Add((TimeSpan)result[0]["Quantidade (H)"]);
                        }
                    }

                    // Adding a DataTable creates the header row from its column names, followed by
                    // one row per summary entry.
                    ClosedXML.Excel.IXLWorksheet wsf = wb.Worksheets.Add(dt, "Eticadata");

                    // The two inserted rows push the table down, so the header ends up on row 3
                    // and row 2 stays empty.
                    wsf.Row(1).InsertRowsAbove(2);
                    wsf.Row(1).Cell(1).Value = "Periodo";
                    wsf.Row(1).Cell(2).Value = ASPxDateEdit1.Date;
                    wsf.Row(1).Cell(3).Value = ASPxDateEdit2.Date;

                    // Column widths are adjusted after the period row is inserted, so the dates in
                    // row 1 are included when sizing.
                    wb.Worksheet(1).Columns().AdjustToContents();
                    wb.SaveAs(nameFile);

                    FileInfo finfo = new FileInfo(nameFile);
                    if (finfo.Exists)
                    {
                        string url_exportExcel = TimeTrackLogic.ExcelUrl + finfo.Name;
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url_exportExcel + "','_blank');", true);
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("", ex);
            }
        }
    }
}
