/*
 * Builds a list of absences and vacations for the employees picked in the selection tree over a
 * chosen date range, and exports it as an Excel workbook. The Consult button queries two sources:
 * non-presence absences, and vacations with a fixed code. It merges them into one string-column
 * table that is kept in session, so later postbacks can rebind the grid without querying again.
 * The Create File button reads that same session table, so it only has data after a successful
 * consult in the same session. Page views, consults and exports each write a four-language audit
 * entry.
 */
using time.track.logic;
using System;
using System.Data;
using ClosedXML.Excel;
using System.IO;
using System.Web.UI;
using System.Data.SqlClient;
using System.Data.Common;
using time.track.utils;

namespace time.track_portal.ImportExport
{
    public partial class GerhupAbsences : BasePageExtended
    {
        /// <summary>
        /// Result table kept in session under a fixed key, so it survives postbacks and callbacks;
        /// Session.Add replaces any earlier value under the key. It is null until the first
        /// non-postback load runs BuildFinalTable, and every consult replaces it with a new table.
        /// </summary>
        public DataTable _finalresult33 { get { return (DataTable)Session["_finalresult33"]; } set { Session.Add("_finalresult33", value); } }
        /// <summary>
        /// Comma-free handling is left to the selection tree: this holds whatever
        /// GetSelectedIdEmployeesList returns and is passed unchanged to both database queries.
        /// </summary>
        public string listEmployees { get { return (string)Session["listEmployees"]; } set { Session.Add("listEmployees", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // On cloud installs the module flag passed is true; otherwise it is the licence's
            // ModuleExportation flag, which becomes false when the licence or logic object is
            // null. If access is refused, the page stops here with no labels set and no data
            // loaded.
            if (!ValidateUserAccess((Guid?)null, (bool?)(TimeTrackLogic?.IsCloud() == true ? true : (TimeTrackLogic?.fLicence?.ModuleExportation ?? false))))
            {
                return;
            }

            loadLanguageResources();
            // Cleared on every request, so the selection only counts after loadData fills it
            // during a consult.
            listEmployees = "";

            if (!IsCallback && !IsPostBack)
            {
                // Seeds the date pickers from the filter dates shared through EmployeeDetails,
                // which ButtonImport_Click writes back after a valid consult.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                string ViewPagePT = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("GerhupAbsences", "PT"));
                string ViewPageEN = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("GerhupAbsences", "EN"));
                string ViewPageFR = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("GerhupAbsences", "FR"));
                string ViewPageES = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("GerhupAbsences", "ES"));
                // The same audit identifier is used for the view, consult and export entries, with
                // one formatted message per language.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", ViewPagePT, ViewPageEN, ViewPageFR, ViewPageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                LoadInitialData();
            }
            else
            {
                // On postbacks the grid is rebound from the session table, so it keeps showing the
                // last consult without a new query.
                if (_finalresult33 != null)
                {
                    ASPxGridView1.DataSource = _finalresult33;
                    ASPxGridView1.DataBind();
                }
            }
        }
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.ImportExport, time.track.logic.Resources.Localization.Resx.GerhupAbsences);
            SetActiveMenuItems("ParentImportExport", "GerhupAbsences");

            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.GerhupAbsences;
            ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";
            ASPxLabel5.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Consult;
            ButtonCreate.Text = time.track.logic.Resources.Localization.Resx.CreateFile;
            ASPxCheckBoxDiscount.Text = time.track.logic.Resources.Localization.Resx.ExportExtraFields;
        }
        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        /// <summary>
        /// Replaces the session table with an empty one that has the eleven string columns the grid
        /// and export read by name. This is used to clear results before each consult and after a
        /// failed one.
        /// </summary>
        private void BuildFinalTable()
        {
            _finalresult33 = new System.Data.DataTable();
            _finalresult33.Rows.Clear();
            _finalresult33.Columns.Clear();

            _finalresult33.Columns.Add("professionalSituation", typeof(string));
            _finalresult33.Columns.Add("beginDate", typeof(string));
            _finalresult33.Columns.Add("endDate", typeof(string));
            _finalresult33.Columns.Add("code", typeof(string));
            _finalresult33.Columns.Add("hours", typeof(string));
            _finalresult33.Columns.Add("beginTime", typeof(string));
            _finalresult33.Columns.Add("endTime", typeof(string));
            _finalresult33.Columns.Add("relationship", typeof(string));
            _finalresult33.Columns.Add("familyCode", typeof(string));
            _finalresult33.Columns.Add("name", typeof(string));
            _finalresult33.Columns.Add("comments", typeof(string));
        }

        /// <summary>
        /// Checks the range, stores it as the shared filter, reloads the selection, fills the
        /// session table from absences and then vacations, writes an audit entry and binds the
        /// grid. The audit and binding run even when the query fails, in which case the grid shows
        /// an empty table.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // A start date later than the end date is rejected before anything changes, so both
            // the stored filters and the previous results stay as they were.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clearing first means an exception partway through can never leave old rows mixed
            // with new ones.
            BuildFinalTable();  // clear

            try
            {
                // get filters
                loadData();

                // The end bound is the last second of the chosen end day: an end day D becomes D
                // plus one day minus one second, so D at 23:59:59. This makes absences on the
                // final day fall inside the range.
                DataTable tbl = TimeTrackLogic.Logic.DbMethods.GetEmployeesAbsencesByList(listEmployees,
                                            ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);


                if ((tbl != null) && (tbl.Rows.Count > 0))
                {
                    for (int i = 0; i < tbl.Rows.Count; i++)
                    {
                        // Only absences that do not count as presence are exported; rows flagged
                        // as presence are skipped entirely.
                        if (Convert.ToBoolean(tbl.Rows[i]["countAsPresence"]) == false)
                        {
                            // The new row's index is taken before Add, so the fields below fill
                            // the row just appended.
                            int index = _finalresult33.Rows.Count;
                            _finalresult33.Rows.Add();

                            int h = Convert.ToInt32(tbl.Rows[i]["hours"]);
                            int m = Convert.ToInt32(tbl.Rows[i]["minutes"]);

                            DateTime dfrom = Convert.ToDateTime(tbl.Rows[i]["startDate"]);
                            DateTime dto = Convert.ToDateTime(tbl.Rows[i]["endDate"]);

                            string s_begindate = dfrom.ToString("dd.MM.yyyy");
                            string s_enddate = dto.ToString("dd.MM.yyyy");
                            string s_begintime = dfrom.ToString("HH:mm");
                            string s_endtime = dto.ToString("HH:mm");

                            // Start and end times are blanked for whole-day-like absences. This
                            // applies when the duration is exactly 6, 7 or 8 hours with zero
                            // minutes, when the span is 00:00 to 23:59, or when start and end
                            // times are equal, which includes 00:00 to 00:00. For example, 09:00
                            // to 13:00 with 4 hours keeps both times, but 08:00 to 16:00 with 8
                            // hours and 0 minutes exports no times.
                            if ((((h == 6) || (h == 7) || (h == 8)) && (m == 0)) || (((s_begintime == "00:00") && (s_endtime == "23:59")) || (((s_begintime == "00:00") && (s_endtime == "00:00")) || (s_begintime == s_endtime))))
                            {
                                s_begintime = "";
                                s_endtime = "";
                            }

                            string s_code = tbl.Rows[i]["codereason"].ToString();
                            // Left-pads the reason code with zeros to four characters, so "7"
                            // becomes "0007". Codes of four or more characters are left unchanged,
                            // and an empty value becomes "0000".
                            while (s_code.Length < 4) { s_code = "0" + s_code; }

                            _finalresult33.Rows[index]["professionalSituation"] = tbl.Rows[i]["numberProfessionalSituation"];
                            _finalresult33.Rows[index]["beginDate"] = s_begindate;
                            _finalresult33.Rows[index]["endDate"] = s_enddate;
                            _finalresult33.Rows[index]["code"] = s_code;
                            // The hours column, like relationship and familyCode, is always left
                            // empty; only dates, code, times and optionally name and comments are
                            // carried.
                            _finalresult33.Rows[index]["hours"] = "";
                            _finalresult33.Rows[index]["beginTime"] = s_begintime;
                            _finalresult33.Rows[index]["endTime"] = s_endtime;
                            _finalresult33.Rows[index]["relationship"] = "";
                            _finalresult33.Rows[index]["familyCode"] = "";
                            _finalresult33.Rows[index]["name"] = tbl.Rows[i]["emplName"];
                            _finalresult33.Rows[index]["comments"] = tbl.Rows[i]["comments"];
                        }
                    }
                }
                // Vacations use the same employee list and end-of-day bound as absences and are
                // appended after them, so absence rows always come first in the table and the
                // export.
                DataTable tbl2 = TimeTrackLogic.Logic.DbMethods.getEmployeeVacationsByPeriodAndListEmployees(listEmployees, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

                if ((tbl2 != null) && (tbl2.Rows.Count > 0))
                {
                    for (int i = 0; i < tbl2.Rows.Count; i++)
                    {
                        int index = _finalresult33.Rows.Count;
                        _finalresult33.Rows.Add();

                        DateTime dfrom = Convert.ToDateTime(tbl2.Rows[i]["startDate"]);
                        DateTime dto = Convert.ToDateTime(tbl2.Rows[i]["endDate"]);

                        string s_begindate = dfrom.ToString("dd.MM.yyyy");
                        string s_enddate = dto.ToString("dd.MM.yyyy");
                        string s_begintime = "";
                        string s_endtime = "";

                        // Every vacation row gets the fixed code "0107" with no times, regardless
                        // of its length.
                        string s_code = "0107";

                        _finalresult33.Rows[index]["professionalSituation"] = tbl2.Rows[i]["numberProfessionalSituation"];
                        _finalresult33.Rows[index]["beginDate"] = s_begindate;
                        _finalresult33.Rows[index]["endDate"] = s_enddate;
                        _finalresult33.Rows[index]["code"] = s_code;
                        _finalresult33.Rows[index]["hours"] = "";
                        _finalresult33.Rows[index]["beginTime"] = s_begintime;
                        _finalresult33.Rows[index]["endTime"] = s_endtime;
                        _finalresult33.Rows[index]["relationship"] = "";
                        _finalresult33.Rows[index]["familyCode"] = "";
                        _finalresult33.Rows[index]["name"] = tbl2.Rows[i]["name"];
                        _finalresult33.Rows[index]["comments"] = tbl2.Rows[i]["observations"];
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from either query or a row conversion discards the partial results
                // and shows a generic error. Execution then continues to the audit and grid
                // binding below.
                time.track.utils.Shared.Log.Error("", ex);
                BuildFinalTable();
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorProcessingInformation, "Error", "");
            }

            // The consult message is formatted with the selection tree's displayed text and the
            // two pickers' text as shown, not the parsed dates.
            string ConsultPT = String.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "PT"),
                                                                                                                            time.track.logic.Shared.Rm_GetString("GerhupAbsences", "PT"),
                                                                                                                            SelectionTree.DdNodes.Text,
                                                                                                                            ASPxDateEdit1.Text,
                                                                                                                            ASPxDateEdit2.Text);
            string ConsultEN = String.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "EN"),
                                                                                                                            time.track.logic.Shared.Rm_GetString("GerhupAbsences", "EN"),
                                                                                                                            SelectionTree.DdNodes.Text,
                                                                                                                            ASPxDateEdit1.Text,
                                                                                                                            ASPxDateEdit2.Text);
            string ConsultFR = String.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "FR"),
                                                                                                                            time.track.logic.Shared.Rm_GetString("GerhupAbsences", "FR"),
                                                                                                                            SelectionTree.DdNodes.Text,
                                                                                                                            ASPxDateEdit1.Text,
                                                                                                                            ASPxDateEdit2.Text);
            string ConsultES = String.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "ES"),
                                                                                                                            time.track.logic.Shared.Rm_GetString("GerhupAbsences", "ES"),
                                                                                                                            SelectionTree.DdNodes.Text,
                                                                                                                            ASPxDateEdit1.Text,
                                                                                                                            ASPxDateEdit2.Text);

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", ConsultPT, ConsultEN, ConsultFR, ConsultES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            ASPxGridView1.DataSource = _finalresult33;
            ASPxGridView1.DataBind();
        }

        /// <summary>
        /// Reads the current tree selection into session just before querying, so the list always
        /// matches what is ticked at click time.
        /// </summary>
        private void loadData()
        {
            listEmployees = SelectionTree.GetSelectedIdEmployeesList();
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // An export needs rows from an earlier consult, because it reads the session table
            // rather than querying again.
            if (this._finalresult33.Rows.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheTableHasNoData, "Error", "");
                return;
            }

            BuildConfFile1();
            return;
        }

        /// <summary>
        /// Writes the workbook under a fixed name in its own folder inside the downloads folder,
        /// then opens it in a new window.
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {
                string fileName = "S02_001_Ausencias_v1.0_TP.xlsx";
                // A new GUID per export, formatted with "N" as 32 hex digits without hyphens,
                // gives each file its own folder. This lets the fixed file name be reused without
                // overwriting another user's file.
                string exportFolder = Guid.NewGuid().ToString("N");
                time.track.utils.Shared.Log.Debug("FileName: " + fileName);
                string fileFullPath = Path.Combine(TimeTrackLogic.DownloadsPath, exportFolder, fileName);
                // Creates the per-export folder, and any missing parents, before the workbook is
                // saved into it.
                Directory.CreateDirectory(Path.GetDirectoryName(fileFullPath));

                var wb = new XLWorkbook();

                DataTable dt = new DataTable();
                // The nine fixed headers map in order onto the first nine session columns; the
                // column order must match the value order in both Rows.Add calls below.
                dt.Columns.Add("Sit.Prof", typeof(string));
                dt.Columns.Add("Início", typeof(string));
                dt.Columns.Add("Real", typeof(string));
                dt.Columns.Add("GeRHuP", typeof(string));
                dt.Columns.Add("Hora de ausência", typeof(string));
                dt.Columns.Add("Inicio", typeof(string));
                dt.Columns.Add("Fim", typeof(string));
                dt.Columns.Add("Parentesco/Relação familiar", typeof(string));
                dt.Columns.Add("Código do familiar", typeof(string));

                // When the extra-fields box is checked, name and comments are added as two more
                // columns. The row-building branch must use the same check so each row has exactly
                // as many values as there are columns.
                if (ASPxCheckBoxDiscount.Checked)
                {
                    dt.Columns.Add("Nome", typeof(string));
                    dt.Columns.Add("Justificação", typeof(string));
                }


                // Every value is copied as text with ToString, so DBNull from the database becomes
                // an empty string in the sheet.
                for (int i_linha = 0; i_linha < this._finalresult33.Rows.Count; i_linha++)
                {
                    if (ASPxCheckBoxDiscount.Checked)
                    {
                        dt.Rows.Add(this._finalresult33.Rows[i_linha]["professionalSituation"].ToString(),
                            this._finalresult33.Rows[i_linha]["beginDate"].ToString(),
                            this._finalresult33.Rows[i_linha]["endDate"].ToString(),
                            this._finalresult33.Rows[i_linha]["code"].ToString(),
                            this._finalresult33.Rows[i_linha]["hours"].ToString(),
                            this._finalresult33.Rows[i_linha]["beginTime"].ToString(),
                            this._finalresult33.Rows[i_linha]["endTime"].ToString(),
                            this._finalresult33.Rows[i_linha]["relationship"].ToString(),
                            this._finalresult33.Rows[i_linha]["familyCode"].ToString(),
                            this._finalresult33.Rows[i_linha]["name"].ToString(),
                            this._finalresult33.Rows[i_linha]["comments"].ToString()
                        );
                    }
                    else
                    {
                        dt.Rows.Add(this._finalresult33.Rows[i_linha]["professionalSituation"].ToString(),
                            this._finalresult33.Rows[i_linha]["beginDate"].ToString(),
                            this._finalresult33.Rows[i_linha]["endDate"].ToString(),
                            this._finalresult33.Rows[i_linha]["code"].ToString(),
                            this._finalresult33.Rows[i_linha]["hours"].ToString(),
                            this._finalresult33.Rows[i_linha]["beginTime"].ToString(),
                            this._finalresult33.Rows[i_linha]["endTime"].ToString(),
                            this._finalresult33.Rows[i_linha]["relationship"].ToString(),
                            this._finalresult33.Rows[i_linha]["familyCode"].ToString()
                        );
                    }
                }
                // Adds the table as the workbook's only worksheet, using its column names as the
                // header row.
                wb.Worksheets.Add(dt, "S02_001_Ausencias_v1.0_TP");
                // Worksheet(1) is the sheet just added, because ClosedXML numbers worksheets from
                // one. Widths are fitted after the data is in place so they follow the longest
                // values.
                wb.Worksheet(1).Columns().AdjustToContents();

                wb.SaveAs(fileFullPath);

                FileInfo fileInfo = new FileInfo(fileFullPath);
                // The download window is opened only when the saved file can be found. The audit
                // and success message below still run in either case.
                if (fileInfo.Exists)
                {
                    // The URL mirrors the disk layout under the downloads folder: the export GUID
                    // folder, then the file name.
                    string url = TimeTrackLogic.DownloadsUrl + exportFolder + "/" + fileInfo.Name;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                }
                string ExportFilesIntegrationPT = String.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "PT"), time.track.logic.Shared.Rm_GetString("GerhupAbsences", "PT"));
                string ExportFilesIntegrationEN = String.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "EN"), time.track.logic.Shared.Rm_GetString("GerhupAbsences", "EN"));
                string ExportFilesIntegrationFR = String.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "FR"), time.track.logic.Shared.Rm_GetString("GerhupAbsences", "FR"));
                string ExportFilesIntegrationES = String.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "ES"), time.track.logic.Shared.Rm_GetString("GerhupAbsences", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", ExportFilesIntegrationPT, ExportFilesIntegrationEN, ExportFilesIntegrationFR, ExportFilesIntegrationES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                ShowAlertBox(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess, "Success", "");
            }
            catch (Exception ex)
            {
                // Any failure while creating the folder, building or saving the workbook, or
                // auditing shows an error instead of the success message, and no download window
                // is opened.
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error", "");
                time.track.utils.Shared.Log.Error("", ex);
            }
        }
    }
}
