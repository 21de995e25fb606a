/*
 * Collects the ID rows the SAP helper returns for each employee picked in a selection tree, keeps
 * them in one DataTable held in session state, shows them in a grid and exports them to a text
 * file for download. No date range is involved. Consult empties the table and refills it employee
 * by employee, and every postback rebinds the grid from session. Create needs rows, after which
 * the helper writes the file into a new GUID-named folder under Downloads and a startup script
 * opens it in a new window.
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
    public partial class SAPExportIds : BasePageExtended
    {
        private SAP sap;
        /// <summary>
        /// Kept in session state under a fixed key, so the rows outlive the page instance. The
        /// getter is null until a value is stored, and assignment replaces the stored table.
        /// </summary>
        public DataTable _finalresult32 { get { return (DataTable)Session["_finalresult32"]; } set { Session.Add("_finalresult32", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The exportation flag is true for a cloud installation or a licence that enables
            // exportation. A false result from the check skips the rest of the load.
            if (!ValidateUserAccess(moduleExportation: TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            loadLanguageResources();
            // A new helper is created per request, since page fields do not carry over between
            // requests.
            sap = new SAP(TimeTrackLogic.Logic);

            if (!IsCallback && !IsPostBack)
                LoadInitialData();
            else
            {
                // Postbacks and callbacks rebind the grid from session, so the last consulted rows
                // stay shown.
                if (_finalresult32 != null)
                {
                    ASPxGridView1.DataSource = _finalresult32;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport);
            SetActiveMenuItems("ParentImportExport");
            this.PageHeaderLabel.Text = Resources.Localization.Resx.SAPExportIds;
            this.ASPxLabel2.Text = Resources.Localization.Resx.Employees + ":";

            this.ButtonImport.Text = Resources.Localization.Resx.Consult;
            this.ButtonCreate.Text = Resources.Localization.Resx.CreateFile;

            ConfigureGridResources(ASPxGridView1);
        }

        private void LoadInitialData()
        {

        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Rows are cleared in place so that AddEmployeeIds reseeds the table from the first
            // employee's result.
            if (_finalresult32 != null)
                _finalresult32.Rows.Clear();

            loadData();

            ASPxGridView1.DataSource = this._finalresult32;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            foreach (var x in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeIds(x.IdEmployees.ToString());
            }
        }

        /// <summary>
        /// Null or empty results are skipped. While the session table is missing or empty, it
        /// becomes a copy of this employee's rows. Later employees' rows are appended from their
        /// value arrays, which relies on the same column order. Example: 2 rows, then 3 rows, leave
        /// 5 rows.
        /// </summary>
        private void AddEmployeeIds(string idEmployee)
        {
            DataTable f = sap.getIDs(idEmployee);
            if (f != null && f.Rows.Count > 0)
            {
                if (_finalresult32 == null || _finalresult32.Rows.Count == 0)
                {
                    _finalresult32 = f.Copy();
                    return;
                }
                else
                {
                    for (int i = 0; i < f.Rows.Count; i++)
                    {
                        this._finalresult32.Rows.Add(f.Rows[i].ItemArray);
                    }
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // An empty table ends the export with an alert, so no folder or file is made.
            if (_finalresult32 == null || _finalresult32.Rows.Count == 0)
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
                // The trailing backslash lets the Downloads path be joined onto the site root
                // directly.
                if (!serverPath.EndsWith(@"\")) serverPath += @"\";
                // Format N gives 32 hex digits with no hyphens, usable in both the disk path and
                // the URL.
                var exportFolder = Guid.NewGuid().ToString("N");
                var dir = serverPath + @"Downloads\" + exportFolder + @"\";
                // A failure here is only logged. The write still runs, and any exception from it
                // reaches the outer catch.
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception exc)
                {
                    Log.Error("", exc);
                }

                // A fixed file name inside a folder unique to this export.
                var fileName = "9_IDs.txt";

                sap.generateFileIDs(dir + fileName, _finalresult32);

                var fi = new FileInfo(dir + fileName);
                // The download window opens only when the file exists, while the success alert
                // follows in either case.
                if (fi.Exists)
                {
                    // The URL follows the disk layout beneath the portal's base address, using
                    // forward slashes.
                    var url = TimeTrackLogic.PortalUrl + "Downloads/" + exportFolder + "/" + fi.Name;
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
