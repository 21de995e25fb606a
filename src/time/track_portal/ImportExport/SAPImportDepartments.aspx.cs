/*
 * Reads an uploaded departments file through the SAP helper into a DataTable kept in session,
 * shows it in a grid, and imports that table on request. Picking a file runs a client script named
 * UploadFile; the server handler of the same name saves the file into a temporary folder made on
 * first load, parses it and deletes it. The import button works only from the session table, so a
 * successful upload must come first, and after an import attempt RefreshEmployeesDepartmentsData
 * is called.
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
    public partial class SAPImportDepartments : BasePageExtended
    {
        SAP sap;
        /// <summary>
        /// Parsed upload kept in session between the upload and import requests; set to null when
        /// parsing fails.
        /// </summary>
        public System.Data.DataTable dtExcel13
        {
            get { return (System.Data.DataTable)Session["dtExcel13"]; }
            set { Session.Add("dtExcel13", value); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            bool moduleAccess = (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false);
            if (!ValidateUserAccess(null, moduleAccess))
                return;
            FileUploadDocument.Attributes["onchange"] = "UploadFile(this)";
            loadLanguageResources();
            sap = new SAP(TimeTrackLogic.Logic);
            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();

                // The system temp path lies outside the web root.
                string sPath = Path.GetTempPath();
                if (!sPath.EndsWith(@"\"))
                {
                    sPath = sPath + @"\";
                }

                // Eight random characters give each first load its own folder under temp.
                tempPath = sPath + @"temp\" + Utils.RandomString(8);
                try
                {

                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                }
                catch (Exception e1)
                {
                    // Only logged, so the page still loads.
                    Log.Error("", e1);
                }
            }
            else
            {
                // On postbacks the grid is shown again and rebound from session.
                if (dtExcel13 != null)
                {
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtExcel13;
                    ASPxGridView1.DataBind();
                }
            }

        }
        
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "");
            SetActiveMenuItems("ParentImportExport", "");
            PageHeaderLabel.Text = Resx.SAPImportDepartments;
            ButtonUploadDocument.Text = Resx.Load;
            ButtonImport.Text = Resx.Import;
            ConfigureGridResources(ASPxGridView1);

        }
        private void LoadInitialData()
        {
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
                if (dtExcel13 != null)
                {
                    // An empty table stops here without the refresh; a null table skips the import
                    // but still reaches the refresh below.
                    if (dtExcel13.Rows.Count == 0)
                    {
                        ShowAlertBox(Resx.ThereAreNoSyncDepartmentsUseTheUpdateButton, "Error");
                        return;
                    }

                    // The returned count is reported in the success alert.
                    int i = sap.importDataTableDepartments(dtExcel13);

                    ShowAlertBox(Resx.Synchronized + " " + i.ToString() + "!", "Success");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error import scales from SAP!", ex);
                ShowAlertBox(Resx.ErrorImportingFile, "Error");
            }
            // Runs after a successful import and after a caught failure alike.
            RefreshEmployeesDepartmentsData(false, true);
        }

        protected void UploadFile(object sender, EventArgs e)
        {
            // GetFileName drops any directory part of the client-supplied name, so "..\a.xlsx"
            // becomes "a.xlsx".
            string fileName = Path.GetFileName(FileUploadDocument.FileName);
            string pathFile = tempPath + "\\" + fileName;
            string baseFolder = Path.GetFullPath(tempPath + "\\");
            // Empty names are rejected, as is any name whose full path falls outside the temp
            // folder, compared case-insensitively.
            if (string.IsNullOrEmpty(fileName) || !Path.GetFullPath(pathFile).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
            {
                Log.Error("Invalid upload file name: " + FileUploadDocument.FileName, null);
                return;
            }
            FileUploadDocument.SaveAs(pathFile);
            // Shown and enabled before parsing, then switched back off in the catch if parsing
            // fails.
            Label1.Visible = true;
            ButtonImport.Enabled = true;
            
            try
            {
                // Replaces any earlier table in session with the newly parsed one.
                dtExcel13 = sap.importFileDepartments(pathFile);
                ASPxGridView1.Visible = true;
                ASPxGridView1.DataSource = dtExcel13;
                ASPxGridView1.DataBind();
            }
            catch (Exception E)
            {
                Log.Error("Error import employees from SAP: " + E.Message, E);
                dtExcel13 = null;
                Label1.Visible = false;
                ButtonImport.Enabled = false;
                ASPxGridView1.Visible = false;
                ShowAlertBox(Resx.ErrorImportingFile, "Error");
            }
            finally
            {
                // Deletion is tried whether parsing succeeded or not, so only the session table
                // keeps the content; a failed delete is only logged.
                try
                {
                    File.Delete(pathFile);
                }
                catch (Exception e1)
                {
                    Log.Error("", e1);
                }
            }
        }
    }
}
