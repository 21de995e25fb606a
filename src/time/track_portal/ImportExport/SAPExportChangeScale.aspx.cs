/*
 * Lets a user pick employees in a selection tree, gathers the profile rows returned for each of
 * them into one DataTable held in session state, shows that table in a grid and writes it to a
 * text file for download. Consult rebuilds the table, and every postback rebinds the grid from
 * session, so the rows last from one request to the next until the next Consult. Create needs a
 * non-empty table. The SAP helper then writes the file into a new folder under Downloads, and a
 * startup script opens its URL in a new window.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track_portal.ImportExport
{
    public partial class SAPExportChangeScale : BasePageExtended
    {
        private SAP sap;
        /// <summary>
        /// The table is kept in session state under a fixed key, so it outlives the page instance.
        /// The getter yields null until a value is stored, and the setter replaces any value
        /// already held under the key.
        /// </summary>
        public DataTable _finalresult24 { get { return (DataTable)Session["_finalresult24"]; } set { Session.Add("_finalresult24", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The exportation flag is true when the installation is cloud-based or the licence
            // enables exportation. When the check returns false, the rest of the load is skipped.
            if (!ValidateUserAccess(moduleExportation: TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            loadLanguageResources();
            // A new helper is made on each request, because a page instance and its fields do not
            // survive between requests.
            sap = new SAP(TimeTrackLogic.Logic);

            if (!IsCallback && !IsPostBack)
                LoadInitialData();
            else
            {
                // On postbacks and callbacks the grid is rebound from the session table, so it
                // shows the last consulted rows on every round trip.
                if (_finalresult24 != null)
                {
                    ASPxGridView1.DataSource = _finalresult24;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport);
            SetActiveMenuItems("ParentImportExport");
            this.PageHeaderLabel.Text = Resources.Localization.Resx.SAPExportChangeScale;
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
            // Rows are cleared in place rather than the table being dropped, so AddEmployeeProfiles then
            // sees an empty table and replaces it with the first employee's copy.
            if (_finalresult24 != null)
                _finalresult24.Rows.Clear();

            loadData();

            ASPxGridView1.DataSource = this._finalresult24;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            foreach (var x in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeProfiles(x.IdEmployees.ToString());
            }
        }

        /// <summary>
        /// Null or empty results are skipped. While the session table is missing or empty, it is
        /// replaced by a copy of this employee's rows. Rows for later employees are appended from
        /// their value arrays, which relies on every result having the same column order. Example:
        /// 3 rows for the first employee seed the table, and 2 for the next bring it to 5.
        /// </summary>
        private void AddEmployeeProfiles(string idEmployee)
        {
            DataTable f = TimeTrackLogic.Logic.DbMethods.GetEmployeeAllProfilesSAP(idEmployee);
            if (f != null && f.Rows.Count > 0)
            {
                if (_finalresult24 == null || _finalresult24.Rows.Count == 0)
                {
                    _finalresult24 = f.Copy();
                    return;
                }
                else
                {
                    for (int i = 0; i < f.Rows.Count; i++)
                    {
                        this._finalresult24.Rows.Add(f.Rows[i].ItemArray);
                    }
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // An empty table stops the export with an alert, so no folder or file is made.
            if (_finalresult24 == null || _finalresult24.Rows.Count == 0)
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
                // The site root gets a trailing backslash so that the Downloads path joins onto it
                // correctly.
                if (!serverPath.EndsWith(@"\")) serverPath += @"\";
                // Format N gives 32 hex digits with no hyphens, so the folder name is new for each
                // export and fits both the disk path and the URL.
                var folder = Guid.NewGuid().ToString("N");
                var dir = serverPath + @"Downloads\" + folder + @"\";
                // A failure to create the folder is only logged. The steps after it still run, and
                // any exception they throw reaches the outer catch.
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception exc)
                {
                    Log.Error("", exc);
                }

                // A fixed name inside a per-export folder, so exports do not overwrite each other.
                var fileName = "2_AltHorario.txt";

                sap.generateFileChangeScale(dir + fileName, _finalresult24);

                var fi = new FileInfo(dir + fileName);
                // The download window opens only if the file now exists, while the success alert
                // is shown either way.
                if (fi.Exists)
                {
                    // The URL follows the disk layout under the portal's base address, using
                    // forward slashes.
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
