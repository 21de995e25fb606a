/*
 * Lets a user choose employees and a date span, fetches night-work rows for each through the SAP
 * helper, and merges them into a single DataTable stored in session. The query button builds that
 * table, postbacks and callbacks rebind the grid from it, and the create-file button writes it to
 * a downloadable text file. The export is refused until a query has produced rows.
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
    public partial class SAPExportNightWork : BasePageExtended
    {
        /// <summary>
        /// Created on each request once access passes, ahead of the click handlers that use it.
        /// </summary>
        SAP sap;
        /// <summary>
        /// Merged query result, kept in session between requests; null before any query yields
        /// rows, and each assignment overwrites the stored value.
        /// </summary>
        public System.Data.DataTable _finalresult30
        {
            get { return (System.Data.DataTable)Session["_finalresult30"]; }
            set { Session.Add("_finalresult30", value); }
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
                // The grid gets its data again from session on every postback or callback, so its
                // rows persist across requests.
                if (_finalresult30 != null)
                {
                    ASPxGridView1.DataSource = _finalresult30;
                    ASPxGridView1.DataBind();
                }
            }

        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "");
            SetActiveMenuItems("ParentImportExport", "");
            PageHeaderLabel.Text = Resx.SAPExportNightWork;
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

            // Emptying the rows leaves the schema, so the first employee that returns rows
            // replaces the table and later ones are appended; with no data at all an empty table
            // is bound.
            if (_finalresult30 != null)
                _finalresult30.Rows.Clear();
            loadData();

            ASPxGridView1.DataSource = _finalresult30;
            ASPxGridView1.DataBind();

        }
        void loadData()
        {
            foreach (var selectedNode in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeNightWork(selectedNode.IdEmployees.ToString());
            }

        }
        void AddEmployeeNightWork(string idEmployee)
        {
            // Dates go through as the editors hold them, time of day included, with no widening to
            // whole days.
            DataTable result = sap.getNightWork(idEmployee, ASPxDateEdit1.Date, ASPxDateEdit2.Date);
            if (result != null)
            {
                if (result.Rows.Count > 0)
                {
                    // A missing or empty table is swapped for a copy of the result; otherwise rows
                    // are added by position through ItemArray, which needs every result to have
                    // the same column order. Null and empty results add nothing.
                    if (_finalresult30 == null || _finalresult30.Rows.Count == 0)
                    {
                        _finalresult30 = result.Copy();
                    }
                    else
                    {
                        for (int i = 0; i < result.Rows.Count; i++)
                        {
                            _finalresult30.Rows.Add(result.Rows[i].ItemArray);
                        }
                    }
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Nothing to write unless a query has left rows in session.
            if (_finalresult30 == null || _finalresult30.Rows.Count == 0)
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
                // Under the application root so that the portal URL plus "Downloads/" points at
                // the same place.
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
                    // Logged only; creating the export folder below also creates missing parents,
                    // and if that fails the outer catch reports it.
                    Log.Error("", e);
                }
                // Each export gets its own folder of 32 hex digits, so two exports never overwrite
                // the same fixed file name.
                var folderName = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(filePathNet + folderName);
                var fileName = folderName + @"\7_TrabalhoNocturno.txt";
                sap.generateFileNightWork(filePathNet + fileName, _finalresult30);
                var file = new FileInfo(filePathNet + fileName);
                if (file.Exists)
                {
                    string url = TimeTrackLogic.PortalUrl + "Downloads/" + folderName + "/" + file.Name;
                    // ScriptManager registration makes the new window open after partial postbacks
                    // too.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                }
                // Shown whenever no exception was raised; the window opens only if the file
                // exists.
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
