/*
 * Lets a user select employees and a period, loads each one's presences through the SAP helper,
 * and accumulates them into one DataTable held in session. Querying fills that table, later
 * requests rebind the grid from it, and creating a file writes that same table to a text file
 * opened for download. Creating a file without a prior query that returned rows is rejected.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using System.Web.UI.WebControls;
using DevExpress.Web;
using System.Data.OleDb;

namespace time.track_portal.ImportExport
{
    public partial class SAPExportPresences : BasePageExtended
    {
        /// <summary>
        /// Recreated on every request after the access check, so the handlers always find it set.
        /// </summary>
        SAP sap;
        /// <summary>
        /// Accumulated presences kept in session across postbacks; null until a query returns rows,
        /// and any assignment overwrites the stored table.
        /// </summary>
        public System.Data.DataTable _finalresult27
        {
            get { return (System.Data.DataTable)Session["_finalresult27"]; }
            set { Session.Add("_finalresult27", value); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            bool moduleAccess = (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false);
            if (!ValidateUserAccess(null, moduleAccess))
                return;
            loadLanguageResources();
            sap = new SAP(TimeTrackLogic.Logic);
            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            }
            else
            {
                // Rebinding on postbacks and callbacks keeps the grid populated, since it needs
                // its source on each request.
                if (_finalresult27 != null)
                {
                    ASPxGridView1.DataSource = _finalresult27;
                    ASPxGridView1.DataBind();
                }
            }

        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "");
            SetActiveMenuItems("ParentImportExport", "");
            PageHeaderLabel.Text = Resx.SAPExportPresences;
            ASPxLabel2.Text = Resx.Employees + ":";
            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel1.Text = Resx.EndDate + ":";
            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;
            ConfigureGridResources(ASPxGridView1);

        }
        private void LoadInitialData()
        {
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            // The rows are cleared but the columns kept, so the first employee with data replaces
            // the table and the rest are appended; with no data the grid binds an empty table.
            if (_finalresult27 != null)
                _finalresult27.Rows.Clear();
            loadData();

            ASPxGridView1.DataSource = _finalresult27;
            ASPxGridView1.DataBind();

        }
        void loadData()
        {
            foreach (var selectedNode in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeePresences(selectedNode.IdEmployees.ToString());
            }

        }
        void AddEmployeePresences(string idEmployee)
        {
            // Date drops the time, and one day minus one second gives the last second of the end
            // day: an end of 5 March 10:00 becomes 5 March 23:59:59, a start of 3 March 10:00
            // becomes 3 March 00:00:00.
            DataTable result = sap.getPresences(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

            if (result != null)
            {
                if (result.Rows.Count > 0)
                {
                    // A null or empty table is replaced by a copy of the result; otherwise rows
                    // are appended by position via ItemArray, so each result needs the same column
                    // layout. Null or empty results are ignored.
                    if (_finalresult27 == null || _finalresult27.Rows.Count == 0)
                    {
                        _finalresult27 = result.Copy();
                    }
                    else
                    {
                        for (int i = 0; i < result.Rows.Count; i++)
                        {
                            _finalresult27.Rows.Add(result.Rows[i].ItemArray);
                        }
                    }
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Export needs rows left by an earlier query.
            if (_finalresult27 == null || _finalresult27.Rows.Count == 0)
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
                string sPath = Server.MapPath("~");
                if (!sPath.EndsWith(@"\"))
                {
                    sPath = sPath + @"\";
                }
                // Placed under the application root so the portal URL plus "Downloads/" serves the
                // file.
                string filePathNet = sPath + @"Downloads\";

                try
                {

                    if (!Directory.Exists(filePathNet))
                    {
                        Directory.CreateDirectory(filePathNet);
                    }
                }
                catch (Exception e)
                {
                    // Only logged; the next CreateDirectory builds missing parents as well, and
                    // its failure reaches the outer catch.
                    Log.Error("", e);
                }
                // A fresh 32-hex-digit folder per export stops the fixed file name from colliding
                // between exports.
                var folderName = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(filePathNet + folderName);
                var fileName = folderName + @"\4_presencas.txt";
                sap.generateFilePresences(filePathNet + fileName, _finalresult27);
                var file = new FileInfo(filePathNet + fileName);
                if (file.Exists)
                {
                    string url = TimeTrackLogic.PortalUrl + "Downloads/" + folderName + "/" + file.Name;
                    // Registering through ScriptManager lets the window open after an update
                    // panel's partial postback.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                }
                // Appears whenever no exception occurred, while the download window needs the file
                // to exist.
                ShowAlertBox(Resx.FileCreatedSuccess, "Success");
            }
            catch (Exception e)
            {
                Log.Error("Error exporting absences to SAP!", e);

                ShowAlertBox(Resx.ErrorCreatingFile + "!", "Error");
            }
        }
    }
}
