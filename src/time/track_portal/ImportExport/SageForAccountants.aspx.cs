/*
 * Builds an export of employees' extra hours, absences and vacations for a date range, shows it in
 * a grid, and writes it to a semicolon-separated text file for download. The result table is kept
 * in session so that it survives postbacks: the first load creates it, the consult button refills
 * it, and the create button reads it back. Filling goes one employee at a time, and the radio list
 * value decides which sources are queried: "0" queries all three, while "1", "2" or "3" query one
 * each. Viewing the page, consulting and exporting each record an audit entry, with text formatted
 * in four languages.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using System.IO;

namespace time.track_portal.ImportExport
{
    public partial class SageForAccountants : BasePageExtended
    {
        /// <summary>
        /// The getter casts whatever is stored under the session key, so it returns null until
        /// BuildFinalTable has run in this session. Both button handlers dereference it without a
        /// null check. The setter calls Session.Add, which replaces any earlier value under the
        /// same key.
        /// </summary>
        public DataTable _finalresult3 { get { return (DataTable)Session["_finalresult3"]; } set { Session.Add("_finalresult3", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Check user access before proceeding with page load
            if (!ValidateUserAccess(isVisible: TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true)) { return; }

            // Load Language Resources
            loadLanguageResources();

            // This runs only on the first plain request. Postbacks and callbacks skip the audit
            // and keep the table already in session.
            if (!IsCallback && !IsPostBack)
            {
                // Each language's ViewPage text is formatted with the page name. The four strings
                // go to one audit call, which passes the same identifier string as the consult and
                // export audits.
                string viewPT = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", SystemLanguage.PT), "SageForAccountants");
                string viewEN = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", SystemLanguage.EN), "SageForAccountants");
                string viewFR = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", SystemLanguage.FR), "SageForAccountants");
                string viewES = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", SystemLanguage.ES), "SageForAccountants");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", viewPT, viewEN, viewFR, viewES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), SystemAuditOrigin.Portal);

                // The range comes from the user's stored filters. ButtonImport_Click writes them
                // back, so the last consulted range is shown again on a later visit.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                LoadInitialData();
            }
            else
            {
                // On every postback or callback the grid is rebound from session. The rows from
                // the last consult stay visible, and BuildConfFile1 later finds this table as the
                // grid's DataSource.
                if (_finalresult3 != null)
                {
                    ASPxGridView1.DataSource = _finalresult3;
                    ASPxGridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// This runs on every request, postbacks included, so labels and grid settings are
        /// reapplied each time.
        /// </summary>
        private void loadLanguageResources()
        {
            // Update page header & page title text
            UpdateBreadcrumbText(Resx.ImportExport, "SAGE");

            // Update active menu items
            SetActiveMenuItems("ParentImportExport", "SAGEForAccountants");

            // Configure grids resources and settings
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = "SAGE";
            ASPxLabel3.Text = Resx.ExportType + ":";
            // The radio items are addressed by position, so the list must hold at least four
            // items, or this throws.
            ASPxRadioButtonList1.Items[0].Text = Resx.AllM;
            ASPxRadioButtonList1.Items[1].Text = Resx.ExtraHours;
            ASPxRadioButtonList1.Items[2].Text = Resx.Absences;
            ASPxRadioButtonList1.Items[3].Text = Resx.Vacations;
            ASPxLabel1.Text = Resx.EndDate + ":";
            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.Employees + ":";

            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;
        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        /// <summary>
        /// Creates five string columns. The row-filling code and the file writer refer to these
        /// exact names, so a rename must change all of them. Because the columns are strings, dates
        /// and numbers are stored as text and parsed again when the file is written.
        /// </summary>
        private void BuildFinalTable()
        {
            _finalresult3 = new DataTable();
            _finalresult3.Columns.Add("Numero", typeof(string));

            _finalresult3.Columns.Add("Funcionario", typeof(string));
            _finalresult3.Columns.Add("Data", typeof(string));
            _finalresult3.Columns.Add("Codigo", typeof(string));
            _finalresult3.Columns.Add("Duracao", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Only an end date strictly before the start date is rejected. Equal dates give a
            // one-day range.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, AlertType.Error);
                return;
            }

            // The chosen range is saved before loading, so the next first load of the page
            // restores it.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clear removes the rows but keeps the columns. It needs the table created on first
            // load.
            _finalresult3.Clear();
            loadData();
            // An empty result only raises an info alert. The audit and the bind below still run,
            // so the grid shows empty.
            if (_finalresult3.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, AlertType.Info);
            }

            // The consult audit is formatted with the page name, the selected export type's text,
            // the selection tree's text, and the two date texts. SelectedItem must not be null
            // here.
            string consultarPT = string.Format(time.track.logic.Shared.Rm_GetString("ConsultSageForAccountants", SystemLanguage.PT), "SageForAccountants", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string consultarEN = string.Format(time.track.logic.Shared.Rm_GetString("ConsultSageForAccountants", SystemLanguage.EN), "SageForAccountants", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string consultarFR = string.Format(time.track.logic.Shared.Rm_GetString("ConsultSageForAccountants", SystemLanguage.FR), "SageForAccountants", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string consultarES = string.Format(time.track.logic.Shared.Rm_GetString("ConsultSageForAccountants", SystemLanguage.ES), "SageForAccountants", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", consultarPT, consultarEN, consultarFR, consultarES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), SystemAuditOrigin.Portal);

            ASPxGridView1.DataSource = _finalresult3;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            // One call runs per selected employee. Rows are appended in selection order, and
            // within each employee they come as extra hours, then absences, then vacations.
            foreach (time.track.logic.Dtos.EmployeeReportDto ss in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeExtraHoursAbsencesAndVacations(ss.IdEmployees.ToString());
            }
        }

        /// <summary>
        /// Appends this employee's rows to the session table. The three sources sit in separate try
        /// blocks, so a failure in one is logged and the others still run. Rows added before an
        /// exception stay in the table.
        /// </summary>
        private void AddEmployeeExtraHoursAbsencesAndVacations(string idEmployee)
        {
            bool hasData = false; //For All Selection
            try
            {
                // Value "0" is the all option. It sets hasData, and that makes each of the three
                // blocks below run.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {
                    hasData = true;
                }

                // The single | evaluates both operands. Neither has side effects, so the result
                // matches ||.
                if ((ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0) | hasData)
                {
                    //Querying the Extra Hours
                    DataTable tbl1 = null;
                    // The end is passed as the last second of the end day, so the whole final day
                    // is included. A midnight end date becomes 23:59:59 of the same day.
                    tbl1 = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");
                    if (tbl1 != null && tbl1.Rows.Count > 0)
                    {
                        // A threshold of 0 means no minimum. Quantities are then exported as they
                        // are.
                        var hourToExport = 0;
                        try
                        {
                            // The employee's parameters are scanned for the row named
                            // minExtraHoursToExport; if several match, the last one wins. A
                            // conversion error is logged and keeps the value held so far.
                            var dt1 = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if (dt1 != null && dt1.Rows.Count > 0)
                            {
                                for (var w = 0; w < dt1.Rows.Count; w++)
                                {
                                    if (dt1.Rows[w]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        hourToExport = Convert.ToInt32(dt1.Rows[w]["value"]);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            time.track.utils.Shared.Log.Error("", ex);
                        }

                        for (int i = 0; i < tbl1.Rows.Count; i++)
                        {
                            // The raw quantity text is the default. It is replaced only when a
                            // threshold applies.
                            var hourToExportFinal = tbl1.Rows[i]["quantity"].ToString();
                            // The threshold is subtracted from each record. With quantity 3.5 and
                            // threshold 2, 1.50 is exported. With quantity 1.5, or exactly 2, the
                            // record is skipped.
                            if (hourToExport > 0)
                            {
                                //Subset Hours
                                try
                                {
                                    var horas = SharedUtils.GetDouble(tbl1.Rows[i]["quantity"]);
                                    if (hourToExport > horas)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        //Subset
                                        var resultado = horas - hourToExport;
                                        if (resultado > 0)
                                        {
                                            hourToExportFinal = string.Format("{0:0.00}", resultado);
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // If the quantity can't be parsed, the error is logged and the
                                    // raw quantity text is kept.
                                    time.track.utils.Shared.Log.Error("", ex);
                                }
                            }

                            // A trimmed rhEmployeeNumber is preferred. When it is blank the plain
                            // number is used, untrimmed. The absence and vacation blocks use the
                            // same rule.
                            var idNumberModified = tbl1.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                            if (tbl1.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                            {
                                idNumberModified = tbl1.Rows[i]["number"].ToString();
                            }

                            double sumDuration = 0;
                            try
                            {
                                // The value is rounded to one decimal with Math.Round's default
                                // to-even rule, so 1.50 becomes 1.5 and 0.25 becomes 0.2. A parse
                                // failure leaves 0, and the row is then dropped.
                                sumDuration = Math.Round(SharedUtils.GetDouble(hourToExportFinal), 1);
                            }
                            catch (Exception ex)
                            {
                                time.track.utils.Shared.Log.Error("", ex);
                            }

                            // Rows that round to 0.0 are not exported. An input of 0.04 is one
                            // example.
                            if (sumDuration > 0)
                            {
                                //Add to the final result
                                _finalresult3.Rows.Add();
                                // Rows.Add() appends an empty row, and the last index addresses it
                                // while it is filled.
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Numero"] = idNumberModified;
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Funcionario"] = tbl1.Rows[i]["emplName"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Data"] = tbl1.Rows[i]["date"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Codigo"] = tbl1.Rows[i]["code"];
                                // The "0.0" format uses the current culture's decimal separator.
                                // The file writer later turns commas into dots.
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Duracao"] = sumDuration.ToString("0.0");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodExtraHours SageForAccountants Soft", ex);
            }

            try
            {
                if ((ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0) | hasData)
                {
                    DataTable tbl2 = null;
                    tbl2 = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                    if (tbl2 != null && tbl2.Rows.Count > 0)
                    {
                        for (int i = 0; i < tbl2.Rows.Count; i++)
                        {

                            // The duration is built from the hours and minutes columns. Absences
                            // with no time at all are skipped.
                            var tempworkTime = new TimeSpan(Convert.ToInt32(tbl2.Rows[i]["hours"]), Convert.ToInt32(tbl2.Rows[i]["minutes"]), 0);
                            if (tempworkTime.TotalMinutes > 0)
                            {
                                var idNumberModified = tbl2.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                                if (tbl2.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                                {
                                    idNumberModified = tbl2.Rows[i]["number"].ToString();
                                }
                                _finalresult3.Rows.Add();
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Numero"] = idNumberModified;
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Funcionario"] = tbl2.Rows[i]["emplName"];
                                // Data takes the absence's start date. Codigo takes its reason
                                // code.
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Data"] = tbl2.Rows[i]["startDate"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Codigo"] = tbl2.Rows[i]["codeReason"];
                                string time1 = "";
                                // Durations are rounded up to half hours. 0 minutes gives ",0", 1
                                // to 30 minutes gives ",5", and 31 to 59 minutes gives the next
                                // whole hour. For example, 2h10 becomes "2,5", 2h30 becomes "2,5"
                                // and 2h45 becomes "3,0". The comma is literal, whatever the
                                // culture.
                                if (tempworkTime.Minutes != 0)
                                {
                                    if (tempworkTime.Minutes > 30)
                                    {
                                        time1 = ((int)tempworkTime.TotalHours + 1) + ",0";
                                    }
                                    else
                                    {
                                        time1 = (int)tempworkTime.TotalHours + ",5";
                                    }
                                }
                                else
                                {
                                    time1 = (int)tempworkTime.TotalHours + ",0";
                                }
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Duracao"] = time1;
                            }
                        }
                    }
                    tbl2 = null;
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences SageForAccountants Soft", ex);
            }

            try
            {
                if ((ASPxRadioButtonList1.Value.ToString().CompareTo("3") == 0) | hasData)
                {
                    DataTable tbl2 = null;
                    // Vacations are queried over the same range, with the end extended to the last
                    // second.
                    tbl2 = TimeTrackLogic.Logic.DbMethods.getEmployeeVacationsByPeriodToPrimavera(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
                    if (tbl2 != null && tbl2.Rows.Count > 0)
                    {
                        for (int i = 0; i < tbl2.Rows.Count; i++)
                        {

                            var startDate = Convert.ToDateTime(tbl2.Rows[i]["startDate"]);
                            var endDate = Convert.ToDateTime(tbl2.Rows[i]["endDate"]);
                            var numDays = Convert.ToInt32(tbl2.Rows[i]["numberDays"]);

                            // A vacation is kept only when its start date lies inside the chosen
                            // range.
                            if (startDate.Date >= ASPxDateEdit1.Date.Date && startDate.Date <= ASPxDateEdit2.Date.Date)
                            {
                                var idNumberModified = tbl2.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                                if (tbl2.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                                {
                                    idNumberModified = tbl2.Rows[i]["number"].ToString();
                                }
                                _finalresult3.Rows.Add();
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Numero"] = idNumberModified;
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Funcionario"] = tbl2.Rows[i]["emplName"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Data"] = tbl2.Rows[i]["startDate"];
                                // Each kept vacation becomes one row with the configured vacation
                                // code and a fixed "8,0" duration, however many days it spans.
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Codigo"] = TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsCode;
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Duracao"] = "8,0";
                            }
                        }
                    }
                    tbl2 = null;
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences Primavera Soft", ex);
            }
        }

        /// <summary>
        /// An empty table stops here, before any audit or file is created. The table must exist,
        /// which means the first load has run.
        /// </summary>
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            if (_finalresult3.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, AlertType.Error);
                return;
            }

            BuildConfFile1();
        }

        /// <summary>
        /// The export audit is written first, so it is recorded even if the file can't be created.
        /// The outer catch covers failures up to opening the file, and the inner catch covers the
        /// writing loop.
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {
                StreamWriter sw = null;

                string exportPT = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", SystemLanguage.PT), "SageForAccountants");
                string exportEN = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", SystemLanguage.EN), "SageForAccountants");
                string exportFR = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", SystemLanguage.FR), "SageForAccountants");
                string exportES = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", SystemLanguage.ES), "SageForAccountants");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", exportPT, exportEN, exportFR, exportES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), SystemAuditOrigin.Portal);

                // The file name carries the minute and a unique suffix, so two exports in the same
                // minute write to different files.
                var myfile = "SageForAccountants_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";
                // The radio value is read as it stands at this click. With 1 the name gets the
                // extra-hours text, spaces removed, as a prefix; with 2 it gets the absences text.
                // Any other value keeps the base name.
                switch (Convert.ToInt32(ASPxRadioButtonList1.Value))
                {
                    case 1: myfile = Resx.ExtraHrs.Replace(" ", "") + myfile; break;
                    case 2: myfile = Resx.Absences + myfile; break;
                }

                var filePath = Path.Combine(TimeTrackLogic.DownloadsPath, myfile);
                time.track.logic.Utils.EnsureDirectoryExists(filePath);
                // File.CreateText creates the file, or overwrites an existing one, for UTF-8 text.
                sw = File.CreateText(filePath);

                try
                {
                    string strToWrite;
                    string numAux;
                    string tempAux;
                    // On this postback Page_Load has set the grid's DataSource to _finalresult3.
                    // Row i of dtt therefore lines up with row i of the loop below.
                    DataTable dtt = (DataTable)ASPxGridView1.DataSource;

                    for (int i = 0; i < _finalresult3.Rows.Count; i++)
                    {
                        numAux = _finalresult3.Rows[i]["Numero"].ToString();
                        // The number is left-padded with zeros to five characters, so "42" becomes
                        // "00042". Longer numbers are written unchanged.
                        while (numAux.Length < 5)
                        {
                            numAux = "0" + numAux;
                        }

                        strToWrite = numAux;
                        strToWrite += ";";
                        // The stored date text is parsed back and written as ddMMyyyy.
                        strToWrite += Convert.ToDateTime(_finalresult3.Rows[i]["Data"]).ToString("ddMMyyyy");
                        strToWrite += ";";
                        strToWrite += _finalresult3.Rows[i]["Codigo"].ToString();
                        strToWrite += ";";
                        // The duration is read from the grid's source. It is padded to six
                        // characters, and then each comma becomes a dot, so "2,5" becomes "0002,5"
                        // and then "0002.5".
                        tempAux = dtt.Rows[i]["Duracao"].ToString();
                        while (tempAux.Length < 6)
                        {
                            tempAux = "0" + tempAux;
                        }
                        strToWrite += tempAux.Replace(",", ".");
                        // Each line has the form number;date;code;duration, with one line per
                        // table row, in table order.
                        sw.WriteLine(strToWrite);

                        strToWrite = string.Empty;
                    }

                    // If the file exists, its download URL is opened in a new window. The script
                    // is registered through ScriptManager so it also runs after partial
                    // UpdatePanel postbacks.
                    var info = new FileInfo(filePath);
                    if (info.Exists)
                    {
                        var url = (TimeTrackLogic.DownloadsUrl + info.Name);
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                    }

                    ShowAlertBox(Resx.FileCreatedSuccess, AlertType.Success);
                    dtt?.Dispose();
                }
                catch (Exception ex)
                {
                    time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(Resx.ErrorCreatingFile, AlertType.Error);
                }

                // Closing flushes the buffered lines to disk. It runs after both a successful
                // write and a caught error in the loop.
                if (sw != null)
                {
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Resx.ErrorCreatingFile, AlertType.Error);
            }
        }
    }
}
