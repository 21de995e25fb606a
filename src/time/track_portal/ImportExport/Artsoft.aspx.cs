/*
 * Builds per-employee extra-hour and absence rows for an Artsoft export over a chosen date range,
 * shows them in a grid and writes them to a comma-separated text file for download. The table
 * lives in session state, so it survives postbacks. Page_Load creates it empty on the first
 * request and only rebinds it on later requests. ButtonImport_Click clears it and refills it
 * through loadData, which calls AddEmployeeExtraHoursAndAbsences once per selected employee.
 * ButtonCreate_Click writes the file through BuildConfFile1, and only when a previous consult left
 * rows in the table.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;
using time.track.utils.Dtos;
using static time.track.utils.Shared;

namespace time.track_portal.ImportExport
{
    /// <summary>
    /// Page code-behind whose access depends on the export licence module or a cloud deployment,
    /// and whose consult and create buttons share one session-held result table.
    /// </summary>
    public class Artsoft : BasePageExtended
    {
        /// <summary>
        /// Session-backed result table keyed by a fixed name, so each user session holds one table.
        /// Session.Add replaces any earlier value under that key rather than adding a second one.
        /// It reads null until BuildFinalTable has run in the session.
        /// </summary>
        public DataTable _finalresultArtsoft { get { return (DataTable)Session["_finalresultArtsoft"]; } set { Session.Add("_finalresultArtsoft", value); } }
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
        protected ASPxGridView ASPxGridView1;
        protected ASPxButton ButtonCreate;

        // =====================================================================
        // PAGE INITIALIZATION
        // =====================================================================

        protected void Page_Load(object sender, EventArgs e)
        {
            // Access is granted when the deployment is cloud or the licence has the export module.
            // The null-conditional chains turn a missing logic object or licence into false
            // instead of throwing. When validation fails, the rest of the page setup is skipped.
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false)))
            {
                return;
            }

            loadLanguageResources();

            // On the first plain request the page audits the view, seeds the date pickers and
            // creates an empty table. On every postback or callback it rebinds the grid from
            // session instead, so the grid keeps the last consult's rows without querying again.
            if (!IsCallback && !IsPostBack)
            {
                string titlePt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), "Artsoft");
                string titleEn = string.Format(Shared.Rm_GetString("ViewPage", "EN"), "Artsoft");
                string titleFr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), "Artsoft");
                string titleEs = string.Format(Shared.Rm_GetString("ViewPage", "ES"), "Artsoft");
                // The audit entry carries the page title in four languages, built from the same
                // resource key with "Artsoft" substituted.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", titlePt, titleEn, titleFr, titleEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // The pickers start from the filters that ButtonImport_Click stores, so the last
                // consulted range is shown again on the next visit.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;


                LoadInitialData();
            }
            else
            {
                if (_finalresultArtsoft != null)
                {
                    ASPxGridView1.DataSource = _finalresultArtsoft;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Localization.ImportExport, "Artsoft");
            SetActiveMenuItems("ParentImportExport", "Artsoft");
            ConfigureGridResources(ASPxGridView1);


            ASPxLabel3.Text = Localization.ExportType + ":";
            // Item order matters. Indexes 0, 1 and 2 map to the values "0", "1" and "2" tested in
            // AddEmployeeExtraHoursAndAbsences and in the file-name switch.
            ASPxRadioButtonList1.Items[0].Text = Localization.AllM;
            ASPxRadioButtonList1.Items[1].Text = Localization.ExtraHours;
            ASPxRadioButtonList1.Items[2].Text = Localization.Absences;
            ASPxLabel1.Text = Localization.EndDate + ":";
            ASPxLabel5.Text = Localization.StartDate + ":";
            ASPxLabel2.Text = Localization.Employees + ":";

            ButtonImport.Text = Localization.Consult;
            ButtonCreate.Text = Localization.CreateFile;

            PageHeaderLabel.Text = "Artsoft";
        }

        private void LoadInitialData()
        {

            BuildFinalTable();
        }

        /// <summary>
        /// Builds the final results table structure with predefined columns
        /// </summary>
        private void BuildFinalTable()
        {
            // Replacing the session table here drops any rows left from an earlier visit. All nine
            // columns are strings, and their order is the field order written by BuildConfFile1.
            _finalresultArtsoft = new DataTable();
            _finalresultArtsoft.Columns.Add("NrEmpr", typeof(string));
            _finalresultArtsoft.Columns.Add("DataEf", typeof(string));
            _finalresultArtsoft.Columns.Add("DataVal", typeof(string));
            _finalresultArtsoft.Columns.Add("Evento", typeof(string));
            _finalresultArtsoft.Columns.Add("HrMinIni", typeof(string));
            _finalresultArtsoft.Columns.Add("TipoUnid", typeof(string));
            _finalresultArtsoft.Columns.Add("NrUni", typeof(string));
            _finalresultArtsoft.Columns.Add("Valor", typeof(string));
            _finalresultArtsoft.Columns.Add("LocTrab", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Equal start and end dates pass; only an end earlier than the start is rejected, and
            // nothing is queried or stored.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Localization.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // The range is saved before querying, so Page_Load can restore it on the next first
            // request.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clear removes rows but keeps the columns, so repeated consults replace the result
            // instead of adding to it.
            _finalresultArtsoft.Clear();

            loadData();

            // An empty result only triggers an informational alert; the audit and the grid binding
            // still run, which shows an empty grid.
            if (_finalresultArtsoft.Rows.Count == 0)
            {
                ShowAlertBox(Localization.NoDataToDisplayCheckIfHaveCodesParameterized, "Info", "");
            }

            // The consult audit records the selected export type's text, the selection tree's
            // displayed text and both dates as typed, in each of the four languages.
            string titlePt = string.Format(Shared.Rm_GetString("ConsultArtsoft", "PT"), "Artsoft", ASPxRadioButtonList1.SelectedItem.Text, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string titleEn = string.Format(Shared.Rm_GetString("ConsultArtsoft", "EN"), "Artsoft", ASPxRadioButtonList1.SelectedItem.Text, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string titleFr = string.Format(Shared.Rm_GetString("ConsultArtsoft", "FR"), "Artsoft", ASPxRadioButtonList1.SelectedItem.Text, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string titleEs = string.Format(Shared.Rm_GetString("ConsultArtsoft", "ES"), "Artsoft", ASPxRadioButtonList1.SelectedItem.Text, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", titlePt, titleEn, titleFr, titleEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            ASPxGridView1.DataSource = _finalresultArtsoft;
            ASPxGridView1.DataBind();

        }

        /// <summary>
        /// Loads data for all selected employees
        /// </summary>
        private void loadData()
        {
            // Rows are appended in the order the selection tree returns the employees. Within one
            // employee, extra-hour rows come before absence rows.
            foreach (EmployeeReportDto item in this.SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeExtraHoursAndAbsences(item.IdEmployees.ToString());
            }
        }

        // =====================================================================
        // DATA PROCESSING METHODS
        // =====================================================================

        /// <summary>
        /// Processes employee data based on selected export type (extra hours or absences)
        /// </summary>
        private void AddEmployeeExtraHoursAndAbsences(string idEmployee)
        {
            // Value "0" sets allM, which makes both the extra-hours section and the absences
            // section run for this employee.
            bool allM = false;
            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {
                    allM = true;
                }

                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 || allM)
                {
                    DataTable temp = null;
                    // The end date is widened to one second before the next midnight, so records
                    // on the whole last day fall inside the range.
                    temp = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");

                    if (temp != null && temp.Rows.Count > 0)
                    {
                        // A minutesToDeduct of zero means no deduction. If several parameter rows
                        // carry the name, the last one read wins. A failure while reading
                        // parameters is logged and leaves the value at zero.
                        int minutesToDeduct = 0;
                        try
                        {
                            DataTable _pt = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if (_pt != null && _pt.Rows.Count > 0)
                            {
                                for (int ii = 0; ii < _pt.Rows.Count; ii++)
                                {
                                    if (_pt.Rows[ii]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        minutesToDeduct = Convert.ToInt32(_pt.Rows[ii]["value"]);
                                    }
                                }
                            }
                        }
                        catch (Exception exx)
                        {
                            Log.Error("", exx);
                        }

                        for (int i = 0; i < temp.Rows.Count; i++)
                        {
                            string _value = temp.Rows[i]["quantity"].ToString();
                            // The parameter value is subtracted from the quantity as it stands.
                            // Rows where it equals or exceeds the quantity are skipped. Example:
                            // quantity 3.5 with a parameter of 2 gives "1.50". If parsing throws,
                            // the error is logged and the original quantity text is used.
                            if (minutesToDeduct > 0)
                            {
                                try
                                {
                                    double quantity = SharedUtils.GetDouble(temp.Rows[i]["quantity"], 0);
                                    if (minutesToDeduct > quantity) continue;
                                    double remaining = quantity - minutesToDeduct;

                                    if (remaining > 0)
                                    {
                                        _value = string.Format("{0:0.00}", remaining);
                                    }
                                    else
                                        continue;
                                }
                                catch (Exception exxx)
                                {
                                    Log.Error("", exxx);
                                }
                            }

                            // The trimmed rhEmployeeNumber is preferred. When it is blank, the
                            // untrimmed "number" column is used instead.
                            string _rhEmployeeNumber = temp.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                            if (temp.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                            {
                                _rhEmployeeNumber = temp.Rows[i]["number"].ToString();
                            }

                            double param1 = 0;
                            try
                            {
                                // The value is rounded to one decimal. If conversion throws,
                                // param1 stays 0 and the row is dropped by the check below.
                                param1 = Math.Round(SharedUtils.GetDouble(_value, 0), 1);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("", ex);
                            }
                            if (param1 > 0)
                            {
                                // An empty row is appended and then filled through the last index,
                                // which is the row just added.
                                _finalresultArtsoft.Rows.Add();
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrEmpr"] = _rhEmployeeNumber;
                                // Both dates in the file come from the record's date, and the
                                // start time is that same value's hour and minute.
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["DataEf"] = Convert.ToDateTime(temp.Rows[i]["date"]).ToString("yyyyMMdd");
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["DataVal"] = Convert.ToDateTime(temp.Rows[i]["date"]).ToString("yyyyMMdd");
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["Evento"] = temp.Rows[i]["code"];
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["HrMinIni"] = Convert.ToDateTime(temp.Rows[i]["date"]).ToString("HH:mm");
                                // Extra-hour rows always use unit type "0", unit number "0" and
                                // workplace "0".
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["TipoUnid"] = "0";
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrUni"] = "0";

                                // The value is treated as hours and written as whole minutes, with
                                // any fraction truncated. Example: 2.47 rounds to 2.5, which
                                // becomes "150".
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["Valor"] = ((int)TimeSpan.FromHours(param1).TotalMinutes).ToString();

                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["LocTrab"] = "0";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Each section has its own try, so a failure here still lets the absences section
                // run. Rows added before the failure stay in the table.
                Log.Error("Adding GetEmployeeDatePeriodExtraHours Artsoft Soft", ex);
            }

            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 || allM)
                {
                    DataTable temp2 = null;


                    // Absences use the same end-of-day range as extra hours.
                    temp2 = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                    if (temp2 != null && temp2.Rows.Count > 0)
                        if (temp2 != null && temp2.Rows.Count > 0)
                        {

                            for (int i = 0; i < temp2.Rows.Count; i++)
                            {

                                // The duration is built from the row's hours and minutes columns.
                                // Zero-length absences produce no row; for example, 7 hours 30
                                // gives 450 minutes and is kept.
                                TimeSpan _tt = new TimeSpan(Convert.ToInt32(temp2.Rows[i]["hours"]), Convert.ToInt32(temp2.Rows[i]["minutes"]), 0);
                                if (_tt.TotalMinutes > 0)
                                {
                                    string _rhEmployeeNumber = temp2.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                                    if (temp2.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                                    {
                                        _rhEmployeeNumber = temp2.Rows[i]["number"].ToString();
                                    }

                                    _finalresultArtsoft.Rows.Add();
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrEmpr"] = _rhEmployeeNumber;
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["DataEf"] = Convert.ToDateTime(temp2.Rows[i]["startDate"]).ToString("yyyyMMdd");
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["DataVal"] = Convert.ToDateTime(temp2.Rows[i]["startDate"]).ToString("yyyyMMdd");
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["Evento"] = temp2.Rows[i]["codeReason"];
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["HrMinIni"] = Convert.ToDateTime(temp2.Rows[i]["startDate"]).ToString("HH:mm");

                                    // Without a schedule for the employee on the absence's start
                                    // date, the row keeps these defaults: unit type "1" with a
                                    // value of "1".
                                    string type = "1";
                                    string value = "1";
                                    DataTable employeeSchedule;
                                    bool Is_Service;
                                    bool Is_Unified_Shift;

                                    // A schedule is found for the absence's employee and start
                                    // date. When the time-of-day of its minWorkHours matches the
                                    // absence's hours and minutes, the absence counts as one whole
                                    // unit. Otherwise it is written as type "0" with a value in
                                    // minutes. Example: minWorkHours 08:00 with an 8h absence
                                    // gives "1"/"1"; a 4h absence gives "0"/"240".
                                    if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(temp2.Rows[i]["idEmployee"].ToString(), Convert.ToDateTime(temp2.Rows[i]["startDate"]), out employeeSchedule, out Is_Service, out Is_Unified_Shift))
                                    {
                                        DateTime aux = Convert.ToDateTime(employeeSchedule.Rows[0]["minWorkHours"]);
                                        if (aux.Hour == _tt.Hours && aux.Minute == _tt.Minutes)
                                        {
                                            type = "1";
                                            value = "1";
                                        }
                                        else
                                        {
                                            type = "0";
                                            value = ((int)_tt.TotalMinutes).ToString();
                                        }
                                    }

                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["TipoUnid"] = type;
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrUni"] = "0";
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["Valor"] = value;
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["LocTrab"] = "0";
                                }


                            }


                        }
                    temp2 = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Adding GetEmployeeDatePeriodAbsences Artsoft Soft", ex);
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // The file is only written when the table holds rows, which means a consult must have
            // run and found data first.
            if (_finalresultArtsoft.Rows.Count == 0)
            {
                ShowAlertBox(Localization.TheTableHasNoData, "Error", "");
                return;
            }

            BuildConfFile1();
        }

        /// <summary>
        /// Builds and exports a CSV file containing Artsoft integration data
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {
                StreamWriter SW;
                string titlePt = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Artsoft");
                string titleEn = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Artsoft");
                string titleFr = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Artsoft");
                string titleEs = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Artsoft");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", titlePt, titleEn, titleFr, titleEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // The file name carries the minute and a unique suffix, so a second export within
                // the same minute does not overwrite the earlier file in the downloads folder.
                string _fileName = "Artsoft_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";

                // Only types 1 and 2 add a localized prefix; "0" (all) keeps the bare name. The
                // extra-hours label has its spaces removed, but the absences label is used as it
                // is.
                switch (Convert.ToInt32(ASPxRadioButtonList1.Value))
                {
                    case 1:
                        _fileName = Localization.ExtraHrs.Replace(" ", "") + _fileName;//extra hours
                        break;
                    case 2:
                        _fileName = Localization.Absences + _fileName; //absences
                        break;
                }


                string _finalPath = Path.Combine(TimeTrackLogic.DownloadsPath, _fileName);
                // CreateText creates the file in the downloads folder, or overwrites a file with
                // the same name.
                SW = File.CreateText(_finalPath);
                try
                {
                    string temp;
                    var dv = (DataTable)ASPxGridView1.DataSource;

                    for (int i = 0; i < _finalresultArtsoft.Rows.Count; i++)
                    {
                        // Each row becomes one line of nine comma-separated fields, such as
                        // 1042,date,date,code,"18:00",0,0,90,0. Only the start time is quoted, and
                        // other values are written with no escaping.
                        temp = string.Format("{0},{1},{2},{3},\"{4}\",{5},{6},{7},{8}"
                            , _finalresultArtsoft.Rows[i]["NrEmpr"]
                            , _finalresultArtsoft.Rows[i]["DataEf"]
                            , _finalresultArtsoft.Rows[i]["DataVal"]
                            , _finalresultArtsoft.Rows[i]["Evento"]
                            , _finalresultArtsoft.Rows[i]["HrMinIni"]
                            , _finalresultArtsoft.Rows[i]["TipoUnid"]
                            , _finalresultArtsoft.Rows[i]["NrUni"]
                            , _finalresultArtsoft.Rows[i]["Valor"]
                            , _finalresultArtsoft.Rows[i]["LocTrab"]);

                        SW.WriteLine(temp);
                    }

                    // Once the file exists, a startup script opens its download URL in a new
                    // window. Registering the script through ScriptManager makes it run after the
                    // partial postback. The writer is closed before this method returns, so the
                    // file is complete before the response reaches the browser.
                    FileInfo fi = new FileInfo(_finalPath);
                    if (fi.Exists)
                    {
                        string _Url = TimeTrackLogic.DownloadsUrl + fi.Name;

                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + _Url + "','_blank');", true);
                    }

                    ShowAlertBox(Localization.FileCreatedSuccess, "Success", "");
                    dv?.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(Localization.ErrorCreatingFile, "Error", "");
                }
                // The writer is closed after both the success path and the inner catch, because
                // the inner catch does not rethrow.
                SW?.Close();
            }
            catch (Exception ex)
            {
                // This outer handler covers failures before or while the file is created, such as
                // the audit call, building the name or opening the path, and reports them with the
                // same alert.
                Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Localization.ErrorCreatingFile, "Error", "");
            }
        }
    }
}
