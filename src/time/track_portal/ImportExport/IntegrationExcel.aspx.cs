/*
 * Imports employees from an uploaded Excel file across three requests. The upload saves the file
 * under tempPath and keeps its path in session; Consult reads the first sheet into a session
 * DataTable and shows it with a select column; Import adds the new employees from the ticked rows.
 * The table lives in session so every later postback rebinds the grid from it, and the row
 * selection read at Import depends on that. Before adding, Import checks the licence's employee
 * limits against the count of new rows.
 */
using DevExpress.Web;
using ExcelDataReader;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

namespace time.track_portal.ImportExport
{
    /// <summary>
    /// The Excel import of employees, where SendysImport and IntegrationTOConlineImport send the user
    /// after the licence's employee-limit refusal. The first sheet's rows are number, name and
    /// department (by name); the selected rows whose number no employee has yet are added.
    /// </summary>
    public partial class IntegrationExcel : BasePageExtended
    {
        protected ASPxLabel PageHeaderLabel;
        protected ASPxUploadControl UploadControl;
        protected ASPxButton ASPxButtonConsult;
        protected ASPxButton ButtonImport;
        protected ASPxGridView ASPxGridView1;

        /// <summary>
        /// Session.Add replaces any earlier value under the key, so each Consult overwrites the
        /// table.
        /// </summary>
        public DataTable dtExcel { get { return (DataTable)Session["IntegrationExcel_dtExcel"]; } set { Session.Add("IntegrationExcel_dtExcel", value); } }

        public string IntegrationExcelFileName { get { return (string)Session["IntegrationExcelFileName"]; } set { Session.Add("IntegrationExcelFileName", value); } }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cloud installs pass; otherwise the licence's ModuleExportation flag decides, and a
            // null TimeTrackLogic or licence yields false.
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() != true ? TimeTrackLogic?.fLicence?.ModuleExportation ?? false : true))
            {
                return;
            }

            UpdateBreadcrumbText(Resx.ImportExport, Resx.ImportEmployees);
            SetActiveMenuItems("ParentImportExport", "IntegrationExcel");
            PageHeaderLabel.Text = Resx.ImportEmployees;
            ASPxButtonConsult.Text = Resx.Consult;
            ButtonImport.Text = Resx.Import;

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ImportEmployees");
                UpdateTempPath();
            }
            else if (dtExcel != null)
            {
                ASPxGridView1.DataSource = dtExcel;
                ASPxGridView1.DataBind();
            }
        }

        protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            // Path.GetFileName keeps only the name part of the uploaded path, so the file lands
            // directly in tempPath.
            IntegrationExcelFileName = tempPath + "\\" + Path.GetFileName(e.UploadedFile.FileName);
            e.UploadedFile.SaveAs(IntegrationExcelFileName);
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            // The check only looks for .xls in the name, so both book.xls and book.xlsx pass; with
            // no upload it returns silently.
            if (IntegrationExcelFileName == null || !IntegrationExcelFileName.Contains(".xls"))
            {
                return;
            }

            using (var stream = File.Open(IntegrationExcelFileName, FileMode.Open, FileAccess.Read))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                // AsDataSet with no configuration keeps the first row as data and names the
                // columns Column0, Column1 and so on, which the grid columns below bind to.
                dtExcel = reader.AsDataSet().Tables[0];
            }

            // Clearing first stops a second Consult from adding its columns next to the old ones.
            ASPxGridView1.Columns.Clear();
            ASPxGridView1.Columns.Add(new GridViewCommandColumn { Caption = Resx.Select, ShowSelectCheckbox = true });
            for (int i = 0; i < dtExcel.Columns.Count; i++)
                ASPxGridView1.Columns.Add(new GridViewDataColumn { Caption = "Coluna " + i, FieldName = "Column" + i });
            ASPxGridView1.DataSource = dtExcel;
            ASPxGridView1.DataBind();
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // A single row counts as empty, since it is taken to be the header.
            if (dtExcel == null || dtExcel.Rows.Count <= 1)
            {
                ShowAlertBox(Resx.NoUsersToImportPlease, "Error");
                return;
            }

            // The limits below count only these new rows, not every ticked row: 95 employees plus
            // 8 new rows against a limit of 100 gives 103, which is refused.
            var rows = NewEmployeeRows();

            // The licence's employee limit, as the other employee imports check it.
            if (TimeTrackLogic.Logic.DbMethods.getEmployeesCount() + rows.Count > TimeTrackLogic.fLicence.UsersLimit)
            {
                ShowAlertBox(String.Format(Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier, TimeTrackLogic.Logic.Parameters.TimeTrackPermitions.AppVersionName, TimeTrackLogic.fLicence.UsersLimit), "Warning", "IntegrationExcel.aspx");
                return;
            }

            // The cloud check uses >=, so reaching the limit exactly is refused: 95 users plus 5
            // rows against a limit of 100.
            if (TimeTrackLogic.IsCloud() && TimeTrackLogic.Logic.DbMethods.GetNumberOfUsersCloud() + rows.Count >= TimeTrackLogic.fLicence.UsersLimitCloud)
            {
                ShowAlertBox(Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier, "Error", "IntegrationExcel.aspx");
                return;
            }

            AddEmployees(rows);
        }

        /// <summary>The selected rows with a number (column 0) and a name (column 1) that no employee has yet; the header row has no number.</summary>
        private List<DataRow> NewEmployeeRows()
        {
            DataTable dtLicenseUsers = TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", true, false);
            // Header text such as a column title fails int.TryParse and drops out. Numbers already
            // present are matched through DataTable.Select, while two rows with the same new
            // number in the file both pass.
            return Enumerable.Range(0, ASPxGridView1.VisibleRowCount)
                .Where(i => ASPxGridView1.Selection.IsRowSelected(i))
                .Select(i => ASPxGridView1.GetDataRow(i))
                .Where(r => int.TryParse(r[0].ToString(), out int number) && r[1].ToString().Trim() != ""
                    && dtLicenseUsers.Select(string.Format("number = '{0}'", number)).Length == 0)
                .ToList();
        }

        private void AddEmployees(List<DataRow> rows)
        {
            foreach (DataRow r in rows)
            {
                // The department (column 2) by its name; none found, the root department.
                var department = r.Table.Columns.Count > 2 ? TimeTrackLogic.Logic.AuxiliarTables.Departments.FirstOrDefault(x => x.Name == r[2].ToString().Trim()) : null;
                // int.Parse cannot fail here, because NewEmployeeRows kept only rows whose first
                // cell parses; the department name must match exactly after the cell is trimmed.
                TimeTrackLogic.Logic.Database.AddEmployeeDto(new EmployeeDto
                {
                    Number = int.Parse(r[0].ToString()),
                    Name = r[1].ToString().Trim(),
                    IdDepartment = department?.IdDepartment ?? Oids.idDepartment,
                    JoinDateDecrypt = DateTime.Today
                });
            }

            RefreshEmployeesDepartmentsData(true, false);
            ShowAlertBox(Resx.ProcessImportCompleted, "Success");
        }
    }
}
