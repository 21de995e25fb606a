/*
 * Lets a user upload a scales spreadsheet, parse it through the SAP logic object into a DataTable
 * held in session, review it in a grid, and import it. Page_Load checks access and creates the SAP
 * helper on every request. On the first request it creates a random temp folder; on later requests
 * it rebinds the grid from session. UploadFile saves, parses and deletes the file.
 * ButtonImport_Click imports the session table, so it acts only after a successful upload.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using System.Data;
using DevExpress.Web;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track_portal.ImportExport
{
    public class SAPImportScales : BasePageExtended
    {
        private time.track.logic.SAP sap;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected DevExpress.Web.ASPxImage PageHeaderImage;
        protected DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected DevExpress.Web.ASPxButton ButtonImport;
        protected System.Web.UI.WebControls.Button ButtonUploadDocument;
        protected System.Web.UI.WebControls.FileUpload FileUploadDocument;
        protected System.Web.UI.WebControls.Label Label1;
        protected DevExpress.Web.ASPxGridView ASPxGridView1;

        /// <summary>
        /// Session-held parse result. It is null until an upload succeeds, and each new upload
        /// overwrites it.
        /// </summary>
        public DataTable dtExcel11
        {
            get { return (DataTable) Session["dtExcel11"]; }
            set { Session.Add("dtExcel11",value); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The cloud always grants exportation here. Otherwise the licence flag decides, and a
            // null logic object or licence counts as false.
            if (!ValidateUserAccess(exportation: !(TimeTrackLogic?.IsCloud() ?? false) ? TimeTrackLogic?.fLicence?.ModuleExportation ?? false : true))
            {
                return;
            }

            FileUploadDocument.Attributes["onchange"] = "UploadFile(this)";

            loadLanguageResources();

            sap = new time.track.logic.SAP(TimeTrackLogic.Logic);

            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();

                // The system temp path lies outside the web root.
                string TempFolder = System.IO.Path.GetTempPath();
                if (!TempFolder.EndsWith("\\"))
                {
                    TempFolder = TempFolder + "\\";
                }

                this.tempPath = TempFolder + "temp\\" + time.track.logic.Utils.RandomString(8);

                try
                {
                    System.IO.Directory.CreateDirectory(this.tempPath);
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("", ex);
                }
            }
            else
            {
                // DataSource is not kept between requests, so the grid is rebound from session on
                // each postback or callback.
                if (dtExcel11 != null)
                {
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtExcel11;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            // Breadcrumb text update:
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport, "");

            // Right menu - Sub items highlight:
            SetActiveMenuItems("ParentImportExport", "");
            
            this.PageHeaderLabel.Text =  Resources.Localization.Resx.SAPImportScales;
            ButtonUploadDocument.Text = Resources.Localization.Resx.Load;
            ButtonImport.Text = Resources.Localization.Resx.Import;

            ConfigureGridResources(this.ASPxGridView1);
        }
        
        private void LoadInitialData()
        {
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
                // With no parsed table, the click does nothing and shows no message. With an empty
                // table, it shows an error instead.
                if (dtExcel11 != null)
                {
                    if (dtExcel11.Rows.Count == 0)
                    {
                        ShowAlertBox(Resources.Localization.Resx.ThereAreNoSyncSchedulesUseTheUpdateButton, "Error");
                        return;
                    }
                    int result = sap.importDataTableScales(dtExcel11);

                    ShowAlertBox(Resources.Localization.Resx.Synchronized + " " + result.ToString() + "!", "Success");

                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error import schedules from SAP!", ex);
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error");
            }

        }

        protected void UploadFile(object sender, EventArgs e)
        {
            string fileName = System.IO.Path.GetFileName(this.FileUploadDocument.FileName);
            string fileLocation = this.tempPath + "\\" + fileName;

            // basePath ends in exactly one backslash. A file name that resolves outside the temp
            // folder makes the method return silently.
            string basePath = System.IO.Path.GetFullPath(this.tempPath).TrimEnd('\\') + "\\";
            if (!System.IO.Path.GetFullPath(fileLocation).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            this.FileUploadDocument.SaveAs(fileLocation);

            Label1.Visible = true;
            this.ButtonImport.Enabled = true;

            try
            {
                this.dtExcel11 = sap.importFileScales(fileLocation);

                ASPxGridView1.DataSource = dtExcel11;
                ASPxGridView1.DataBind();
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error import employees from SAP: " + ex.Message, ex);
                // A failed parse clears the table and disables import, so no stale rows can be
                // imported.
                this.dtExcel11 = null;
                this.ButtonImport.Enabled = false;
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error");
            }
            finally
            {
                try
                {
                    // The file is removed whether parsing succeeded or failed. Delete errors are
                    // only logged.
                    System.IO.File.Delete(fileLocation);
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("", ex);
                }
            }
        }
    }
}
