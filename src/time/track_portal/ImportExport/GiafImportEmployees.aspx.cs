/*
 * Imports employees from an uploaded file in three steps. The upload control saves the file under
 * the temp path and keeps its full path in session. The consult button parses that file through
 * GIAF into a session table shown in the grid. The import button then passes that table to GIAF
 * and reports how many employees it synchronised. The first request also creates an empty table
 * and records a page-view audit entry.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using time.track.logic;
using Localization = time.track.logic.Resources.Localization;

namespace time.track_portal.ImportExport
{
    public class GiafImportEmployees : BasePageExtended
    {
        /// <summary>
        /// The session key carries the page name, so this table does not share an entry with other
        /// pages' tables.
        /// </summary>
        public DataTable dtExcel7 { get { return (DataTable)Session["GiafImportEmployees_dtExcel7"]; } set { Session.Add("GiafImportEmployees_dtExcel7", value); } }

        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ASPxButtonConsult;
        protected ASPxButton ButtonImport;
        protected ASPxUploadControl UploadControl;
        protected ASPxGridView ASPxGridView1;

        #region Session variables
        private string _GiafImportEmployeesFileName;
        public string GiafImportEmployeesFileName
        {
            get
            {
                // The getter rereads session on every call; the backing field only mirrors it, so
                // across requests the value comes from session.
                _GiafImportEmployeesFileName = (string)Session["GiafImportEmployeesFileName"];
                return this._GiafImportEmployeesFileName;
            }
            set
            {
                this._GiafImportEmployeesFileName = value;
                this.Session.Add("GiafImportEmployeesFileName", value);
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

            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();
                //Save in DB Audit: page ViewPage
                string PT_Value = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("GiafImportEmployeesUsers", "PT"));
                string EN_Value = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("GiafImportEmployeesUsers", "EN"));
                string FR_Value = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("GiafImportEmployeesUsers", "FR"));
                string ES_Value = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("GiafImportEmployeesUsers", "ES"));

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", PT_Value, EN_Value, FR_Value, ES_Value
                , TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                UpdateTempPath();
            }
            else
            {
                // The grid is rebound from session on each postback, so the parsed rows stay
                // visible until the import runs.
                if (dtExcel7 != null)
                {
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtExcel7;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Localization.Resx.ImportExport, "Importar Funcionários");
            SetActiveMenuItems("ParentImportExport", "GiafImportEmployeesUsers");
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = "Importar Funcionários";
            ButtonImport.Text = Localization.Resx.Import;
        }

        private void LoadInitialData()
        {
            dtExcel7 = new DataTable();
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            GIAF GIAF = new GIAF(TimeTrackLogic.Logic);
            // If consult never ran, this passes the empty table created on first load. The
            // returned count goes into the message, so 12 gives "Synchronized 12 Employees".
            int i = GIAF.ImportDataTableEmployees(dtExcel7);
            ShowAlertBox(Localization.Resx.Synchronized + " " + i.ToString() + " " + Localization.Resx.Employees, "Success");
        }

        protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            // Path.GetFileName drops any folder part of the client's file name, so the file lands
            // directly in tempPath.
            GiafImportEmployeesFileName = tempPath + @"\" + Path.GetFileName(e.UploadedFile.FileName);
            e.UploadedFile.SaveAs(GiafImportEmployeesFileName);
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            // The import button is enabled before the try block, so it stays enabled even when
            // parsing fails.
            ButtonImport.Enabled = true;
            try
            {
                GIAF GIAF = new GIAF(TimeTrackLogic.Logic);
                dtExcel7 = GIAF.ImportFileEmployees(GiafImportEmployeesFileName);
                ASPxGridView1.DataSource = dtExcel7;
                ASPxGridView1.DataBind();
            }
            catch (Exception)
            {
                // Any parsing error is reported as an incoherent file without logging. The
                // assignment never happens, so dtExcel7 keeps its previous table.
                ShowAlertBox(Localization.Resx.ErrorLoadingEmployeesFileIncoherent, "Error");
            }
        }
    }
}
