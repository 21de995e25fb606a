/*
 * Builds an export of employees' extra hours and absences for a chosen date range and writes it as
 * a tab-separated ASC file. The page keeps its working DataTable in Session, so the grid can be
 * rebound on every postback. Consult (ButtonImport_Click) rebuilds that table and calls
 * AddEmployeeExtraHoursAndAbsences for each selected employee. Each call appends one row per
 * qualifying extra-hours or absence record. Create File (BuildConfFile1) then writes the stored
 * rows to the downloads folder in column order and opens the file in a new browser window.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using DataLayer;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.logic.Utils;
using System.DirectoryServices.AccountManagement;
using System.Data.SqlClient;
using static time.track.utils.Shared;
using Shared = time.track.logic.Shared;

namespace time.track_portal.ImportExport
{
    public partial class Artsoft2 : BasePageExtended
    {
        /// <summary>
        /// The result table is kept in Session under one key, so it survives postbacks; Session.Add
        /// replaces any table already stored there.
        /// </summary>
        public DataTable _finalresultArtsoft { get { return (DataTable)Session["_finalresultArtsoft"]; } set { Session.Add("_finalresultArtsoft", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Stops loading when access is refused; the second argument is true only on cloud
            // installs or when the licence includes the exportation module, and a missing logic
            // object or licence counts as false.
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false))) return;

            LoadLanguageResources();
            // Only the first request audits the page view, fills the date editors from the user's
            // saved filters and creates the empty result table.
            if (!IsCallback && !IsPostBack)
            {
                String _auditText_PT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), "Artsoft2");
                String _auditText_EN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), "Artsoft2");
                String _auditText_FR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), "Artsoft2");
                String _auditText_ES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), "Artsoft2");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", _auditText_PT, _auditText_EN, _auditText_FR, _auditText_ES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                LoadInitialData();
            }
            else
            {
                // The grid's DataSource is not kept between requests, so on postbacks and
                // callbacks it is rebound from the Session table when one exists.
                if (_finalresultArtsoft != null)
                {
                    ASPxGridView1.DataSource = _finalresultArtsoft;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void LoadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "Artsoft2");
            SetActiveMenuItems("ParentImportExport", "Artsoft2");
            ConfigureGridResources(ASPxGridView1);

            ASPxLabel3.Text = Resx.ExportType + ":";
            // The radio items are labelled by position; later code branches on the list's Value,
            // where "0" runs both sections, "1" extra hours only and "2" absences only.
            ASPxRadioButtonList1.Items[0].Text = Resx.AllM;
            ASPxRadioButtonList1.Items[1].Text = Resx.ExtraHours;
            ASPxRadioButtonList1.Items[2].Text = Resx.Absences;

            ASPxLabel1.Text = Resx.EndDate + ":";
            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.Employees + ":";
            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;

            PageHeaderLabel.Text = "Artsoft2";
        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        private void BuildFinalTable()
        {
            // Assigning a new table replaces the Session copy, which discards rows from any
            // earlier consult; the column order here is also the field order of each exported
            // line.
            _finalresultArtsoft = new DataTable();
            _finalresultArtsoft.Columns.Add("NrEmpr", typeof(string));
            _finalresultArtsoft.Columns.Add("DataEf", typeof(string));
            _finalresultArtsoft.Columns.Add("DataVal", typeof(string));
            _finalresultArtsoft.Columns.Add("Evento", typeof(string));
            _finalresultArtsoft.Columns.Add("EventID", typeof(string));
            _finalresultArtsoft.Columns.Add("HrMinIni", typeof(string));
            _finalresultArtsoft.Columns.Add("HrMinFim", typeof(string));
            _finalresultArtsoft.Columns.Add("TipoUnid", typeof(string));
            _finalresultArtsoft.Columns.Add("NrUni", typeof(string));
            _finalresultArtsoft.Columns.Add("NrUniDec", typeof(string));
            _finalresultArtsoft.Columns.Add("Valor", typeof(string));
            _finalresultArtsoft.Columns.Add("CategDesc", typeof(string));
            _finalresultArtsoft.Columns.Add("EventDesc", typeof(string));
            _finalresultArtsoft.Columns.Add("NrUnidFmt", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Equal start and end dates are accepted, since only an end date earlier than the
            // start is rejected.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            // Saving the dates back to the employee details lets the next first load of the page
            // start with the same range.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clearing the table first means each consult shows only the current selection and
            // date range, with no rows appended to earlier results.
            BuildFinalTable();

            loadData();

            // The info alert does not stop the method, so the audit still runs and the empty table
            // is still bound.
            if (_finalresultArtsoft.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
            }


            String _auditText_PT = string.Format(Shared.Rm_GetString("ConsultArtsoft2", "PT"), "Artsoft2", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            String _auditText_EN = string.Format(Shared.Rm_GetString("ConsultArtsoft2", "EN"), "Artsoft2", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            String _auditText_FR = string.Format(Shared.Rm_GetString("ConsultArtsoft2", "FR"), "Artsoft2", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            String _auditText_ES = string.Format(Shared.Rm_GetString("ConsultArtsoft2", "ES"), "Artsoft2", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", _auditText_PT, _auditText_EN, _auditText_FR, _auditText_ES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            ASPxGridView1.DataSource = _finalresultArtsoft;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            // Rows are appended in the order the tree returns the selected employees; for each
            // employee, extra-hours rows come before absence rows.
            var sel_empls = SelectionTree.GetSelectedNodesReport();
            foreach (EmployeeReportDto em in sel_empls)
            {
                AddEmployeeExtraHoursAndAbsences(em.IdEmployees.ToString());
            }
        }


        private void AddEmployeeExtraHoursAndAbsences(String idEmployee)
        {
            bool _showExtra_all = false;
            DataTable result;

            try
            {

                // Value "0" only sets a flag that lets both the extra-hours and absence sections
                // run.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {
                    _showExtra_all = true;
                }

                //EXTRA HOURS
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 || _showExtra_all)
                {
                    result = null;
                    // The end bound is the last second of the end day: an end date of the 31st at
                    // 00:00 becomes the 31st at 23:59:59, so that whole day is included.
                    result = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");
                    if (result != null && result.Rows.Count > 0)
                    {
                        #region Extra 
                        int _extra_minutes = 0;
                        //obter tolerancia
                        try
                        {
                            // The tolerance comes from the employee parameter named
                            // minExtraHoursToExport; if several rows match, the last one wins. If
                            // a value fails to convert, the error is logged and the tolerance
                            // keeps its previous value, starting at 0, which disables the
                            // tolerance.
                            DataTable _dt_params = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if (_dt_params != null && _dt_params.Rows.Count > 0)
                            {
                                for (int pp = 0; pp < _dt_params.Rows.Count; pp++)
                                {
                                    if (_dt_params.Rows[pp]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        _extra_minutes = Convert.ToInt32(_dt_params.Rows[pp]["value"]);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("", ex);
                        }
                        #endregion
                        for (int i = 0; i < result.Rows.Count; i++)
                        {
                            String _totalHoras = result.Rows[i]["quantity"].ToString();
                            // With a positive tolerance, the tolerance is subtracted directly from
                            // the quantity: quantity 2.5 and tolerance 1 give "1.50". Quantity
                            // 0.5, or a quantity equal to the tolerance, skips the record.
                            if (_extra_minutes > 0)
                            {
                                #region Extra 
                                try
                                {
                                    var _tempo = SharedUtils.GetDouble(result.Rows[i]["quantity"], 0.0);
                                    if (_extra_minutes > _tempo) continue;
                                    var _tempo_arredondado = _tempo - _extra_minutes;
                                    if (_tempo_arredondado > 0)
                                    {
                                        _totalHoras = String.Format("{0:0.00}", _tempo_arredondado);
                                    }
                                    else continue;
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("", ex);
                                }
                                #endregion
                            }

                            // The HR employee number is preferred; when it is blank after
                            // trimming, the internal employee number is used instead.
                            string _idEmpl = result.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                            if (result.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                            {
                                _idEmpl = result.Rows[i]["number"].ToString();
                            }
                            double _totalHorasRounded = 0;
                            try
                            {
                                // Rounds to one decimal, so "1.46" becomes 1.5. If parsing throws,
                                // the value stays 0 and the record is skipped by the check below.
                                _totalHorasRounded = Math.Round(SharedUtils.GetDouble(_totalHoras, 0.0), 1);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("", ex);
                            }

                            // The rounded quantity is read as hours: 1.5 gives a 90-minute
                            // interval and 0.1 gives 6 minutes.
                            var _interval = TimeSpan.FromHours(_totalHorasRounded);

                            if (_totalHorasRounded > 0)
                            {

                                // An empty row is appended and then filled through the last index,
                                // so these assignments must stay directly after Rows.Add.
                                _finalresultArtsoft.Rows.Add();
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrEmpr"] = _idEmpl;
                                // The effective date and the value date are both the record's
                                // date, formatted as yyyyMMdd.
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["DataEf"] = Convert.ToDateTime(result.Rows[i]["date"]).ToString("yyyyMMdd");
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["DataVal"] = Convert.ToDateTime(result.Rows[i]["date"]).ToString("yyyyMMdd");
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["Evento"] = result.Rows[i]["numberHours"].ToString();
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["EventID"] = result.Rows[i]["code"].ToString();
                                // Start and end times come from the same timestamp, so for extra
                                // hours they are always identical.
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["HrMinIni"] = Convert.ToDateTime(result.Rows[i]["date"]).ToString("HH:mm");
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["HrMinFim"] = Convert.ToDateTime(result.Rows[i]["date"]).ToString("HH:mm");
                                // Extra hours use unit type "0" with zero unit fields; the
                                // duration goes only in Valor, as whole minutes.
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["TipoUnid"] = "0";
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrUni"] = "0";
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrUniDec"] = "0";
                                // The cast truncates fractional minutes; 2.3 hours gives 138.
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["Valor"] = ((int)_interval.TotalMinutes).ToString();
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["CategDesc"] = "Trabalho Suplementar";
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["EventDesc"] = result.Rows[i]["description"].ToString();
                                // TimeSpan.Hours is only the hour component within a day, so whole
                                // days are not counted in this text: 25 hours shows as "1h 0m".
                                _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrUnidFmt"] = $"{_interval.Hours}h {_interval.Minutes}m";

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here abandons the remaining extra-hours rows for this employee. The
                // absences block below has its own try and still runs.
                Log.Error("Adding GetEmployeeDatePeriodExtraHours Artsoft2 Soft", ex);
            }


            //Absences
            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 || _showExtra_all)
                {
                    result = null;
                    // Uses the same inclusive range as extra hours, ending at 23:59:59 on the end
                    // date.
                    result = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                    if (result != null && result.Rows.Count > 0)
                    {
                        if (result != null && result.Rows.Count > 0)
                        {
                            for (int i = 0; i < result.Rows.Count; i++)
                            {
                                // The duration is built from the separate hours and minutes
                                // columns. A value that cannot be converted throws, and the catch
                                // below then abandons the rest of this employee's absences.
                                var _interval = new TimeSpan(Convert.ToInt32(result.Rows[i]["hours"]), Convert.ToInt32(result.Rows[i]["minutes"]), 0);

                                // Zero-length absences produce no row.
                                if (_interval.TotalMinutes > 0)
                                {

                                    string _idEmpl = result.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                                    if (result.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                                    {
                                        _idEmpl = result.Rows[i]["number"].ToString();
                                    }

                                    _finalresultArtsoft.Rows.Add();
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrEmpr"] = _idEmpl;
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["DataEf"] = Convert.ToDateTime(result.Rows[i]["startDate"]).ToString("yyyyMMdd");
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["DataVal"] = Convert.ToDateTime(result.Rows[i]["startDate"]).ToString("yyyyMMdd");
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["Evento"] = result.Rows[i]["abbreviation"].ToString();
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["EventID"] = result.Rows[i]["codeReason"].ToString();
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["HrMinIni"] = Convert.ToDateTime(result.Rows[i]["startDate"]).ToString("HH:mm");
                                    // Unlike extra hours, the end time is taken from the absence's
                                    // end date, so the two time fields can differ.
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["HrMinFim"] = Convert.ToDateTime(result.Rows[i]["endDate"]).ToString("HH:mm");

                                    // These defaults, one whole unit with unit type "1", are kept
                                    // when no schedule is found for the absence's start date.
                                    String _unidType = "1";
                                    String _unidItem = "1";
                                    String _nrUnidFmt = "1";

                                    // The absence is checked against the employee's schedule for
                                    // its start date; only the first returned row's minWorkHours
                                    // is used.
                                    if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(result.Rows[i]["idEmployee"].ToString(), Convert.ToDateTime(result.Rows[i]["startDate"]), out DataTable results, out bool isParcial, out bool isSchedule))
                                    {
                                        var _min_hirs = Convert.ToDateTime(results.Rows[0]["minWorkHours"]);
                                        // An absence that exactly matches the schedule's minimum
                                        // work hours counts as one day: with minWorkHours 08:00,
                                        // an 8h0m absence becomes "1.00 dias". A 4h30m absence
                                        // becomes unit type "0", Valor "270" and "4h 30m".
                                        if (_min_hirs.Hour == _interval.Hours && _min_hirs.Minute == _interval.Minutes)
                                        {
                                            _unidType = "1";
                                            _unidItem = "1";
                                            _nrUnidFmt = $"1.00 dias";
                                        }
                                        else
                                        {
                                            _unidType = "0";
                                            _unidItem = ((int)_interval.TotalMinutes).ToString();
                                            _nrUnidFmt = $"{_interval.Hours}h {_interval.Minutes}m";
                                        }
                                    }

                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["TipoUnid"] = _unidType;
                                    // Absences always write "100" into both unit fields, where
                                    // extra-hours rows write "0".
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrUni"] = "100";
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrUniDec"] = "100";
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["Valor"] = _unidItem;
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["CategDesc"] = "Faltas";
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["EventDesc"] = result.Rows[i]["reasonName"].ToString();
                                    _finalresultArtsoft.Rows[_finalresultArtsoft.Rows.Count - 1]["NrUnidFmt"] = _nrUnidFmt; ;
                                }
                            }
                        }
                    }

                    result = null;
                }
            }
            catch (Exception ex)
            {
                // Logged the same way as the extra-hours section; rows added before the failure
                // stay in the table.
                Log.Error("Adding GetEmployeeDatePeriodAbsences Artsoft2 Soft", ex);
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Only rows from the last consult stored in Session are exported, so Consult must run
            // before Create File.
            if (_finalresultArtsoft.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }

            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                String _auditText_PT = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Artsoft2");
                String _auditText_EN = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Artsoft2");
                String _auditText_FR = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Artsoft2");
                String _auditText_ES = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Artsoft2");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", _auditText_PT, _auditText_EN, _auditText_FR, _auditText_ES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                //******** HARD CODED ***********//

                String _filename = "GRHEVP_" + System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".ASC";

                // The export type picks a file name prefix: 1 adds the extra-hours resource text
                // with its spaces removed, 2 adds the absences resource text, and 0 ("all") leaves
                // the name unchanged.
                switch (Convert.ToInt32(ASPxRadioButtonList1.Value))
                {
                    case 1:
                        _filename = Resx.ExtraHrs.Replace(" ", "") + _filename;
                        break;
                    case 2:
                        _filename = Resx.Absences + _filename;
                        break;
                }

                // The file is written to the physical downloads folder; the same file name is
                // later appended to DownloadsUrl to build the browser link.
                var physicalPath = Path.Combine(TimeTrackLogic.DownloadsPath, _filename);

                // File.CreateText creates the file, or overwrites an existing one, for UTF-8 text;
                // the GUID in the name keeps exports made in the same minute from overwriting each
                // other.
                StreamWriter sw = File.CreateText(physicalPath);

                try
                {
                    string sString;

                    #region Categoria Tratamento
                    for (int i = 0; i < _finalresultArtsoft.Rows.Count; i++)
                    {
                        // Each table row becomes one line of 14 tab-separated fields in column
                        // order; values are written as stored, with no quoting or escaping.
                        sString = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\t{13}",
                            _finalresultArtsoft.Rows[i]["NrEmpr"],
                            _finalresultArtsoft.Rows[i]["DataEf"],
                            _finalresultArtsoft.Rows[i]["DataVal"],
                            _finalresultArtsoft.Rows[i]["Evento"],
                            _finalresultArtsoft.Rows[i]["EventID"],
                            _finalresultArtsoft.Rows[i]["HrMinIni"],
                            _finalresultArtsoft.Rows[i]["HrMinFim"],
                            _finalresultArtsoft.Rows[i]["TipoUnid"],
                            _finalresultArtsoft.Rows[i]["NrUni"],
                            _finalresultArtsoft.Rows[i]["NrUniDec"],
                            _finalresultArtsoft.Rows[i]["Valor"],
                            _finalresultArtsoft.Rows[i]["CategDesc"],
                            _finalresultArtsoft.Rows[i]["EventDesc"],
                            _finalresultArtsoft.Rows[i]["NrUnidFmt"]);
                        sw.WriteLine(sString);
                    }


                    #endregion

                    // CreateText has already created the file on disk, so the check normally
                    // passes and a script is registered to open the download URL in a new tab.
                    var _file = new FileInfo(physicalPath);
                    if (_file.Exists)
                    {
                        string url = TimeTrackLogic.DownloadsUrl + _file.Name;
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                    }
                    // The success alert is shown once every row has been written without an
                    // exception.
                    ShowAlertBox(Resx.FileCreatedSuccess, "Success");
                }
                catch (Exception ex)
                {
                    // A write failure is logged and reported, and execution then falls through to
                    // the cleanup below.
                    Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(Resx.ErrorCreatingFile, "Error");
                }

                #region Cleanup

                // Close runs after both success and a caught write error, flushing the buffered
                // lines; the browser only requests the file after this response is sent.
                if (sw != null)
                    sw.Close();

                #endregion
            }
            catch (Exception ex)
            {
                // The outer catch covers failures before writing starts, such as the audit call,
                // building the path or creating the file.
                Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Resx.ErrorCreatingFile, "Error");
            }
        }
    }
}
