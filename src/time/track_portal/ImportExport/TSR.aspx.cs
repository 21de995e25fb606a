/*
 * Builds a table of extra-hours and absence records for the employees chosen in the selection tree
 * over a date range, shows it in a grid, and writes it to a fixed-width text file offered for
 * download. Page_Load checks access and sets localized labels on every request. The first load
 * also restores the saved date filters, writes a view audit and creates the empty table in
 * session, and later postbacks rebind that table to the grid. ButtonImport_Click validates the
 * range, empties the table and fills it per employee with AddEmployeeExtraHoursAndAbsences, and
 * ButtonCreate_Click turns each row into one line of the file. Both click handlers expect the
 * table that the first load put in session.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.logic.Enums;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track_portal.ImportExport
{
    public partial class TSR : BasePageExtended
    {
        /// <summary>
        /// Keeps the result table in session state, so it survives postbacks for the same user. The
        /// getter returns null until something is stored, and Session.Add on an existing key
        /// replaces the stored table.
        /// </summary>
        public DataTable _finalresult6 { get { return (DataTable)Session["_finalresult6"]; } set { Session.Add("_finalresult6", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The page is open in cloud mode or with the export module licensed; the
            // null-conditional operators make a missing logic object or licence count as not
            // allowed, and the method stops at once.
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            // Labels are reset on every request, postbacks included, so they always follow the
            // current UI language.
            loadLanguageResources();

            // Only the first plain GET restores filters, audits the view and creates the table;
            // postbacks and callbacks only rebind.
            if (!IsCallback && !IsPostBack)
            {
                // Dates last saved by ButtonImport_Click are reused, so the range carries over
                // between visits that share these EmployeeDetails.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                //toAudit
                string auditPt = string.Format(Shared.Rm_GetString("ViewPage","PT"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias","PT"));
                // The same audit entry is written in four languages, each formatted with the page
                // title in that language.
                string auditEn = string.Format(Shared.Rm_GetString("ViewPage","EN"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias", "EN"));
                string auditFr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias", "FR"));
                string auditEs = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias", "ES"));

                // The view, consult and export audits on this page all use this same key, with the
                // current user's id and the "Portal" source.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPt, auditEn, auditFr, auditEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // Creates the empty table that both click handlers later clear, fill and read.
                LoadInitialData();
            }
            else
            {
                // The grid does not keep its data source between requests, so it is rebound from
                // the session table on each postback or callback to keep paging and sorting
                // working.
                if (_finalresult6 != null)
                {
                    ASPxGridView1.DataSource = _finalresult6;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, Resx.TsrSoftwareIpssMisericórdias);
            SetActiveMenuItems("ParentImportExport", "TSRExport");

            // The radio list must hold at least three items, since positions 0 to 2 are relabelled
            // here as all, extra hours and absences.
            ConfigureGridResources(ASPxGridView1);
            PageHeaderLabel.Text = Resx.TsrSoftwareIpssMisericórdias;

            ASPxLabel3.Text = Resx.ExportType + ":";
            ASPxRadioButtonList1.Items[0].Text = Resx.AllM;
            ASPxRadioButtonList1.Items[1].Text = Resx.ExtraHours;
            ASPxRadioButtonList1.Items[2].Text = Resx.Absences;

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

        private void BuildFinalTable()
        {
            // The column names here are also used as keys by AddEmployeeExtraHoursAndAbsences and BuildConfFile1, so
            // renaming a column means updating those uses as well.
            _finalresult6 = new DataTable();

            // Every column is text. Data is parsed back to a date when the file is built, and
            // Duracao always holds one decimal place.
            _finalresult6.Columns.Add("Numero", typeof(string));
            _finalresult6.Columns.Add("Funcionario", typeof(string));
            _finalresult6.Columns.Add("Data", typeof(string));
            _finalresult6.Columns.Add("Codigo", typeof(string));
            _finalresult6.Columns.Add("Duracao", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Only an end date earlier than the start date is rejected; a range of a single day
            // passes.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            // The accepted range is stored so the next first load of this page shows it again.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clear removes the rows but keeps the columns, so each consult starts from an empty
            // table with the same layout.
            _finalresult6.Clear();

            loadData();

            // Áudit
            string auditPt = string.Format(Shared.Rm_GetString("ConsultPhc","PT"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias","PT"), ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            // Besides the page name, the consult audit records the chosen export type, the
            // selection tree text and both dates as typed.
            string auditEn = string.Format(Shared.Rm_GetString("ConsultPhc", "EN"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias","EN"), ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditFr = string.Format(Shared.Rm_GetString("ConsultPhc", "FR"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias", "FR"), ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditEs = string.Format(Shared.Rm_GetString("ConsultPhc", "ES"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias", "ES"), ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPt, auditEn, auditFr, auditEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // An empty result is shown as information, not as an error, and the grid is still
            // bound so that it shows no rows.
            if (_finalresult6.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
            }

            ASPxGridView1.DataSource = _finalresult6;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            // Rows are appended in the order the selection tree returns employees, and for each
            // employee the extra-hours rows come before the absence rows.
            List<EmployeeReportDto> employees = this.SelectionTree.GetSelectedNodesReport();
            foreach (EmployeeReportDto employee in employees)
            {
                AddEmployeeExtraHoursAndAbsences(employee.IdEmployees.ToString());
            }
        }

        /// <summary>
        /// The export type value "0" sets _doBoth, so both blocks run; "1" runs only extra hours
        /// and "2" only absences. The two blocks have separate try blocks, so a failure while
        /// reading extra hours is logged and absences are still added.
        /// </summary>
        private void AddEmployeeExtraHoursAndAbsences(string idEmployee)
        {
            bool _doBoth = false;

            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {
                    _doBoth = true;
                }
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 | _doBoth == true)
                {
                    DataTable dt = null;
                    // The end date is widened to 23:59:59 of its day, so records on the last day
                    // are included; an end date of the 31st queries up to 31 23:59:59.
                    dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            int minHours = 0;

                            try
                            {
                                // The employee parameter minExtraHoursToExport sets a threshold in
                                // whole hours. If several rows carry that name the last one wins,
                                // and a value that fails to convert is logged, leaving minHours as
                                // it was.
                                DataTable dtparams = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                                if (dtparams != null)
                                {
                                    if (dtparams.Rows.Count > 0)
                                    {
                                        for (int y = 0; y < dtparams.Rows.Count; y++)
                                        {
                                            if (dtparams.Rows[y]["name"].ToString() == "minExtraHoursToExport")
                                            {
                                                minHours = Convert.ToInt32(dtparams.Rows[y]["value"]);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error("", ex);
                            }

                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                string qty = dt.Rows[i]["quantity"].ToString();

                                // With a threshold, the threshold is subtracted from each quantity
                                // and only a positive remainder is kept. With minHours 2, a
                                // quantity of 3.5 becomes "1.50", while 1.5 or exactly 2 are
                                // skipped. If the conversion throws, the original quantity is
                                // kept.
                                if (minHours > 0)
                                {
                                    try
                                    {
                                        if (minHours > SharedUtils.GetDouble(dt.Rows[i]["quantity"], 0))
                                            continue;
                                        else
                                        {
                                            double newDur = SharedUtils.GetDouble(dt.Rows[i]["quantity"], 0) - minHours;
                                            if (newDur > 0)
                                            {
                                                qty = string.Format("{0:0.00}", newDur);
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Log.Error("", e);
                                    }
                                }

                                // The HR employee number is preferred; when it is blank after
                                // trimming, the internal number is used instead.
                                string employeeNumber = dt.Rows[i]["rhEmployeeNumber"].ToString().Trim() != string.Empty ? dt.Rows[i]["rhEmployeeNumber"].ToString().Trim() : dt.Rows[i]["number"].ToString();
                                double qtd2 = 0;
                                try
                                {
                                    // Rounding to one decimal makes 1.50 into 1.5. The "0.0"
                                    // format below then writes it with the current culture's
                                    // separator, which BuildConfFile1 strips whatever it is.
                                    qtd2 = Math.Round(SharedUtils.GetDouble(qty, 0), 1);
                                }
                                catch(Exception e)
                                {
                                    Log.Error("", e);
                                }

                                // Durations that round to 0.0, such as 0.04, are left out of the
                                // table.
                                if (qtd2 > 0)
                                {
                                    // Rows.Add with no values appends an empty row, which the next
                                    // lines fill through the last index.
                                    _finalresult6.Rows.Add();

                                    _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Numero"] = employeeNumber;
                                    _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Funcionario"] = dt.Rows[i]["emplName"];
                                    _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Data"] = dt.Rows[i]["date"];
                                    _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Codigo"] = dt.Rows[i]["code"];
                                    _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Duracao"] = qtd2.ToString("0.0");
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error("Adding GetEmployeeDatePeriodExtraHours TSR Soft", ex);
            }
            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 | _doBoth == true)
                {
                    // Uses the same end-of-day widening as the extra-hours query.
                    DataTable dtAbsences = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                    if (dtAbsences != null)
                    {
                        if (dtAbsences.Rows.Count > 0)
                        {
                            if (dtAbsences != null)
                            {
                                if (dtAbsences.Rows.Count > 0)
                                {
                                    for (int i = 0; i < dtAbsences.Rows.Count; i++)
                                    {
                                        // The TimeSpan constructor carries extra minutes into
                                        // hours, so 1 hour and 90 minutes becomes 2h30, and
                                        // Minutes below is the 0–59 part.
                                        TimeSpan sp = new TimeSpan(Convert.ToInt32(dtAbsences.Rows[i]["hours"]), Convert.ToInt32(dtAbsences.Rows[i]["minutes"]), 0);

                                        // Absences with no time are skipped, so each added row has
                                        // a positive duration.
                                        if (sp.TotalMinutes > 0)
                                        {
                                            string employeeNumber = dtAbsences.Rows[i]["rhEmployeeNumber"].ToString().Trim() != string.Empty ? dtAbsences.Rows[i]["rhEmployeeNumber"].ToString().Trim() : dtAbsences.Rows[i]["number"].ToString();
                                            _finalresult6.Rows.Add();

                                            _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Numero"] = employeeNumber;
                                            _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Funcionario"] = dtAbsences.Rows[i]["emplName"];
                                            // Each absence record gives one row, dated by its
                                            // start date and coded by its reason code.
                                            _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Data"] = dtAbsences.Rows[i]["startDate"];
                                            _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Codigo"] = dtAbsences.Rows[i]["codeReason"];

                                            string aux = "";

                                            // Absence time is rounded to half hours. Zero minutes
                                            // gives ",0", 1–30 minutes gives ",5", and 31–59
                                            // minutes rounds up to the next hour. For example,
                                            // 2h20 becomes "2,5" and 2h45 becomes "3,0".
                                            if (sp.Minutes != 0)
                                            {
                                                if (sp.Minutes > 30)
                                                {
                                                    aux = ((int)sp.TotalHours + 1).ToString() + ",0";
                                                }
                                                else
                                                {
                                                    aux = ((int)sp.TotalHours).ToString() + ",5";
                                                }
                                            }
                                            else
                                            {
                                                aux = ((int)sp.TotalHours).ToString() + ",0";
                                            }

                                            _finalresult6.Rows[_finalresult6.Rows.Count - 1]["Duracao"] = aux;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    dtAbsences = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Adding GetEmployeeDatePeriodAbsences Eticadata Soft", ex);
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Refuses to build a file from an empty table, which also covers the case where no
            // consult has been run.
            if (_finalresult6.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }
            BuildConfFile1();
        }

        /// <summary>
        /// Writes the export audit first, then creates the file and writes one line per table row.
        /// The inner try covers writing and the download script; the outer try covers the audit,
        /// naming and file creation, and both show the same error alert.
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {
                string auditPt = string.Format(Shared.Rm_GetString("ExportFilesIntegration","PT"), "TSR");
                string auditEn = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "TSR");
                string auditFr = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "TSR");
                string auditEs = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "TSR");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPt, auditEn, auditFr, auditEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // The name carries the minute and a unique suffix, so two exports within one minute
                // use different names.
                string fileName = "TSR_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";
                // The "all" type (0) keeps the plain name. The other two types get a localized
                // prefix, so the name depends on the UI language, and spaces are removed only from
                // the extra-hours label.
                switch (Convert.ToInt32(ASPxRadioButtonList1.Value))
                {
                    case 1:
                        fileName = Resx.ExtraHrs.Replace(" ","") + fileName; break;
                    case 2:
                        fileName = Resx.Absences + fileName; break;
                }

                string path = Path.Combine(TimeTrackLogic.DownloadsPath, fileName);
                Utils.EnsureDirectoryExists(path);

                // File.CreateText opens the file for UTF-8 text and replaces any file already at
                // that path.
                StreamWriter file = File.CreateText(path);

                try
                {
                    string line = string.Empty;

                    /*0*/ //Data (formato yyyyddmm)
                    /*1*/ //Numero (0 + até 6 carateres - código do funcionário)
                    /*2*/ //Codigo (000 - usar o código atribuído à rubrica)
                    /*3*/ //Tratamento (H - fixo, H e ocupar 1 carater)
                    /*4*/ //Duração(9 + até 9 carateres)

                    DataTable dt = (DataTable)ASPxGridView1.DataSource;
                    // Each line joins the date, then the number left-padded with zeros to at least
                    // 5 characters, the code padded to at least 3, a fixed "H", and the duration
                    // padded to at least 9. Padding only lengthens a value, so longer values are
                    // written whole. Number "42", code "7" and duration "1,5" give the date
                    // followed by "00042007H000000015".
                    for (int i = 0; i < _finalresult6.Rows.Count; i++)
                    {
                        // The stored text is parsed with Convert.ToDateTime under the current
                        // culture, and "yyyyddMM" writes the year, then the day, then the month.
                        line = Convert.ToDateTime(_finalresult6.Rows[i]["Data"]).ToString("yyyyddMM");

                        string AuxNrMec = _finalresult6.Rows[i]["Numero"].ToString();
                        while (AuxNrMec.Length < 5)
                        {
                            AuxNrMec = "0" + AuxNrMec;
                        }
                        line += AuxNrMec;

                        string AuxCod = _finalresult6.Rows[i]["Codigo"].ToString();
                        while (AuxCod.Length < 3)
                        {
                            AuxCod = "0" + AuxCod;
                        }
                        line += AuxCod;

                        line += "H";

                        // The duration is read by row index from the table the grid is bound to,
                        // which is the session table, so row i matches. Every duration has one
                        // decimal, so removing the separator gives tenths of an hour: "2,5"
                        // becomes "25" and then "000000025".
                        string AuxHora = dt.Rows[i]["Duracao"].ToString().Replace(",", "").Replace(".", "");
                        while (AuxHora.Length < 9)
                        {
                            AuxHora = "0" + AuxHora;
                        }
                        line += AuxHora;

                        file.WriteLine(line);
                        line = string.Empty;
                    }

                    // After the postback, a startup script opens the file's download URL in a new
                    // window.
                    FileInfo fi = new FileInfo(path);
                    if (fi.Exists)
                    {
                        string ff = TimeTrackLogic.DownloadsUrl + fi.Name;
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + ff + "','_blank');", true);
                    }

                    ShowAlertBox(Resx.FileCreatedSuccess, "Success");

                    dt?.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error("BuildConfFile1", ex);

                    ShowAlertBox(Resx.ErrorCreatingFile, "Error");
                }

                // Closing flushes the buffered lines to disk, and it runs after a successful write
                // and after a failure caught by the inner block.
                if (file!=null)
                    file.Close();
            }
            catch (Exception ex)
            {
                Log.Error("BuildConfFile1", ex);

                ShowAlertBox(Resx.ErrorCreatingFile, "Error");
            }
        }
    }
}
