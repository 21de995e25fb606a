/*
 * Uploaded pipe-separated task lines are previewed in a grid and then written to task management.
 * The upload handler saves the file in the temp folder and keeps its path in Session; the consult
 * step reads that file into the Session table dtExcel and binds the grid; the import step walks
 * dtExcel and updates the task with each numeric code, or inserts a new one. Because the path and
 * the table both live in Session, the steps only work in the order upload, consult, import. A
 * separate button downloads an empty Excel template.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.Web.UI;
using Localization = time.track.logic.Resources.Localization;
using time.track.logic;
using static time.track.utils.Shared;
using System.IO;

namespace time.track_portal.ImportExport
{
    public class ImportTasksTxt : BasePageExtended
    {
        /// <summary>
        /// Held in Session under a page-specific key, so the previewed rows survive postbacks. The
        /// import step reads the columns by position: 0 code, 1 name, 2 observations, 3 expected
        /// hours.
        /// </summary>
        public DataTable dtExcel { get { return (DataTable)Session["ImportTasksTxt_dtExcel"]; } set { Session.Add("ImportTasksTxt_dtExcel", value); } }

        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ASPxButtonConsult;
        protected ASPxButton ButtonImport;
        protected ASPxUploadControl UploadControl;
        protected ASPxGridView ASPxGridView1;

        #region Session variables
        private string _ImportTasksTxtFileName;
        /// <summary>
        /// Null until a file has been uploaded in this session. The consult step depends on that
        /// value.
        /// </summary>
        public string ImportTasksTxtFileName
        {
            get
            {
                _ImportTasksTxtFileName = (string)Session["ImportTasksTxtFileName"];
                return this._ImportTasksTxtFileName;
            }
            set
            {
                this._ImportTasksTxtFileName = value;
                this.Session.Add("ImportTasksTxtFileName", value);
            }
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Same licence rule as the other import/export pages: the exportation module
            // off-cloud, always allowed in the cloud.
            bool? checkAcess = !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true;

            //Validate User acess
            if (!ValidateUserAccess(moduleAccessCode: checkAcess))
                return;

            loadLanguageResources();

            // Only the first GET writes the view audit entry and creates the table. Later requests
            // reuse the Session table.
            if (!IsCallback && !IsPostBack)
            {
                //Save in DB Audit: page ViewPage
                string PT_Value = string.Format(Shared.Rm_GetString("ViewPage", "PT"), "Microsoft excel");
                string EN_Value = string.Format(Shared.Rm_GetString("ViewPage", "EN"), "Microsoft excel");
                string FR_Value = string.Format(Shared.Rm_GetString("ViewPage", "FR"), "Microsoft excel");
                string ES_Value = string.Format(Shared.Rm_GetString("ViewPage", "ES"), "Microsoft excel");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", PT_Value, EN_Value, FR_Value, ES_Value
                , TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                // LoadData builds the empty task columns before UpdateTempPath; consult and import
                // rely on this layout.
                LoadData();
                UpdateTempPath();
            }
            else
            {
                // Postbacks rebind the grid from the Session table so the preview stays on screen.
                if (dtExcel != null)
                {
                    ASPxGridView1.DataSource = dtExcel;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Localization.Resx.ImportExport, "Tarefas");
            SetActiveMenuItems("ParentImportExport", "MicrosoftExcelMovements");

            PageHeaderLabel.Text = "Tarefas";
            ButtonImport.Text = Localization.Resx.Import;
        }

        private void LoadData()
        {
            dtExcel = new DataTable();
            dtExcel.Columns.Add("number", typeof(string));
            dtExcel.Columns.Add("name", typeof(string));
            dtExcel.Columns.Add("observations", typeof(string));
            // expectedHours holds the duration as a time on 1 Jan 2000; expectedHoursStr is its
            // HH:mm:ss text for display.
            dtExcel.Columns.Add("expectedHours", typeof(DateTime));
            dtExcel.Columns.Add("expectedHoursStr", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // At least one row is required, so a file with no task is refused.
            if (dtExcel == null || dtExcel.Rows.Count < 1)
            {
                ShowAlertBox(Localization.Resx.NoUsersToImportPlease, "Error");
                return;
            }
            try
            {
                Log.Debug("Proccess txt file");
                // One try block wraps the whole loop. If a row throws, the remaining rows are not
                // processed, rows already saved stay saved, and the error alert is shown instead
                // of the success alert.
                for (int i = 0; i < dtExcel.Rows.Count; i++)
                {
                    //Code (external ID)-> codigo da tarefa
                    //Name -> nome da tarefa
                    string code = dtExcel.Rows[i][0].ToString();
                    //So aceita tarefas que sejam apenas numeros
                    if (int.TryParse(code, out _))
                    {
                        // An existing task with this code is updated with the file's name,
                        // observations and expected hours, and keeps its other stored fields.
                        DataTable dt = TimeTrackLogic.Logic.DbMethods.getTaskManagementByCode(code);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // The id, profile, barcode, parent, units, employee limits, index type
                            // and value, cost centre, device and employee come from the stored
                            // row. Name, observations and expected hours come from the file, and
                            // the task type is passed as 1.
                            TimeTrackLogic.Logic.DbMethods.AddOrUpdateTaskManagement(dt.Rows[0]["idTaskManagement"].ToString(),
                                code, dtExcel.Rows[i][1].ToString(), dt.Rows[0]["idTaskManagementProfile"].ToString(), 1,
                                dt.Rows[0]["barcodeNumber"].ToString(), dt.Rows[0]["idParent"].ToString(), "", dt.Rows[0]["idTaskManagementUnits"].ToString(),
                                Convert.ToInt32(dt.Rows[0]["minNumberEmployees"]), Convert.ToInt32(dt.Rows[0]["maxNumberEmployees"]), Convert.ToInt32(dt.Rows[0]["taskManagementIndexType"]),
                                Convert.ToInt32(dt.Rows[0]["taskManagementIndexValue"]), dt.Rows[0]["idCostCenter"].ToString(), dt.Rows[0]["nameDevice"].ToString(),
                                dtExcel.Rows[i][2].ToString(), Convert.ToDateTime(dtExcel.Rows[i][3]), "", "", null, "", dt.Rows[0]["idEmployees"].ToString(),
                                "", "", "", "", "", "", "", "", false);
                        }
                        else
                        {
                            // "-1" as the id makes AddOrUpdateTaskManagement insert a new task;
                            // the code also serves as the barcode.
                            string idTaskManagement = "-1";
                            string code2 = code;
                            string name = dtExcel.Rows[i][1].ToString();
                            // New tasks all get the same fixed profile id and the same fixed
                            // cost-centre id.
                            string idTaskManagementProfile = "0c478f84-30b1-4ee7-a636-295799c9be24";
                            int taskManagementType = 1;
                            string barcodeNumber = code;
                            string idParent = "";
                            string idCostCenter = "";
                            string idTaskManagementUnits = "00000000-0000-0000-0000-000000000000";
                            int minNumberEmployees = 0;
                            int maxNumberEmployees = 0;
                            int taskManagementIndexType = 0;
                            // The index value starts at 0 for a new task. The device name is the
                            // task name from the file.
                            double num = 0.0;
                            string idCostCenter2 = "623e6c22-5f51-469d-851e-818b95d5bf32";
                            string nameDevice = dtExcel.Rows[i][1].ToString();
                            string observations = dtExcel.Rows[i][2].ToString();
                            // Column 3 already holds a DateTime built by the consult step, so the
                            // conversion keeps its value.
                            DateTime expectedHours = Convert.ToDateTime(dtExcel.Rows[i][3]);
                            string nameCompleteFile = "";
                            string extension = "";
                            string idEmployees = "";
                            string idEmployeesTmp = "";
                            string nameCompleteFileTmp = "";
                            string reference = "";
                            string name2Reference = "";
                            string extensionReference = "";
                            string nameCompleteFileTmpReference = "";
                            string idEmployeesTmpReference = "";
                            TimeTrackLogic.Logic.DbMethods.AddOrUpdateTaskManagement(idTaskManagement, code2, name, idTaskManagementProfile, taskManagementType, barcodeNumber, idParent,
                                idCostCenter, idTaskManagementUnits, minNumberEmployees, maxNumberEmployees, taskManagementIndexType, num, idCostCenter2,
                                nameDevice, observations, expectedHours, nameCompleteFile, extension, null, "", idEmployees, idEmployeesTmp, nameCompleteFileTmp, reference, name2Reference,
                                extensionReference, nameCompleteFileTmpReference, idEmployeesTmpReference, "", false);
                        }
                    }
                    else
                    {
                        // A non-numeric code skips only that line; the loop goes on with the
                        // remaining rows.
                        Log.Debug("Ignore task, code is not a number");
                    }
                }

                // This alert also appears when every line was skipped for having a non-numeric
                // code.
                ShowAlertBox(Localization.Resx.ProcessImportCompleted, "Success");
            }
            catch (Exception ex)
            {
                Log.Error("Error import users from excel", ex);
                ShowAlertBox(Localization.Resx.AnErrorOccurredImportProcessMakeSure, "Error");
            }
        }

        /// <summary>
        /// The template columns do not match the pipe-separated text layout that the consult step
        /// reads.
        /// </summary>
        protected void ASPxButtonExportTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = new DataTable();
                // The template holds four headed columns and no rows.
                dt.Columns.Add(new DataColumn("Código da tarefa", typeof(int)));
                dt.Columns.Add(new DataColumn("Nº Funcionário", typeof(string)));
                dt.Columns.Add(new DataColumn("Data - Hora", typeof(string)));
                dt.Columns.Add(new DataColumn("Entrada/Saída", typeof(string)));

                // Failures here are only logged, so the user sees no alert.
                DownloadExcelFile(Localization.Resx.ExcelFile, dt);
            }
            catch (Exception ex)
            {
                Log.Error("", ex);
            }
        }

        protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            // Only the bare file name is kept under the temp folder, so a later upload with the
            // same name overwrites the earlier one. The stored path is what the consult step
            // reads.
            ImportTasksTxtFileName = tempPath + @"\" + Path.GetFileName(e.UploadedFile.FileName);
            e.UploadedFile.SaveAs(ImportTasksTxtFileName);
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            try
            {
                //Clear rows
                dtExcel.Rows.Clear();
                Log.Debug("Proccess file: " + ImportTasksTxtFileName);
                // Any path containing ".txt" anywhere is accepted; other files are ignored without
                // any alert.
                if (ImportTasksTxtFileName.Contains(".txt"))
                {
                    // The whole file is read at once. Lines that fail the field-count check or the
                    // duration parse are dropped without any alert.
                    string[] lines = File.ReadAllLines(ImportTasksTxtFileName);
                    foreach (string line in lines)
                    {
                        string[] split = line.Split('|');
                        // Lines need at least four pipe-separated fields:
                        // code|name|observations|duration; extra fields are ignored.
                        if (split.Length > 3)
                        {
                            try
                            {
                                //Convert time in minutes, in 2000/01/01
                                DateTime date = new DateTime(2000, 1, 1);
                                TimeSpan newTime = TimeSpan.Parse(split[3]);
                                date = date.AddMinutes(newTime.TotalMinutes);
                                dtExcel.Rows.Add(new object[] { split[0], split[1], split[2], date, date.ToString("HH:mm:ss") });
                            }
                            catch (Exception exLine)
                            {
                                // A line whose duration fails to parse is logged and skipped, and
                                // the other lines still load.
                                Log.Error("", exLine);
                            }
                        }
                    }

                    // The grid is refreshed only for .txt paths. Any other file leaves the grid
                    // showing the now-empty table after the next rebind.
                    ASPxGridView1.DataSource = dtExcel;
                    ASPxGridView1.DataBind();
                }

            }
            catch (System.Exception ex)
            {
                // Reached when the file cannot be read or the Session values are missing. The rows
                // loaded before the failure stay in dtExcel.
                ShowAlertBox(Localization.Resx.ErrorLoadingEmployeesFileIncoherent, "error");
                Log.Error("Error open: " + ex.Message, ex);
            }
        }
    }
}
