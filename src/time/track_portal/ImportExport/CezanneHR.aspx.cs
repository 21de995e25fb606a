/*
 * Builds a per-day attendance export from employee clock movements and writes it to an Excel
 * workbook for download. On first load the page restores the saved date filters, writes an audit
 * entry and creates an empty result table. On later postbacks and callbacks it rebinds the grid to
 * that table, which lives in session state. The consult button reads the selected employees,
 * fetches their movements for the date range and pairs them into rows with a begin and end hour.
 * The create-file button then turns those rows into an .xlsx file under the downloads path and
 * opens its URL in a new window.
 */
namespace time.track_portal.ImportExport
{
    using ClosedXML.Excel;
    using DataLayer;
    using DevExpress.Web;
    using System;
    using System.Data;
    using System.IO;
    using System.Web.UI;
    using time.track.logic;
    using time.track.logic.Resources.Localization;

    public partial class CezanneHR : BasePageExtended
    {
        /// <summary>
        /// Result table kept in session state so it survives postbacks. Page_Load rebinds the grid
        /// to it, and the create-file step exports it. Setting it overwrites the existing session
        /// entry.
        /// </summary>
        public DataTable _finalresult22 { get { return (DataTable)Session["_finalresult22"]; } set { Session.Add("_finalresult22", value); } }
        /// <summary>
        /// Employee id list from the selection tree, passed as-is to the movement query. Page_Load
        /// clears it on every request, and the consult handler refills it through loadData before
        /// querying, because event handlers run after Page_Load.
        /// </summary>
        public string listEmployees { get { return (string)Session["listEmployees"]; } set { Session.Add("listEmployees", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The ?? binds tighter than ?:, so this reads (IsCloud() ?? false) ? true :
            // (ModuleExportation ?? false). Cloud installs always pass, while others need the
            // export module licence.
            var fLicenceOK = this.TimeTrackLogic?.IsCloud() ?? false ? (bool?)true : this.TimeTrackLogic?.fLicence?.ModuleExportation ?? false;
            // When access is refused, nothing else runs: no labels, grid binding or audit.
            if (!this.ValidateUserAccess(null, fLicenceOK))
            {
                return;
            }

            this.loadLanguageResources();

            this.listEmployees = "";
            // On the first GET only, restore the filters, audit the view and start with an empty
            // table. Postbacks and callbacks instead rebind the saved table so the grid keeps its
            // rows.
            if (!this.IsCallback && !this.IsPostBack)
            {
                this.ASPxDateEdit1.Date = this.TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                this.ASPxDateEdit2.Date = this.TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                // Each audit entry carries the same message in four languages, built from a
                // localized template plus the localized page name.
                var textPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("CezanneHR", "PT"));
                var textEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("CezanneHR", "EN"));
                var textFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("CezanneHR", "FR"));
                var textES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("CezanneHR", "ES"));
                this.TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", textPT, textEN, textFR, textES, this.TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                this.LoadInitialData();
            }
            else if (this._finalresult22 != null)
            {
                this.ASPxGridView1.DataSource = this._finalresult22;
                this.ASPxGridView1.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            this.UpdateBreadcrumbText(Resx.ImportExport, Resx.CezanneHR);
            this.SetActiveMenuItems("ParentImportExport", "CezanneHR");

            this.ConfigureGridResources(this.ASPxGridView1);

            this.PageHeaderLabel.Text = Resx.CezanneHR;

            //Nav
            this.ASPxLabel1.Text = Resx.EndDate + ":";
            this.ASPxLabel5.Text = Resx.StartDate + ":";
            this.ASPxLabel2.Text = Resx.Employees + ":";
            this.ButtonImport.Text = Resx.Consult;
            //Details
            this.ButtonCreate.Text = Resx.CreateFile;
        }

        private void LoadInitialData()
        {
            this.BuildFinalTable();
        }

        private void BuildFinalTable()
        {
            // Replaces the session table with a fresh one, so the Clear calls act on a new empty
            // table. The twelve columns match the argument order of every Rows.Add call in
            // ButtonImport_Click. Only date is typed as DateTime.
            this._finalresult22 = new DataTable();
            this._finalresult22.Rows.Clear();
            this._finalresult22.Columns.Clear();

            this._finalresult22.Columns.Add("number");
            this._finalresult22.Columns.Add("firstName");
            this._finalresult22.Columns.Add("lastname");
            this._finalresult22.Columns.Add("nameType");
            this._finalresult22.Columns.Add("date", typeof(DateTime));
            this._finalresult22.Columns.Add("code");
            this._finalresult22.Columns.Add("activity");
            this._finalresult22.Columns.Add("timeCode");
            this._finalresult22.Columns.Add("beginHour");
            this._finalresult22.Columns.Add("endHour");
            this._finalresult22.Columns.Add("comments");
            this._finalresult22.Columns.Add("action");
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Rejects a range whose end precedes its start. Equal dates are allowed and cover one
            // day.
            if (this.ASPxDateEdit2.Date < this.ASPxDateEdit1.Date)
            {
                this.ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // Saves the chosen range on the user's details so the next first load of the page
            // restores it.
            this.TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = this.ASPxDateEdit1.Date;
            this.TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = this.ASPxDateEdit2.Date;

            // Resets the table before querying, so a consult never appends to an earlier result.
            this.BuildFinalTable();

            this.loadData();

            var textPT = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), Shared.Rm_GetString("CezanneHR", "PT"), this.SelectionTree.DdNodes.Text, this.ASPxDateEdit1.Text, this.ASPxDateEdit2.Text);
            var textEN = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), Shared.Rm_GetString("CezanneHR", "EN"), this.SelectionTree.DdNodes.Text, this.ASPxDateEdit1.Text, this.ASPxDateEdit2.Text);
            var textFR = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), Shared.Rm_GetString("CezanneHR", "FR"), this.SelectionTree.DdNodes.Text, this.ASPxDateEdit1.Text, this.ASPxDateEdit2.Text);
            var textES = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), Shared.Rm_GetString("CezanneHR", "ES"), this.SelectionTree.DdNodes.Text, this.ASPxDateEdit1.Text, this.ASPxDateEdit2.Text);
            this.TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", textPT, textEN, textFR, textES, this.TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // The upper bound is the last second of the end date. For a range of 05/03 to 07/03,
            // the query runs from 05/03 00:00:00 to 07/03 23:59:59.
            DataTable dtMov = this.TimeTrackLogic.Logic.DbMethods.GetEmployeeAllMovimentsByListIdEmployeesAndInterval(this.listEmployees, this.ASPxDateEdit1.Date.Date, this.ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
            if (dtMov != null)
            {
                DataView dv = dtMov.DefaultView;
                // Sorting on number puts each employee's movements next to each other. The pairing
                // loop depends on this, because it closes the open row whenever the number
                // changes.
                dv.Sort = "number";
                dtMov = dv.ToTable();
                if (dtMov.Rows.Count > 0)
                {
                    // Pairing state for the currently open row; an empty number means no row is
                    // open. The lastName, nameType, code, activity, time, comments and action
                    // values are the same for every row.
                    var number = "";
                    var name = "";
                    var lastName = "";
                    var nameType = "Marcações Dordebex";
                    var date = "";
                    var code = "NX";
                    var activity = "Frequência";
                    var time = "HT";
                    var beginHour = "";
                    var endHour = "";
                    var comments = "";
                    var action = "";
                    // Example: one employee's movements at 08:00 and 12:00 on the same day give
                    // one row from 08:00 to 12:00. A third movement at 13:00 opens a new row. If
                    // the next movement falls on another day or belongs to another employee, the
                    // 13:00 row is written with an empty end hour.
                    for (var i = 0; i < dtMov.Rows.Count; i++)
                    {
                        if (number == "")
                        {
                            number = dtMov.Rows[i]["number"].ToString();
                            name = dtMov.Rows[i]["name"].ToString();
                            date = Convert.ToDateTime(dtMov.Rows[i]["date"]).ToString("dd/MM/yyyy");
                            beginHour = Convert.ToDateTime(dtMov.Rows[i]["date"]).ToString("HH:mm:ss");
                        }
                        else if (number == dtMov.Rows[i]["number"].ToString())
                        {
                            // Same employee and same day as the open row: this movement becomes
                            // its end hour, the row is written, and the state is cleared so the
                            // next movement starts a new pair.
                            if (Convert.ToDateTime(dtMov.Rows[i]["date"]).ToString("dd/MM/yyyy") == date)
                            { 
                                endHour = Convert.ToDateTime(dtMov.Rows[i]["date"]).ToString("HH:mm:ss");
                                this._finalresult22.Rows.Add(number, name, lastName, nameType, date, code, activity, time, beginHour, endHour, comments, action);
                                number = "";
                                name = "";
                                date = "";
                                beginHour = "";
                                endHour = "";
                            }
                            else
                            {
                                // Same employee on a different day: the open row is written
                                // without an end hour, and this movement opens the next row.
                                this._finalresult22.Rows.Add(number, name, lastName, nameType, date, code, activity, time, beginHour, endHour, comments, action);
                                number = dtMov.Rows[i]["number"].ToString();
                                name = dtMov.Rows[i]["name"].ToString();
                                date = Convert.ToDateTime(dtMov.Rows[i]["date"]).ToString("dd/MM/yyyy");
                                beginHour = Convert.ToDateTime(dtMov.Rows[i]["date"]).ToString("HH:mm:ss");
                            }
                        }
                        else
                        {
                            // A different employee is handled like a day change: the open row is
                            // written unfinished and a new one starts here.
                            this._finalresult22.Rows.Add(number, name, lastName, nameType, date, code, activity, time, beginHour, endHour, comments, action);
                            number = dtMov.Rows[i]["number"].ToString();
                            name = dtMov.Rows[i]["name"].ToString();
                            date = Convert.ToDateTime(dtMov.Rows[i]["date"]).ToString("dd/MM/yyyy");
                            beginHour = Convert.ToDateTime(dtMov.Rows[i]["date"]).ToString("HH:mm:ss");
                        }
                    }

                    // Writes the last open row, which has no end hour, because the loop only
                    // writes unfinished rows when a later movement arrives.
                    if (number != "")
                    {
                        this._finalresult22.Rows.Add(number, name, lastName, nameType, date, code, activity, time, beginHour, endHour, comments, action);
                    }
                }
            }

            // An empty result can come from no movements in the range, or from movements that
            // produced no rows.
            if (this._finalresult22.Rows.Count == 0)
            {
                this.ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info", "");
            }

            this.ASPxGridView1.DataSource = this._finalresult22;
            this.ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            this.listEmployees = this.SelectionTree.GetSelectedIdEmployeesList();
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // An empty table, whether no consult ran or it found nothing, stops the export before
            // any file or audit entry is created.
            if (this._finalresult22.Rows.Count == 0)
            {
                this.ShowAlertBox(Resx.TheTableHasNoData, "Error", "");
                return;
            }

            this.BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                // The file name is stamped with local server time, down to the second.
                var Filename = "CezanneHR_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
                var textPT = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Cezanne HR");
                var textEN = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Cezanne HR");
                var textFR = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Cezanne HR");
                var textES = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Cezanne HR");
                this.TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", textPT, textEN, textFR, textES, this.TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                time.track.utils.Shared.Log.Debug("FileName: " + Filename);
                // The file is written under the download folder, and the same name is later
                // appended to DownloadsUrl to build the link.
                var filePath = Path.Combine(this.TimeTrackLogic.DownloadsPath, Filename);

                // The workbook has a single sheet. Table row 0 goes to sheet row 4, so rows 1 to 3
                // stay empty, and columns 1 to 12 follow the table's column order.
                var workbook = new XLWorkbook();
                var worksheet = workbook.Worksheets.Add();

                for (var i = 0; i < this._finalresult22.Rows.Count; i++)
                {
                    var XLrow = worksheet.Row(4 + i);
                    XLrow.Cell(1).Value = this._finalresult22.Rows[i]["number"].ToString();
                    XLrow.Cell(2).Value = this._finalresult22.Rows[i]["firstName"].ToString();
                    XLrow.Cell(3).Value = this._finalresult22.Rows[i]["lastName"].ToString();
                    XLrow.Cell(4).Value = this._finalresult22.Rows[i]["nameType"].ToString();
                    // The date goes in as a DateTime value, not as text.
                    XLrow.Cell(5).Value = Convert.ToDateTime(this._finalresult22.Rows[i]["date"]);
                    XLrow.Cell(6).Value = this._finalresult22.Rows[i]["code"].ToString();
                    XLrow.Cell(7).Value = this._finalresult22.Rows[i]["activity"].ToString();
                    XLrow.Cell(8).Value = this._finalresult22.Rows[i]["timeCode"].ToString();

                    // Begin and end hours are written as the HH:mm:ss strings from the table, with
                    // a time number format set on the cell.
                    var dateCell1 = XLrow.Cell(9);
                    dateCell1.Value = this._finalresult22.Rows[i]["beginHour"].ToString();
                    dateCell1.Style.NumberFormat.Format = "HH:mm:ss";
    
                    var dateCell2 = XLrow.Cell(10);
                    dateCell2.Value = this._finalresult22.Rows[i]["endHour"].ToString();
                    dateCell2.Style.NumberFormat.Format = "HH:mm:ss";
                    // Columns 11 and 12 are written as empty strings rather than taken from the
                    // table's comments and action columns.
                    XLrow.Cell(11).Value = "";
                    XLrow.Cell(12).Value = "";
                }
                // Widens every used column to fit its content before saving.
                workbook.Worksheet(1).Columns().AdjustToContents();
                workbook.SaveAs(filePath);
                var file = new FileInfo(filePath);
                // A startup script that opens the file URL in a new browser window is registered
                // only when the saved file exists. The success alert is shown either way.
                if (file.Exists)
                {
                    var urlDownload = this.TimeTrackLogic.DownloadsUrl + file.Name;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + urlDownload + "','_blank');", true);
                }

                this.ShowAlertBox(Resx.FileCreatedSuccess, "Success", "");
            }
            catch (Exception ex)
            {
                // Any failure in auditing, building or saving shows a generic error alert and logs
                // the exception.
                this.ShowAlertBox(Resx.ErrorCreatingFile, "Error", "");
                time.track.utils.Shared.Log.Error(string.Empty, ex);
            }
        }
    }
}
