/*
 * Lists employees' vacation periods for a chosen date range and writes them to a tab-separated
 * download file with an .xls extension. A first, non-postback load builds two empty tables with
 * the same columns and keeps them in session state. Consulting reads vacation days for each
 * employee picked in the selection tree, merges consecutive days into periods and appends one row
 * per period to the first table, then copies it into the second. The grid shows the copy, and file
 * creation writes whatever table the grid is bound to on that postback. Opening the page,
 * consulting and exporting each write a four-language audit entry under the same audit key.
 */
using DevExpress.Data;
using DevExpress.Web;
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

namespace time.track_portal.ImportExport
{
    /// <summary>
    /// Page whose grid and export depend on the session tables built on first load, so the handlers
    /// below assume they exist.
    /// </summary>
    public class Meta4 : BasePageExtended
    {
        /// <summary>
        /// Session-backed table that collects the vacation rows; the setter replaces any existing
        /// session entry under the same key.
        /// </summary>
        public DataTable _finalresult9 { get { return (DataTable)Session["_finalresult9"]; } set { Session.Add("_finalresult9", value); } }
        /// <summary>
        /// Session-backed copy of the collected rows that the grid shows right after a consult.
        /// </summary>
        public DataTable _finalresultForm6 { get { return (DataTable)Session["_finalresultForm6"]; } set { Session.Add("_finalresultForm6", value); } }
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
        protected ASPxGridView ASPxGridView1;
        protected ASPxButton ButtonCreate;

        /// <summary>
        /// Checks access, localizes the controls, and on a first load seeds the date filters and
        /// builds the empty tables; on postbacks and callbacks it only rebinds the grid.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Access is granted on cloud installs or with the exportation licence module; a null
            // logic object or licence counts as no access.
            bool hasModule = (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false);
            if (!ValidateUserAccess(null, hasModule))
                return;

            loadLanguageResources();

            // Only the first request seeds the dates from the stored filters, so postbacks keep
            // the dates the user typed.
            if (!IsCallback && !IsPostBack)
            {
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                string title = String.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("META4", "PT"));
                string details = String.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("META4", "EN"));
                string details2 = String.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("META4", "FR"));
                string details3 = String.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("META4", "ES"));
                //audit
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", title, details, details2, details3, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                LoadInitialData();
            }
            else
            {
                // The grid's data source is not kept between requests, so it is rebound here;
                // button handlers run after this and see the grid already bound to the collected
                // table.
                if (_finalresult9 != null)
                {
                    //final table
                    ASPxGridView1.DataSource = _finalresult9;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            //Update the page breadcrumb
            UpdateBreadcrumbText(Resx.ImportExport, Resx.META4);

            //Update the dropdown menu selection
            SetActiveMenuItems("ParentImportExport", "META4");

            // Applies the shared grid resources with no extra arguments.
            ConfigureGridResources(ASPxGridView1, null, null, null, null);

            PageHeaderLabel.Text = Resx.META4;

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
        /// Both tables get the same seven columns; the export and grid columns read them by these
        /// names, so renaming one here breaks them.
        /// </summary>
        private void BuildFinalTable()
        {
            //build table...
            _finalresult9 = new DataTable();
            _finalresult9.Columns.Add("idColumn", typeof(System.Int32));
            _finalresult9.Columns.Add("regType", typeof(System.String));
            _finalresult9.Columns.Add("numFunc", typeof(System.String));
            _finalresult9.Columns.Add("dateInit", typeof(System.String));
            _finalresult9.Columns.Add("dateEnd", typeof(System.String));
            _finalresult9.Columns.Add("typeF", typeof(System.String));
            _finalresult9.Columns.Add("name", typeof(System.String));

            //build table...
            _finalresultForm6 = new DataTable();
            _finalresultForm6.Columns.Add("idColumn", typeof(System.Int32));
            _finalresultForm6.Columns.Add("regType", typeof(System.String));
            _finalresultForm6.Columns.Add("numFunc", typeof(System.String));
            _finalresultForm6.Columns.Add("dateInit", typeof(System.String));
            _finalresultForm6.Columns.Add("dateEnd", typeof(System.String));
            _finalresultForm6.Columns.Add("typeF", typeof(System.String));
            _finalresultForm6.Columns.Add("name", typeof(System.String));
        }

        /// <summary>
        /// Validates the range, stores it as the user's filters, rebuilds the tables from the
        /// selected employees, audits the consult and shows the result.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // An end date before the start date stops the consult before any filter or table
            // changes; equal dates are allowed.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            // Saving the dates here makes the next first load of the page start from this range.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clearing keeps the columns, so rows from an earlier consult don't mix with this one.
            _finalresult9.Clear();
            _finalresultForm6.Clear();

            loadData();

            string title = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), Shared.Rm_GetString("META4", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string details = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), Shared.Rm_GetString("META4", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string details2 = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), Shared.Rm_GetString("META4", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string details3 = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), Shared.Rm_GetString("META4", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            //audit
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", title, details, details2, details3, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // An empty result still binds the grid, so the grid shows no rows alongside the info
            // message.
            if (_finalresultForm6.Rows.Count == 0)
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");

            //View table...
            ASPxGridView1.DataSource = _finalresultForm6;
            ASPxGridView1.DataBind();
        }

        /// <summary>
        /// Runs once per selected employee; with nothing selected the tables stay empty.
        /// </summary>
        private void loadData()
        {
            foreach (EmployeeReportDto e in SelectionTree.GetSelectedNodesReport())
                AddEmployeeVacations(e.IdEmployees.ToString());
        }

        /// <summary>
        /// Appends one row per merged vacation period of one employee and refreshes the copy table
        /// afterwards.
        /// </summary>
        private void AddEmployeeVacations(string idEmployee)
        {
            // The counter starts at zero on each call, so idColumn values begin again at 0 for
            // every employee.
            int number = 0;
            // The start date is cut to its date part; the end date is passed as the control holds
            // it.
            DataTable resV = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodVacations(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date);
            // Turns one row per day into one row per unbroken period before any row is added.
            resV = JoinVacationsPeriodes(resV);
            if (resV != null && resV.Rows.Count > 0)
            {
                if (resV != null && resV.Rows.Count > 0)
                {
                    for (int i = 0; i < resV.Rows.Count; i++)
                    {
                        _finalresult9.Rows.Add();
                        // Each field is set on the row just added, found as the last row of the
                        // table.
                        _finalresult9.Rows[_finalresult9.Rows.Count - 1]["idColumn"] = number;
                        _finalresult9.Rows[_finalresult9.Rows.Count - 1]["regType"] = "44";
                        _finalresult9.Rows[_finalresult9.Rows.Count - 1]["dateInit"] = resV.Rows[i]["startDate"];
                        _finalresult9.Rows[_finalresult9.Rows.Count - 1]["dateEnd"] = resV.Rows[i]["endDate"];
                        _finalresult9.Rows[_finalresult9.Rows.Count - 1]["numFunc"] = resV.Rows[i]["number"];
                        _finalresult9.Rows[_finalresult9.Rows.Count - 1]["name"] = resV.Rows[i]["emplName"];
                        // The old flag picks FE for earlier years' vacation and FA for the current
                        // year's.
                        if (Convert.ToBoolean(resV.Rows[i]["old"]))
                            _finalresult9.Rows[_finalresult9.Rows.Count - 1]["typeF"] = "FE"; //Ferias anos anteriores
                        else
                            _finalresult9.Rows[_finalresult9.Rows.Count - 1]["typeF"] = "FA"; //Ferias anos corrente

                        number = number + 1;
                    }
                }
            }
            // Runs even when no rows were added, so the copy always matches the collected rows
            // after each employee.
            _finalresultForm6 = _finalresult9.Copy();
        }

        /// <summary>
        /// Merges runs of day rows into periods: a row joins the current period when its date is
        /// the day after the period's end and both its old flag and employee id match; otherwise
        /// the period is written and a new one starts.
        /// </summary>
        private DataTable JoinVacationsPeriodes(DataTable resV)
        {
            // The result has the same columns as the source, and the positional Rows.Add calls
            // below require them in the order idEmployees, idVacations, startDate, endDate,
            // observations, number, emplName, depName, days, old.
            DataTable fixedVacations = resV.Clone();
            if (resV != null && resV.Rows.Count > 0)
            {
                // The first row opens the first period; the other fields of a period come from its
                // first row only.
                string idEmployees = resV.Rows[0]["idEmployees"].ToString();
                string idVacations = resV.Rows[0]["idVacations"].ToString();
                DateTime startDate = Convert.ToDateTime(resV.Rows[0]["startDate"]);
                string observations = resV.Rows[0]["observations"].ToString();
                int number = Convert.ToInt32(resV.Rows[0]["number"]);
                string emplName = resV.Rows[0]["emplName"].ToString();
                string depName = resV.Rows[0]["depName"].ToString();
                bool oldVaca = Convert.ToBoolean(resV.Rows[0]["old"]);

                DateTime endDate = startDate;
                int days = 0;

                // Only neighbouring rows are compared, so days must arrive in date order per
                // employee to merge; out-of-order days give separate periods.
                for (int i = 1; i < resV.Rows.Count; i++)
                {
                    DateTime date = Convert.ToDateTime(resV.Rows[i]["startDate"]);
                    bool oldVaca2 = Convert.ToBoolean(resV.Rows[i]["old"]);
                    string idEmpl2 = resV.Rows[i]["idEmployees"].ToString();

                    // Example: days 3, 4, 5 and 8 of a month with equal flags give day 3 to 5 with
                    // days 2, then day 8 to 8 with days 0; days counts the added days, not the
                    // period length.
                    if (endDate.Date.AddDays(1) == date.Date && oldVaca == oldVaca2 && idEmployees == idEmpl2)
                    {
                        days++;
                        endDate = date;
                    }
                    else
                    {
                        // The finished period is written before its fields are overwritten by the
                        // row that starts the next one.
                        fixedVacations.Rows.Add(idEmployees, idVacations, startDate, endDate, observations, number, emplName, depName, days, oldVaca);
                        idEmployees = resV.Rows[i]["idEmployees"].ToString();
                        idVacations = resV.Rows[i]["idVacations"].ToString();
                        startDate = Convert.ToDateTime(resV.Rows[i]["startDate"]);
                        observations = resV.Rows[i]["observations"].ToString();
                        number = Convert.ToInt32(resV.Rows[i]["number"]);
                        emplName = resV.Rows[i]["emplName"].ToString();
                        depName = resV.Rows[i]["depName"].ToString();
                        oldVaca = Convert.ToBoolean(resV.Rows[i]["old"]);

                        endDate = startDate;
                        days = 0;
                    }

                }
                // The last period is never closed inside the loop, so it is written here.
                fixedVacations.Rows.Add(idEmployees, idVacations, startDate, endDate, observations, number, emplName, depName, days, oldVaca);
            }

            return fixedVacations;
        }

        /// <summary>
        /// Refuses to export when the collected table has no rows, checking it rather than the
        /// grid.
        /// </summary>
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            if (_finalresult9.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }

            BuildConfFile1();
        }

        /// <summary>
        /// Writes a header line, a blank line and one line per grid row, then opens the file's
        /// download address in a new browser tab.
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {
                // The name carries the minute and a unique suffix, so two exports in the same minute
                // write to different files.
                string filePath = "META4" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".xls";
                string fullPath = Path.Combine(TimeTrackLogic.DownloadsPath, filePath);

                time.track.logic.Utils.EnsureDirectoryExists(fullPath);
                // The file is overwritten if present and encoded in the Windows-1252 code page.
                var file = new StreamWriter(fullPath, false, System.Text.Encoding.GetEncoding(1252));

                try
                {
                    string title = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "META4");
                    string details = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "META4");
                    string details2 = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "META4");
                    string details3 = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "META4");

                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", title, details, details2, details3, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    // populate a dataTable from your data-source.
                    DataTable datatable = (DataTable)ASPxGridView1.DataSource;

                    // Header columns are tab-separated; the doubled tabs after the start and end
                    // dates leave empty columns that the data lines repeat.
                    string line = Resx.Society; //Cod. Empresa
                    line += '\t';
                    // Removes the ordinal sign from the label.
                    line += Resx.NoEmployee.Replace("º", ""); ;//No. Empregado
                    line += '\t';
                    line += Resx.Name;
                    line += '\t';
                    line += Resx.StartDate;
                    line += "\t";
                    line += '\t';//finalhr
                    line += Resx.EndDate;
                    line += "\t";
                    line += '\t';//finalmin
                    line += Resx.AbsenceType;//taugustudiafalta

                    file.WriteLine(line);

                    // A blank line follows the header before the data lines.
                    line = string.Empty;
                    file.WriteLine(line);

                    // Each line takes the fields in header order; the first column holds the
                    // regType value of 44.
                    for (int j = 0; j < datatable.Rows.Count; j++)
                    {
                        line = datatable.Rows[j]["regType"].ToString(); //Cod. Empresa
                        line += '\t';
                        line += datatable.Rows[j]["numFunc"].ToString(); //No. Empregado
                        line += '\t';
                        line += datatable.Rows[j]["name"].ToString();
                        line += '\t';
                        line += datatable.Rows[j]["dateInit"].ToString();
                        line += "\t";
                        line += '\t';//finalhr
                        line += datatable.Rows[j]["dateEnd"].ToString();
                        line += "\t";
                        line += '\t';//finalmin
                        line += datatable.Rows[j]["typeF"].ToString();//taugustudiafalta

                        file.WriteLine(line);

                        line = string.Empty;
                    }

                    // The download is offered only when the file exists under the downloads path;
                    // its name is appended to the downloads URL.
                    FileInfo fileUrl = new FileInfo(fullPath);

                    if (fileUrl.Exists)
                    {
                        string fileDownloadUrl = TimeTrackLogic.DownloadsUrl + fileUrl.Name;
                        // Registered as a startup script, so the new tab opens after the response
                        // reaches the browser.
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + fileDownloadUrl + "','_blank');", true); //open link on new tab
                    }

                    ShowAlertBox(Resx.FileCreatedSuccess, "Success");
                    datatable?.Dispose();
                }
                catch (Exception ex)
                {
                    time.track.utils.Shared.Log.Error(nameof(BuildConfFile1), ex);
                    ShowAlertBox(Resx.ErrorCreatingFile, "Error");
                }
                // The writer is closed after the inner try either way, so an error while writing
                // still releases the file.
                if (file != null)
                    file.Close();
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error(nameof(BuildConfFile1), ex);
                ShowAlertBox(Resx.ErrorCreatingFile, "Error");
            }
        }
    }
}
