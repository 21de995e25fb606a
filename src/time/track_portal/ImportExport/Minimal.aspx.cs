/*
 * Imports employees from an uploaded CSV file in three user steps: upload, consult, then import.
 * The upload handler saves the file and keeps its path in session. Consult parses that file into
 * the session table shown in the grid, and the delete button can remove the focused row before
 * importing. Import reads the columns Efectv, rhEmployeeNumber, Nome, DataAdmissao and TipoHor
 * from that table. It updates employees whose number already exists and creates the rest, then
 * reports how many succeeded.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using DataLayer;
using DevExpress.Web;
using time.track.logic;
using static time.track.utils.Shared;

namespace time.track_portal.ImportExport
{
    using Resources = time.track.logic.Resources;

    public class Minimal : BasePageExtended
    {
        /// <summary>
        /// Session-held grid data. It is created with a fixed schema on the first load and replaced
        /// by whatever the CSV parsing returns on consult.
        /// </summary>
        public DataTable dtExcel8 { get { return (DataTable)Session["dtExcel8"]; } set { Session.Add("dtExcel8", value); } }

        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected DevExpress.Web.ASPxImage PageHeaderImage;
        protected DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected DevExpress.Web.ASPxButton ASPxButtonConsult;
        protected DevExpress.Web.ASPxButton ASPxButton1;
        protected DevExpress.Web.ASPxUploadControl UploadControl;
        protected DevExpress.Web.ASPxGridView ASPxGridView1;
        protected DevExpress.Web.ASPxButton ASPxButton9;

        /// <summary>
        /// Full path of the last uploaded file. It is kept in session because the upload and the
        /// consult happen in separate requests.
        /// </summary>
        public string MinimalFileName
        {
            get { return (string)Session["MinimalFileName"]; }
            set { Session.Add("MinimalFileName", value); }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false)))
            {
                return;
            }
            loadLanguageResources();
            // The first plain request creates the empty table and writes the view audit. Later
            // requests only rebind the grid, and make it visible, when the session table exists.
            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();

                string pt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("Minimal", "PT"));
                string en = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("Minimal", "EN"));
                string fr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("Minimal", "FR"));
                string es = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("Minimal", "ES"));

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                UpdateTempPath();
            }
            else
            {
                if (dtExcel8 != null)
                {
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtExcel8;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            //Page header update//
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport, Resources.Localization.Resx.Minimal);
            SetActiveMenuItems("ParentImportExport", "Minimal");

            // Grid headers
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = Resources.Localization.Resx.Minimal;
            ASPxButton9.Text = Resources.Localization.Resx.Delete;
            ASPxButton1.Text = Resources.Localization.Resx.Import;
        }

        /// <summary>
        /// This schema only shapes the grid before any consult, because consult assigns a new table
        /// built from the CSV.
        /// </summary>
        private void LoadInitialData()
        {
            dtExcel8 = new DataTable();
            dtExcel8.Columns.Add("id", typeof(int));
            dtExcel8.Columns.Add("year", typeof(int));
            dtExcel8.Columns.Add("month", typeof(int));
            dtExcel8.Columns.Add("day", typeof(int));
            dtExcel8.Columns.Add("employee", typeof(string));
            dtExcel8.Columns.Add("emplName", typeof(string));
            dtExcel8.Columns.Add("schedule", typeof(string));
            dtExcel8.Columns.Add("idSchedule", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {

            //Antes de efetuar o procedimento é feita a consulta
            if (dtExcel8.Rows.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.NoStaffToImportPleaseViewTheFirst, "Error","");
                return;
            }

            // The first pass maps each numeric employee number that already exists to its
            // idEmployees. The second pass uses that map to choose between an update and a create.
            // Rows whose Efectv is not an integer are skipped in both passes.
            Hashtable htEmployeesIntegracao = new Hashtable();
            for (int i = 0; i < dtExcel8.Rows.Count; i++)
            {
                if (!int.TryParse(Convert.ToString(dtExcel8.Rows[i]["Efectv"]), out int numEmployee)) continue;

                DataTable dtEmployee = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromNumber(numEmployee, false);

                if ((dtEmployee != null) && (dtEmployee.Rows.Count != 0))
                {
                    htEmployeesIntegracao.Add(numEmployee, dtEmployee.Rows[0]["idEmployees"]);
                }
            }

            // Counts the rows whose update returned 0 or whose create did not return "-1". This is
            // the number reported at the end.
            int totalCarregar = 0;

            for (int i = 0; i < dtExcel8.Rows.Count; i++)
            {
                if (!int.TryParse(Convert.ToString(dtExcel8.Rows[i]["Efectv"]), out int numEmployeeImport)) continue;
                string rhEmployeeNumber = dtExcel8.Rows[i]["rhEmployeeNumber"].ToString();
                string name = dtExcel8.Rows[i]["Nome"].ToString();
                DateTime admissionDate = Convert.ToDateTime(dtExcel8.Rows[i]["DataAdmissao"]);
                char[] chars = dtExcel8.Rows[i]["TipoHor"].ToString().ToCharArray();
                string value = string.Empty;
                // Only the digit characters of the schedule type are kept. For example, "T12"
                // gives 12. If there are no digits the string stays empty and the row is
                // skipped.
                foreach (char c in chars)
                {
                    try
                    {
                        int result = Convert.ToInt32(c.ToString());
                        value += result.ToString();
                    }
                    catch (Exception) { }
                }
                if (value == string.Empty)
                {
                    continue;
                }
                int scheduleType = Convert.ToInt32(value);
                
                // Existing employees only get their name, admission date and schedule type
                // updated.
                if (htEmployeesIntegracao.ContainsKey(numEmployeeImport))
                {
                    string idEmployee = htEmployeesIntegracao[numEmployeeImport].ToString();
                    if (TimeTrackLogic.Logic.DbMethods.UpdateEmployee(numEmployeeImport, name, admissionDate, scheduleType.ToString(), idEmployee) == 0)
                    {
                        totalCarregar++;
                    }
                }
                else
                {
                    // New employees are created with fixed defaults for every other field. The
                    // short name is the first 8 characters of the name; for example, "Alexandra
                    // Silva" gives "Alexandr". Hour-package, holiday and extra-hour settings come
                    // from the global parameters.
                    if (TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(numEmployeeImport, name, 0, 0, default(DateTime), "623e6c22-5f51-469d-851e-818b95d5bf33",
                    "-1", "-1", default(DateTime), "34e64f4f-07a3-4723-a660-27a1eef32f0d", "-1", "45eebe60-f844-40e1-92d5-c1cc1527b450", admissionDate, "56a231af-85fe-4511-aca6-8a823a0ee22a",
                    string.Empty, string.Empty, string.Empty, "34e64f4f-07a3-4723-a660-27a1eef32f0d", "45eebe60-f844-40e1-92d5-c1cc1527b450",
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0", "Imagem_default.svg", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                    true, string.Empty, "", true, "88ef540a-3a00-4187-9cd8-89bd5877e692", "-1", "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c",
                    "Full-Time", name.Length > 8 ? name.Remove(8) : name, 1, scheduleType.ToString(), rhEmployeeNumber, string.Empty, Convert.ToInt32(TimeTrackLogic.Logic.Parameters.ParametersDto.UseHourPackage), 0, "0", "", 0, 4, 0,
                    string.Empty, 0, "1", 0, "", "", "", "34e64f4f-07a3-4723-a660-27a1eef32f0d", TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays, new DateTime(1900, 1, 1), "", "", TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours, false, 0, 0, 0, false, false, "", true, true, "",
                    "623e6c22-5f51-469d-851e-818b95d5bf32", "", "", "", "", "", new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), new DateTime(2100, 12, 31), new DateTime(2100, 12, 31),
                    false, false, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
                    "", false, false, true, "", true, true) != "-1")
                    {                        
                        totalCarregar++;
                    }
                }
            }

            // Refreshes the employee and department data after the import, so the new and updated
            // employees appear elsewhere in the portal.
            RefreshEmployeesDepartmentsData(true);

            string pt = string.Format(Shared.Rm_GetString("ImportEmployeesIntegration", "PT"), "CSV Minimal");
            string en = string.Format(Shared.Rm_GetString("ImportEmployeesIntegration", "EN"), "CSV Minimal");
            string fr = string.Format(Shared.Rm_GetString("ImportEmployeesIntegration", "FR"), "CSV Minimal");
            string es = string.Format(Shared.Rm_GetString("ImportEmployeesIntegration", "ES"), "CSV Minimal");

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // The success message reports the count even when it is zero.
            ShowAlertBox(Resources.Localization.Resx.DateAdded + " " + totalCarregar + " " + Resources.Localization.Resx.OfficialsSuccessfully, "Success","");
        }

        protected void ASPxButton9_Click(object sender, EventArgs e)
        {
            // FocusedRowIndex is -1 when no row is focused, and then nothing is deleted or
            // audited. Any exception from reading or deleting the row is swallowed.
            int focusedRowIndex = ASPxGridView1.FocusedRowIndex;
            try
            {
                if (focusedRowIndex != -1)
                {
                    string id = Convert.ToString(ASPxGridView1.GetRowValues(focusedRowIndex, "id"));
                    string name = Convert.ToString(ASPxGridView1.GetRowValues(focusedRowIndex, "Nome"));
                    ASPxGridView1.DeleteRow(focusedRowIndex);

                    string pt = string.Format(Shared.Rm_GetString("DailyPlan", "PT") + " {0}", name);
                    string en = string.Format(Shared.Rm_GetString("DailyPlan", "EN") + " {0}", name);
                    string fr = string.Format(Shared.Rm_GetString("DailyPlan", "FR") + " {0}", name);
                    string es = string.Format(Shared.Rm_GetString("DailyPlan", "ES") + " {0}", name);

                    // The audit records the deleted row by the value of its Nome column.
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
            }
            catch (Exception)
            {
            }
        }
        protected void UploadControl_FileUploadComplete(object sender, DevExpress.Web.FileUploadCompleteEventArgs e)
        {
            // Path.GetFileName drops any client-side folders from the uploaded name. The file is
            // then saved under tempPath, and a later upload replaces the remembered path.
            MinimalFileName = tempPath + "\\" + System.IO.Path.GetFileName(e.UploadedFile.FileName);
            e.UploadedFile.SaveAs(MinimalFileName);
        }
        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {

            try
            {
                // Any failure while reading or parsing shows the incoherent-file alert, and the
                // previous table stays in session.
                ArrayList alInfo = Utils.readCSVText(MinimalFileName);
                dtExcel8 = Utils.GetCsvData(alInfo, 2);

                ASPxGridView1.DataSource = dtExcel8;
                ASPxGridView1.DataBind();
            }
            catch (Exception)
            {
                ShowAlertBox(Resources.Localization.Resx.ErrorLoadingEmployeesFileIncoherent, "Error","");
            }
        }
    }
}
