/*
 * Runs the same two-step upload flow as the employees import, but hands parsing and importing to
 * the sap helper. UploadFile saves the file in the page's temp folder, parses it with
 * importFileEmployeesDepartment and stores the table in session through dtExcel14.
 * ButtonImport_Click passes that table to importDataTableEmployeesDepartment and reports the count
 * it returns. Page_Load rebinds the grid from session on postbacks so the preview survives them.
 */
using System;
using System.Data;
using System.IO;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track_portal.ImportExport
{
    public partial class SAPImportEmployeesDepartments : BasePageExtended
    {
        /// <summary>
        /// Recreated in every Page_Load, which runs before event handlers, so both handlers can use
        /// it on postbacks.
        /// </summary>
        private time.track.logic.SAP sap;

        /// <summary>
        /// Session-held parsed table under a key separate from the employees page. It stays null
        /// until an upload parses and is reset to null when parsing fails.
        /// </summary>
        public DataTable dtExcel14
        {
            get
            {
                return ((DataTable) Session["dtExcel14"]);
            }
            set
            {
                Session.Add("dtExcel14", value);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            /* verify if user was authenticated; aswell as check for module access*/
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            FileUploadDocument.Attributes["onchange"] = "UploadFile(this)";

            loadLanguageResources();
            sap = new time.track.logic.SAP(TimeTrackLogic.Logic);

            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();

                string appPath = Server.MapPath("~");
                if (!appPath.EndsWith("\\"))
                    appPath += "\\";
                // Set only on the first request; UploadFile builds its save path from it.
                tempPath = appPath + "temp\\" + Utils.RandomString(8);

                try
                {
                    System.IO.Directory.CreateDirectory(tempPath);
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("", ex);
                }
            }
            else
            {
                if (dtExcel14 != null)
                {
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtExcel14;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport, "");
            SetActiveMenuItems("ParentImportExport", "");
            
            PageHeaderLabel.Text = Resources.Localization.Resx.SAPImportEmployeesDepartments;
            ButtonUploadDocument.Text = Resources.Localization.Resx.Load;
            ButtonImport.Text = Resources.Localization.Resx.Import;

            ConfigureGridResources(ASPxGridView1, null, null, null, null);
        }

        private void LoadInitialData()
        {
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
               // A null table means nothing has been parsed yet, and the click does nothing.
               if (dtExcel14 != null)
                {
                    if (dtExcel14.Rows.Count == 0)
                    {
                        ShowAlertBox(Resources.Localization.Resx.ThereAreNoSyncDepartmentsUseTheUpdateButton, "Error", "");
                        return;
                    }
                    // The returned number goes straight into the success message, e.g.
                    // Synchronized 5!
                    int a = sap.importDataTableEmployeesDepartment(dtExcel14);
                    ShowAlertBox(Resources.Localization.Resx.Synchronized + " " + a.ToString() + "! ", "Success", "");

                }                
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error import schedules from SAP!", ex);
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error", "");
            }
        }

        protected void UploadFile(object sender, EventArgs e)
        {
            string fileName = Guid.NewGuid().ToString("N");
            string fileNamePath = tempPath + "\\" + fileName;
            FileUploadDocument.SaveAs(fileNamePath);
            Label1.Visible = true;
            // Enabled before parsing; the catch below disables it again and clears the session
            // table if the file cannot be parsed.
            ButtonImport.Enabled = true;

            try
            {
                dtExcel14 = sap.importFileEmployeesDepartment(fileNamePath);
                ASPxGridView1.DataSource = dtExcel14;
                ASPxGridView1.DataBind();

            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error import employees from SAP: " + ex.Message,ex);
                dtExcel14 = null;
                ButtonImport.Enabled = false;
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error", "");
            }

        }

    }
}
