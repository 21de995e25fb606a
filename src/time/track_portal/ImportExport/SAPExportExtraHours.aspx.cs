/*
 * Exports supplementary-hours rows for employees picked in a selection tree, keeping only the rows
 * whose day has a work summary marked closed. Consult checks the date range, empties a DataTable
 * held in session state and, for each employee, fetches that employee's rows in the range from the
 * SAP helper. It then looks up each row's day and keeps or drops the row. The result is shown in a
 * grid that is rebound from session on every postback. Create needs rows, after which the helper
 * writes a text file into a new GUID-named folder under Downloads and a startup script opens it in
 * a new window.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track_portal.ImportExport
{
    public partial class SAPExportExtraHours : BasePageExtended
    {
        private SAP sap;
        /// <summary>
        /// Kept in session state under a fixed key, so the filtered rows outlive the request. The
        /// getter is null until a value is stored, and assignment replaces the stored table.
        /// </summary>
        public DataTable _finalresult29 { get { return (DataTable)Session["_finalresult29"]; } set { Session.Add("_finalresult29", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Access is checked with the exportation flag set for a cloud installation or a
            // licence that enables exportation. A refusal skips the rest of the load.
            if (!ValidateUserAccess(moduleExportation: TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;
            
            loadLanguageResources();
            sap = new SAP(TimeTrackLogic.Logic);

            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();
                // Only the first request fills the editors from the stored filter dates. Later
                // requests keep the user's choice.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            }
            else
            {
                // Every postback and callback rebinds the grid from the session table, so the last
                // result stays visible.
                if (_finalresult29 != null)
                {
                    ASPxGridView1.DataSource = _finalresult29;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport);
            SetActiveMenuItems("ParentImportExport");
            this.PageHeaderLabel.Text = Resources.Localization.Resx.SAPExportExtraHours;
            this.ASPxLabel2.Text = Resources.Localization.Resx.Employees + ":";
            this.ASPxLabel5.Text = Resources.Localization.Resx.StartDate + ":";
            this.ASPxLabel1.Text = Resources.Localization.Resx.EndDate + ":";

            this.ButtonImport.Text = Resources.Localization.Resx.Consult;
            this.ButtonCreate.Text = Resources.Localization.Resx.CreateFile;

            ConfigureGridResources(ASPxGridView1);
        }

        private void LoadInitialData()
        {

        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // An end date earlier than the start date is refused, while equal dates are allowed.
            // The table is not touched when the check fails.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }
            // Clearing in place leaves an empty table, which the add step below reseeds with the
            // first employee's kept rows.
            if (_finalresult29 != null)
                _finalresult29.Rows.Clear();

            loadData();

            ASPxGridView1.DataSource = this._finalresult29;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            foreach (var x in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeClosedDayExtraHours(x.IdEmployees.ToString());
            }
        }

        private void AddEmployeeClosedDayExtraHours(string idEmployee)
        {
            // The range runs from midnight of the start date to the last second of the end date.
            // The end date's time of day is dropped, then it is moved one day on and back one
            // second, which gives 23:59:59 of that day.
            DataTable f = sap.getExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
            if (f != null && f.Rows.Count > 0)
            {
                var dt = new DataTable();
                // Clone copies only the columns, so this yields an empty table with the same
                // schema to collect the kept rows.
                dt = f.Clone();
                for (int i = 0; i < f.Rows.Count; i++)
                {
                    // Each row's own day, from midnight to 23:59:59, is looked up in this
                    // employee's work summary.
                    var d = Convert.ToDateTime(f.Rows[i]["date"]);
                    var ini = new DateTime(d.Year, d.Month, d.Day, 0, 0, 0);
                    var end = new DateTime(d.Year, d.Month, d.Day, 23, 59, 59);

                    var wr = TimeTrackLogic.Logic.DbMethods.GetWorkResume(ini, end, idEmployee);

                    // A row is kept only when the first summary row's closed flag is true. A
                    // missing summary, a false flag or a value that fails to convert drops the
                    // row, the last through the empty catch. Example: four rows on days where only
                    // the first and third are closed leave two rows.
                    if (wr != null && wr.Rows.Count > 0)
                    {
                        try
                        {
                            if (Convert.ToBoolean(wr.Rows[0]["closed"]) == true)
                            {
                                dt.Rows.Add(f.Rows[i].ItemArray);
                            }
                        }
                        catch { }
                    }
                }
                // A missing or empty session table is replaced by a copy of the kept rows, even
                // when none were kept, and in that case the next employee seeds it again.
                // Otherwise the kept rows are appended by value.
                if (_finalresult29 == null || _finalresult29.Rows.Count == 0)
                {
                    _finalresult29 = dt.Copy();
                    return;
                }
                else
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        this._finalresult29.Rows.Add(dt.Rows[i].ItemArray);
                    }
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // An empty table ends the export with an alert, so no folder or file is created.
            if (_finalresult29 == null || _finalresult29.Rows.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.TheTableHasNoData, "Error");
                return;
            }
            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                var serverPath = Server.MapPath("~");
                if (!serverPath.EndsWith(@"\")) serverPath += @"\";
                // Format N gives 32 hex digits with no hyphens, a folder name for this export
                // alone that works in both the path and the URL.
                var folder = Guid.NewGuid().ToString("N");
                var dir = serverPath + @"Downloads\" + folder + @"\";
                // A failed folder creation is only logged. The write still runs, and any exception
                // it throws lands in the outer catch.
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception exc)
                {
                    Log.Error("", exc);
                }

                // A fixed file name inside a per-export folder, so exports do not overwrite each other.
                var fileName = "6_TrabalhoSuplementar.txt";

                sap.generateFileExtraHours(dir + fileName, _finalresult29);

                var fi = new FileInfo(dir + fileName);
                // The download window opens only when the file exists, while the success alert is
                // shown either way.
                if (fi.Exists)
                {
                    var url = TimeTrackLogic.PortalUrl + "Downloads/" + folder + "/" + fi.Name;
                    ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                }
                ShowAlertBox(Resources.Localization.Resx.FileCreatedSuccess, "Success");
            }
            catch (Exception ex)
            {
                Log.Error("Error exporting absences to SAP!", ex);
                ShowAlertBox(Resources.Localization.Resx.ErrorCreatingFile + "!", "Error");
            }
        }
    }
}
