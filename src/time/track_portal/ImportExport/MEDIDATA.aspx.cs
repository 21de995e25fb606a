/*
 * Builds a pipe-separated text file of overtime hours and absences for the employees chosen in a
 * selection tree over a date range. On the first load the page creates two empty DataTables with
 * the same columns and keeps them in Session. The consult button clears both tables, fills them
 * with one row per hour record and per absence of each selected employee, and binds the grid to
 * the second table. Every later request binds the grid to the first table again, so the create
 * button writes the file from that table. Page views, consults and file creation each add an audit
 * entry in four languages.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.logic.Dtos;

namespace time.track_portal.ImportExport
{
    public partial class MEDIDATA : BasePageExtended
    {
        /// <summary>
        /// Kept in Session so the rows survive between requests, and Session.Add replaces any value
        /// already stored under the key. Later requests bind the grid to this table, and the file
        /// is written from it.
        /// </summary>
        public DataTable _finalresult10 { get { return (DataTable)Session["_finalresult10"]; } set { Session.Add("_finalresult10", value); } }
        /// <summary>
        /// Has the same columns and gets the same rows as _finalresult10. Only the consult button
        /// binds the grid to this table.
        /// </summary>
        public DataTable _finalresultForm7 { get { return (DataTable)Session["_finalresultForm7"]; } set { Session.Add("_finalresultForm7", value); } }
        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // In cloud mode access is granted without a licence check. Otherwise the licence's
            // export module flag decides, and a missing logic object or licence counts as no
            // access. When validation fails, nothing else runs for this request.
            if (!ValidateUserAccess(licenceAccess: TimeTrackLogic?.IsCloud() != true ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true))
            {
                return;
            }

            loadLanguageResources();

            // Only a plain first request fills the dates from the filters saved on the employee
            // details, records a page-view audit and creates the Session tables.
            if (!IsCallback && !IsPostBack)
            {
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                var pagPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("MEDIDATA", "PT"));
                var pagEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("MEDIDATA", "EN"));
                var pagFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("MEDIDATA", "FR"));
                var pagES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("MEDIDATA", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pagPT, pagEN, pagFR, pagES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                LoadInitialData();
            }
            else
            {
                // The grid's DataSource isn't kept between requests. Each postback or callback
                // therefore binds it again to the Session table, and this happens before any
                // button handler runs.
                if (this._finalresult10 != null)
                {
                    ASPxGridView1.DataSource = this._finalresult10;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, Resx.MEDIDATA);
            SetActiveMenuItems("ParentImportExport", "MEDIDATA");

            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text        = Resx.MEDIDATA;
            ASPxLabel1.Text             = $"{Resx.EndDate}:";
            ASPxLabel5.Text             = $"{Resx.StartDate}:";
            ASPxLabel2.Text             = $"{Resx.Employees}:";
            ButtonImport.Text           = Resx.Consult;
            ButtonCreate.Text           = Resx.CreateFile;
            ASPxCheckBoxSubsAlim.Text   = Resx.ShowOnlyFaultsWholeDays;
        }

        #endregion

        #region Helper Methods

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        /// <summary>
        /// Replaces both Session tables with new, empty tables that have identical columns. The
        /// hour and absence code writes to both tables by column name, so the two column sets must
        /// stay in step.
        /// </summary>
        private void BuildFinalTable()
        {
            // _finalresult10 holds the rows used for the file. Its date column holds the formatted
            // date text.
            _finalresult10 = new DataTable();
            _finalresult10.Columns.Add("idColumn", typeof(int));
            _finalresult10.Columns.Add("regType", typeof(string));
            _finalresult10.Columns.Add("ref", typeof(string));
            _finalresult10.Columns.Add("numFunc", typeof(string));
            _finalresult10.Columns.Add("data", typeof(string));
            _finalresult10.Columns.Add("nHoras", typeof(string));

            // This is the table to show in the Grid with the search results
            _finalresultForm7 = new DataTable();
            _finalresultForm7.Columns.Add("idColumn", typeof(int));
            _finalresultForm7.Columns.Add("regType", typeof(string));
            _finalresultForm7.Columns.Add("ref", typeof(string));
            _finalresultForm7.Columns.Add("numFunc", typeof(string));
            _finalresultForm7.Columns.Add("data", typeof(string));
            _finalresultForm7.Columns.Add("nHoras", typeof(string));
        }

        #endregion

        #region Buttons

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // An end date before the start date stops here, and the previous rows stay in both
            // tables and in the grid.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // Saved so that the next first load of the page fills in the same range.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters   = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters     = ASPxDateEdit2.Date;

            // Clear drops the rows but keeps the columns, so each consult starts empty instead of
            // adding to the last one. This needs the Session tables made on the first load.
            this._finalresult10.Clear();
            this._finalresultForm7.Clear();

            loadData();

            // The audit texts differ only in their format key. The filtered variant takes the
            // checkbox caption as one extra argument.
            if (ASPxCheckBoxSubsAlim.Checked)
            {
                var pagPT = string.Format(Shared.Rm_GetString("ConsultFilter", "PT"), Shared.Rm_GetString("MEDIDATA", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("ShowOnlyFaultsWholeDays", "PT"));
                var pagEN = string.Format(Shared.Rm_GetString("ConsultFilter", "EN"), Shared.Rm_GetString("MEDIDATA", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("ShowOnlyFaultsWholeDays", "EN"));
                var pagFR = string.Format(Shared.Rm_GetString("ConsultFilter", "FR"), Shared.Rm_GetString("MEDIDATA", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("ShowOnlyFaultsWholeDays", "FR"));
                var pagES = string.Format(Shared.Rm_GetString("ConsultFilter", "ES"), Shared.Rm_GetString("MEDIDATA", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("ShowOnlyFaultsWholeDays", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pagPT, pagEN, pagFR, pagES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            else
            {
                var pagPT = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), Shared.Rm_GetString("MEDIDATA", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                var pagEN = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), Shared.Rm_GetString("MEDIDATA", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                var pagFR = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), Shared.Rm_GetString("MEDIDATA", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                var pagES = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), Shared.Rm_GetString("MEDIDATA", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pagPT, pagEN, pagFR, pagES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }

            // The empty table is still bound below, so an earlier result doesn't stay on screen.
            if (_finalresultForm7.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info", "");
            }

            ASPxGridView1.DataSource = this._finalresultForm7;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            // Each selected employee adds its own rows in turn. Nothing is sorted or merged, so
            // rows follow the order in which the selection returns employees.
            var myList = this.SelectionTree.GetSelectedNodesReport();
            foreach (var item in myList)
            {
                AddEmployeeHoursAndAbsences(item.IdEmployees.ToString());
            }
        }

        private void AddEmployeeHoursAndAbsences(string idEmployee)
        {
            // The start loses its time of day, and the end becomes the last second of the end day.
            // An end date at any hour becomes 23:59:59 of that day, so the whole end day is
            // included.
            var wdStart         = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day);
            var wdEnd           = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day).AddDays(1).AddSeconds(-1);
            DataTable hourTable = TimeTrackLogic.Logic.DbMethods.GetWorkResume(wdStart, wdEnd, idEmployee, "", false, false, false, true, false, false);
            // Numbering restarts at 0 for each employee and runs through the hour rows and then
            // the absence rows. idColumn is therefore unique only within one employee.
            int linha = 0;

            if (hourTable != null && hourTable.Rows.Count > 0)
            {
                for (int i = 0; i < hourTable.Rows.Count; i++)
                {
                    // An empty row is added and then filled through index Rows.Count - 1, which is
                    // the row just added.
                    this._finalresult10.Rows.Add(new object[] { });
                    this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["idColumn"] = linha;
                    this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["regType"] = "H";
                    this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["ref"] = "00";
                    // The number is read as an int and stored as its text in a string column. A
                    // value that isn't a number throws here.
                    this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["numFunc"] = Convert.ToInt32(hourTable.Rows[i]["number"]);
                    DateTime _data = Convert.ToDateTime(hourTable.Rows[i]["date"]);
                    // Builds year/month/day with a two-digit month and day, so month 3 and day 5
                    // end in "/03/05".
                    string ano = _data.Year.ToString() + "/";
                    if (_data.Month < 10) ano += "0";
                    ano += _data.Month.ToString() + "/";
                    if (_data.Day < 10) ano += "0";
                    ano += _data.Day.ToString();
                    // The file table and the grid table both get the formatted text.
                    // "Data" finds the "data" column because DataTable column
                    // lookup ignores case when there is only one match.
                    this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["Data"] = ano;
                    // Only the clock part of extraHours counts. A value of 01:30:00 gives 1.5
                    // hours and the text "1.5", with the decimal separator of the current culture.
                    // Any day part is dropped, so the total stays under 24.
                    DateTime _hour = Convert.ToDateTime(hourTable.Rows[i]["extraHours"]);
                    TimeSpan span = new TimeSpan(_hour.Hour, _hour.Minute, _hour.Second);
                    double hour = span.TotalHours;
                    this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["nHoras"] = hour.ToString("#0.0");

                    #region FORMGRID

                    // The grid row repeats the same values and idColumn, so the two tables hold
                    // matching rows.
                    this._finalresultForm7.Rows.Add(new object[] { });
                    this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["idColumn"] = linha;
                    this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["regType"] = "H";
                    this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["ref"] = "00";
                    this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["numFunc"] = Convert.ToInt32(hourTable.Rows[i]["number"]);
                    this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["Data"] = ano;
                    this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["nHoras"] = hour.ToString("#0.0");

                    #endregion

                    linha++;
                }
            }

            // The absence query ends at wdEnd, the same period as the hour rows.
            DataTable absenceTable = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, wdStart, wdEnd, true);
            if (absenceTable != null && absenceTable.Rows.Count > 0)
            {
                if (absenceTable != null && absenceTable.Rows.Count > 0)
                {
                    for (int i = 0; i < absenceTable.Rows.Count; i++)
                    {
                        this._finalresult10.Rows.Add(new object[] { });
                        this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["idColumn"] = linha;
                        this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["regType"] = "F";
                        // Reason codes are padded on the left to two characters: "5" becomes "05",
                        // and longer codes stay as they are.
                        string _refer = absenceTable.Rows[i]["codeReason"].ToString();
                        if (_refer.Length < 2)
                        {
                            _refer = "0" + _refer;
                        }
                        this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["ref"] = _refer;
                        this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["numFunc"] = Convert.ToInt32(absenceTable.Rows[i]["number"]);
                        DateTime _data = Convert.ToDateTime(absenceTable.Rows[i]["startDate"]);
                        string ano = _data.Year.ToString() + "/";
                        if (_data.Month < 10) ano += "0";
                        ano += _data.Month.ToString() + "/";
                        if (_data.Day < 10) ano += "0";
                        ano += _data.Day.ToString();
                        this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["Data"] = ano;
                        double _hour;
                        // An absence of one day or less counts its hours and minutes, so 3 and 30
                        // give 3.5. A longer absence counts 7 hours per day, so 2 days give 14.
                        if (Convert.ToInt32(absenceTable.Rows[i]["numberDays"]) <= 1)
                        {
                            TimeSpan _span = new TimeSpan(Convert.ToInt32(absenceTable.Rows[i]["hours"]), Convert.ToInt32(absenceTable.Rows[i]["minutes"]), 0);
                            _hour = _span.TotalHours;
                        }
                        else
                        {
                            _hour = Convert.ToInt32(absenceTable.Rows[i]["numberDays"]) * 7;
                        }
                        // With the box checked, hours become days by dividing by 7, and
                        // Convert.ToInt32 rounds to the nearest whole number with ties going to
                        // even. So 14 hours gives "2.0", while 3.5 hours gives 0.5, which rounds
                        // to "0.0". Hour rows ignore this option.
                        if (ASPxCheckBoxSubsAlim.Checked)
                        {
                            _hour = _hour / 7;
                            this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["nHoras"] = Convert.ToInt32(_hour).ToString("#0.0");
                        }
                        else
                        {
                            this._finalresult10.Rows[this._finalresult10.Rows.Count - 1]["nHoras"] = _hour.ToString("#0.0");
                        }

                        #region FORMGRID

                        this._finalresultForm7.Rows.Add(new object[] { });
                        this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["idColumn"] = linha;
                        this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["regType"] = "F";
                        _refer = absenceTable.Rows[i]["codeReason"].ToString();
                        if (_refer.Length < 2)
                        {
                            _refer = "0" + _refer;
                        }
                        this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["ref"] = _refer;
                        this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["numFunc"] = Convert.ToInt32(absenceTable.Rows[i]["number"]);
                        this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["Data"] = ano;
                        // When the box is checked, _hour was already divided by 7 above, so both
                        // tables get the same text.
                        if (ASPxCheckBoxSubsAlim.Checked)
                        {
                            this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["nHoras"] = Convert.ToInt32(_hour).ToString("#0.0");
                        }
                        else
                        {
                            this._finalresultForm7.Rows[this._finalresultForm7.Rows.Count - 1]["nHoras"] = _hour.ToString("#0.0");
                        }

                        #endregion

                        linha++;
                    }
                }
            }
        }

        #endregion

        #region CreateFiels

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Checks the Session table rather than the grid. By this point Page_Load has bound the
            // grid to this same table.
            if (this._finalresult10.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error", "");
                return;
            }

            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                var pagPT = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "MEDIDATA");
                var pagEN = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "MEDIDATA");
                var pagFR = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "MEDIDATA");
                var pagES = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "MEDIDATA");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pagPT, pagEN, pagFR, pagES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // The month isn't padded, so month 3 gives "MEDIDATA_<year>_3.txt".
                // File.CreateText overwrites an existing file, so each export in the same month
                // replaces the one before.
                string confFile = "MEDIDATA_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() +".txt";
                string confFilePath = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, confFile);

                time.track.logic.Utils.EnsureDirectoryExists(confFilePath);

                System.IO.StreamWriter file = System.IO.File.CreateText(confFilePath);
                try
                {
                    // On this postback Page_Load bound the grid to _finalresult10, so this is that
                    // Session table.
                    DataTable dtAux = (DataTable)this.ASPxGridView1.DataSource;

                    string wLine;
                    // Each row becomes numFunc|Data|ref|nHoras|regType, for example
                    // "123|<year>/03/05|00|1.5|H". Decimal commas in nHoras are turned into dots,
                    // so the file doesn't depend on the culture the row was built under.
                    for (int w = 0; w < dtAux.Rows.Count; w++)
                    {
                        wLine = dtAux.Rows[w]["numFunc"].ToString();
                        wLine += "|";
                        wLine += dtAux.Rows[w]["Data"].ToString(); ;
                        wLine += "|";
                        wLine += dtAux.Rows[w]["ref"].ToString();
                        wLine += "|";
                        wLine += dtAux.Rows[w]["nHoras"].ToString().Replace(',', '.');
                        wLine += "|";
                        wLine += dtAux.Rows[w]["regType"].ToString();

                        file.WriteLine(wLine);
                        wLine = string.Empty;
                    }

                    // The download opens in a new browser window at the downloads URL plus the
                    // file name. It is registered as a startup script so that it runs when this
                    // response loads.
                    System.IO.FileInfo fl = new System.IO.FileInfo(confFilePath);
                    if (fl.Exists)
                    {
                        string filePath = TimeTrackLogic.DownloadsUrl + fl.Name;
                        ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", $"window.open('{filePath}','_blank');", true);
                    }

                    ShowAlertBox(Resx.FileCreatedSuccess, "Success", "");
                    dtAux?.Dispose();
                }
                catch (Exception ex)
                {
                    // A failure while writing is logged and reported here without leaving the
                    // outer block, so the Close below still runs.
                    time.track.utils.Shared.Log.Error(nameof(BuildConfFile1), ex);
                    ShowAlertBox(Resx.ErrorCreatingFile, "Error", "");
                }

                // Reached after a successful write and after a caught write error alike, so the
                // file handle is released on both paths.
                file?.Close();
            }
            catch (Exception ex)
            {
                // Catches failures that happen before the writer exists, such as building the
                // path, creating the directory or opening the file.
                time.track.utils.Shared.Log.Error(nameof(BuildConfFile1), ex);
                ShowAlertBox(Resx.ErrorCreatingFile, "Error", "");
            }
        }

        #endregion
    }
}
