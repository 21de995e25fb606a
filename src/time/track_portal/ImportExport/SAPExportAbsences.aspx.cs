/*
 * Lists SAP absences for the selected employees and date range in a grid and writes them to a text
 * file offered for download. Page_Load checks module access and rebuilds the SAP helper on every
 * request. The first request seeds the dates from the shared filters; later requests rebind the
 * grid from the session table. The consult button rebuilds that table from scratch and fills it
 * per employee. The create button writes the table into a fresh subfolder under the application's
 * Downloads folder and opens the file in a new window.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources;
using Localization = time.track.logic.Resources.Localization;

namespace time.track_portal.ImportExport
{
    public class SAPExportAbsences : BasePageExtended
    {
        private SAP sap;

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

        #region Session variables
        /// <summary>
        /// The table is held in session to survive postbacks. It stays null until the first
        /// consult, which the create button's guard relies on.
        /// </summary>
        public DataTable _finalresult26
        {
            get
            {
                return (DataTable)Session["_finalresult26"];
            }
            set
            {
                this.Session.Add("_finalresult26", value);
            }
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // On cloud, access is always granted; otherwise the licence must include the export
            // module, and a null logic or licence denies access.
            bool? checkAcess = !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true;

            //Validate User acess
            if (!ValidateUserAccess(moduleAccessCode: checkAcess))
                return;

            loadLanguageResources();
            // The SAP helper is rebuilt on every request because AddEmployeeAbsences and BuildConfFile1
            // run on postbacks.
            sap = new SAP(TimeTrackLogic.Logic);

            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();
                // The dates come from the shared filters, but the consult below does not write the
                // chosen range back to them.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            }
            else
            {
                //Repopulate table
                if (_finalresult26 != null)
                {
                    // The grid's DataSource is not kept between requests, so the session table is
                    // rebound on each postback and callback.
                    ASPxGridView1.DataSource = _finalresult26;
                    ASPxGridView1.DataBind();
                }
            }
        }
        private void loadLanguageResources()
        {
            //Update BreadCrumb and menu selected
            UpdateBreadcrumbText(Localization.Resx.ImportExport, "");
            SetActiveMenuItems("ParentImportExport", "");

            PageHeaderLabel.Text = Localization.Resx.SAPExportAbsences;
            ASPxLabel2.Text = Localization.Resx.Employees + ":";
            ASPxLabel5.Text = Localization.Resx.StartDate + ":";
            ASPxLabel1.Text = Localization.Resx.EndDate + ":";
            ButtonImport.Text = Localization.Resx.Consult;
            ButtonCreate.Text = Localization.Resx.CreateFile;
            ConfigureGridResources(ASPxGridView1);
        }

        private void LoadInitialData()
        {
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            //Validate data
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                // Only an end before the start is rejected. No employee selection is required, and
                // an empty selection yields an empty table, which the create button then refuses.
                ShowAlertBox(Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            //Create table
            _finalresult26 = new DataTable();
            // A new table is made on every consult, so earlier results are dropped. These six
            // columns fix the positional order that AddEmployeeAbsences copies rows into.
            _finalresult26.Columns.Add("rhEmployeeNumber", typeof(string));
            _finalresult26.Columns.Add("emplName", typeof(string));
            _finalresult26.Columns.Add("startDate", typeof(string));
            _finalresult26.Columns.Add("endDate", typeof(string));
            _finalresult26.Columns.Add("reasonName", typeof(string));
            _finalresult26.Columns.Add("codereason", typeof(string));

            //Load users - Select
            loadData();

            ASPxGridView1.DataSource = _finalresult26;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            foreach (EmployeeReportDto id in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeAbsences(id.IdEmployees.ToString());
            }
        }

        private void AddEmployeeAbsences(string idEmployee)
        {
            // The end becomes the end day plus one day minus one second, which includes the whole
            // end day up to 23:59:59. The start is passed as picked, without being cut to
            // midnight.
            DataTable result = sap.getAbsences(idEmployee, ASPxDateEdit1.Date, ASPxDateEdit2.Date.AddDays(1).AddSeconds(-1));
            if (result != null && result.Rows.Count > 0)
            {
                for (int i = 0; i < result.Rows.Count; i++)
                {
                    // ItemArray values map to columns by position. A SAP result with more than six
                    // columns makes Rows.Add throw, which aborts the consult.
                    _finalresult26.Rows.Add(result.Rows[i].ItemArray);
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            if (_finalresult26 == null || _finalresult26.Rows.Count == 0)
            {
                ShowAlertBox(Localization.Resx.TheTableHasNoData, "Error");
                return;
            }
            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                // This is the application's physical root. The trailing backslash is ensured so
                // that concatenation gives root\Downloads\<subfolder>\.
                string downloadsPath = Server.MapPath("~");
                if (!downloadsPath.EndsWith("\\"))
                    downloadsPath = downloadsPath + "\\";
                string subFolder = Guid.NewGuid().ToString("N");
                downloadsPath = downloadsPath + "Downloads\\" + subFolder + "\\";
                try
                {
                    // A failure here is only logged. The write below is still attempted, and any
                    // exception it raises goes to the outer catch.
                    Directory.CreateDirectory(downloadsPath);
                }
                catch (System.Exception exx)
                {
                    time.track.utils.Shared.Log.Error("", exx);
                }
                // Each export gets its own subfolder, so the fixed name never overwrites another
                // export's file.
                string namefile = @"3_ausencias.txt";

                sap.generateFileAbsences(downloadsPath + namefile, _finalresult26);
                FileInfo finfo = new FileInfo(downloadsPath + namefile);
                if (finfo.Exists)
                {
                    // The URL uses the portal address with forward slashes. It names the same
                    // subfolder and file name that were written under the root's Downloads folder.
                    string url = TimeTrackLogic.PortalUrl + @"Downloads/" + subFolder + "/" + finfo.Name;
                    ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                }

                ShowAlertBox(Localization.Resx.FileCreatedSuccess, "Success");
            }
            catch (System.Exception ex)
            {
                // Any export failure is logged with a fixed message, and the user sees the
                // file-creation error with an exclamation mark appended.
                time.track.utils.Shared.Log.Error("Error exporting absences to SAP!", ex);
                ShowAlertBox(Localization.Resx.ErrorCreatingFile + "!", "Error");
            }
        }
    }
}
