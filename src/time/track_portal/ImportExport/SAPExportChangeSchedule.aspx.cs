/*
 * Collects schedule-change rows over a start and end date for each employee picked in a selection
 * tree, keeps them in one DataTable held in session state, shows them in a grid and exports them
 * to a text file for download. On first load both date editors are filled from the stored employee
 * filter dates. Consult checks the range, empties the table and asks the SAP helper for each
 * employee in turn, merging the results. Every postback rebinds the grid from session. Create
 * needs rows, after which the helper writes the file into a new GUID-named folder under Downloads
 * and a startup script opens it in a new window.
 */
using log4net;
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
    public partial class SAPExportChangeSchedule : BasePageExtended
    {
        private SAP sap;
        /// <summary>
        /// Kept in session state under a fixed key, so the rows survive between requests. The
        /// getter is null until a value is stored, and storing replaces the previous value.
        /// </summary>
        public DataTable _finalresult25 { get { return (DataTable)Session["_finalresult25"]; } set { Session.Add("_finalresult25", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Exportation access is granted when the installation is cloud-based or the licence
            // enables exportation. A false result skips the rest of the load.
            if (!ValidateUserAccess(moduleExportation: TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;
            
            loadLanguageResources();
            sap = new SAP(TimeTrackLogic.Logic);

            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();
                // Only the first request seeds the date editors. Later requests keep what the user
                // entered.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            }
            else
            {
                // The grid is rebound from the session table on each round trip, so it keeps
                // showing the last consulted rows.
                if (_finalresult25 != null)
                {
                    ASPxGridView1.DataSource = _finalresult25;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport);
            SetActiveMenuItems("ParentImportExport");
            this.PageHeaderLabel.Text = Resources.Localization.Resx.SAPExportChangeSchedule;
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
            // Only an end date earlier than the start date is rejected, and equal dates pass as a
            // one-day range. When this check fails the table is left as it was.
            if(ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }
            // Clearing keeps the same table object, so every employee's result goes through the
            // merge branch below instead of replacing the table.
            if (_finalresult25 != null)
                _finalresult25.Rows.Clear();

            loadData();

            ASPxGridView1.DataSource = this._finalresult25;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            foreach (var x in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeScheduleChanges(x.IdEmployees.ToString());
            }
        }

        private void AddEmployeeScheduleChanges(string idEmployee)
        {
            // Each call appends this employee's rows to the table, so the rows of every selected
            // employee remain.
            var result = sap.getChangeSchedule(idEmployee, ASPxDateEdit1.Date, ASPxDateEdit2.Date);
            // A null table takes the helper's result object itself rather than a copy. Merge then
            // adds each later result's rows, and where the tables define a primary key, a row with
            // a matching key updates the existing row instead of adding one. A null result leaves
            // the table unchanged.
            if (_finalresult25 == null)
                _finalresult25 = result;
            else if (result != null)
                _finalresult25.Merge(result);
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // An empty table ends the export with an alert before any folder is created.
            if (_finalresult25 == null || _finalresult25.Rows.Count == 0)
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
                // Format N gives 32 hex digits with no hyphens, which serves as a folder name for
                // this export alone in both the path and the URL.
                var folder = Guid.NewGuid().ToString("N");
                var dir = serverPath + @"Downloads\" + folder + @"\";
                // A failed folder creation is only logged. The write still runs, and any exception
                // from it is caught by the outer handler, which shows the error alert.
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception exc)
                {
                    Log.Error("", exc);
                }

                // A fixed file name inside a per-export folder, so exports do not overwrite each other.
                var fileName = "2_Subst.txt";

                sap.generateFileChangeSchedule(dir + fileName, _finalresult25);

                var fi = new FileInfo(dir + fileName);
                // The download window opens only when the file exists, but the success alert is
                // shown in either case.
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
