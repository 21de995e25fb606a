/*
 * Lets a user upload a fixed-width employee file from the Sendys system, preview it in a grid and
 * import it as employees. The parsed rows live in a session-held DataTable so they survive
 * postbacks and callbacks. The upload handler saves the file to the temp folder and keeps its path
 * in session. Consult reads that path and parses each line into the table. Import then checks the
 * licence limits, creates any missing department and sub-department, and adds or updates each
 * employee by number.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Resx = time.track.logic.Resources.Localization.Resx;

#endregion

namespace time.track_portal.ImportExport;

public class SendysImport : BasePageExtended
{
    /// <summary>
    /// Session-backed so the parsed rows persist between the consult and import requests. It is
    /// created empty only on the first non-postback load, so any use before then finds null.
    /// </summary>
    public DataTable dtExcel7 { get { return (DataTable)Session["SendysImport_dtExcel7"]; } set { Session.Add("SendysImport_dtExcel7", value); } }

    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;

    protected ASPxButton ASPxButtonConsult;
    protected ASPxButton ButtonImport;
    protected ASPxUploadControl UploadControl;
    protected ASPxGridView ASPxGridView1;

    /*-------------FILE REPOSITORIS-------------*/

    public string SendysImportFileName
    {
        // Full path of the last uploaded file, set by UploadControl_FileUploadComplete and read by
        // ASPxButtonConsult_Click.
        get => (string)Session["SendysImportFileName"];
        set => Session.Add("SendysImportFileName", value);
    }
    /*---------------PAGE LOAD------------------*/

    protected void Page_Load(object sender, EventArgs e)
    {
        // Access requires either a cloud deployment or a licence with the exportation module. When
        // access is refused, the rest of the page setup is skipped.
        if (!ValidateUserAccess(null,
                (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false)))
            return;

        loadLanguageResources();

        // The first load resets the session table, so earlier parsed data is dropped. Postbacks
        // and callbacks take the else branch and rebind the stored rows so the grid can page and
        // refresh.
        if (!IsCallback && !IsPostBack)
        {
            LoadInitialData();
            // The same audit text is built in four languages and passed to addSystemAudit
            // together.
            string table = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"),
                time.track.logic.Shared.Rm_GetString("SendysImportUsers", "PT"));
            string table1 = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"),
                time.track.logic.Shared.Rm_GetString("SendysImportUsers", "EN"));
            string table2 = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"),
                time.track.logic.Shared.Rm_GetString("SendysImportUsers", "FR"));
            string table3 = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"),
                time.track.logic.Shared.Rm_GetString("SendysImportUsers", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", table, table1, table2, table3,
                TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            UpdateTempPath();
        }
        else
        {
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
        UpdateBreadcrumbText(Resx.ImportExport, Resx.SendysImportUsers);
        SetActiveMenuItems("ParentImportExport", "SendysImportUsers");
        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = Resx.SendysImportUsers;
        ButtonImport.Text = Resx.Import;
    }

    /*-----------------------------INITIAL DATA TABLE----------------------------------*/

    private void LoadInitialData()
    {
        // All columns are strings in file order, because processDocument adds its eleven
        // substrings positionally in exactly this order.
        dtExcel7 = new DataTable();
        dtExcel7.Columns.Add("CodFirma", typeof(string));
        dtExcel7.Columns.Add("AnoFirma", typeof(string));
        dtExcel7.Columns.Add("NumEmp", typeof(string));
        dtExcel7.Columns.Add("NomeEmp", typeof(string));
        dtExcel7.Columns.Add("Dep", typeof(string));
        dtExcel7.Columns.Add("SubDep", typeof(string));
        dtExcel7.Columns.Add("DataAdmissao", typeof(string));
        dtExcel7.Columns.Add("DataDemissao", typeof(string));
        dtExcel7.Columns.Add("CodSituacaoEmp", typeof(string));
        dtExcel7.Columns.Add("UltimaAlteracao", typeof(string));
        dtExcel7.Columns.Add("LoginUltimaAlteracao", typeof(string));
    }


    protected void ButtonImport_Click(object sender, EventArgs e)
    {
        // Counts the file's employee numbers that do not match any existing employee, so only
        // genuinely new people count against the licence.
        var employeesToAdd = 0;
        var dbEmployees = TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", true, false);
        for (var i = 0; i < dtExcel7.Rows.Count; i++)
        {
            // Rows whose NumEmp is blank or not numeric are skipped here and again in the import
            // loop, so they are never imported.
            if (!int.TryParse(Convert.ToString(dtExcel7.Rows[i]["NumEmp"]), out var enumber)) continue;

            time.track.utils.Shared.Log.Debug("Check employees limit");
            // The number is written into a DataTable.Select filter as a quoted string.
            // Rows with a blank or non-numeric NumEmp are skipped.
            if (dbEmployees.Select($"number = '{enumber}'").Length == 0) employeesToAdd++;
        }

        // The on-premise check uses a strict greater-than: with 95 employees, 6 new ones and a
        // limit of 100, the total of 101 blocks the import, while exactly 100 is allowed.
        if (TimeTrackLogic.Logic.DbMethods.getEmployeesCount() + employeesToAdd >
            TimeTrackLogic.fLicence.UsersLimit)
        {
            ShowAlertBox(
                string.Format(Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier,
                    TimeTrackLogic.Logic.Parameters.TimeTrackPermitions.AppVersionName,
                    TimeTrackLogic.fLicence.UsersLimit), "Warning", "IntegrationExcel.aspx");
            return;
        }

        //CloudLimit
        if (TimeTrackLogic.IsCloud())
        {
            var currentUsers = TimeTrackLogic.Logic.DbMethods.GetNumberOfUsersCloud();

            // The cloud check uses greater-or-equal against UsersLimitCloud: 99 current users plus
            // 1 new user with a limit of 100 is blocked.
            if (currentUsers + employeesToAdd >= TimeTrackLogic.fLicence.UsersLimitCloud)
            {
                time.track.utils.Shared.Log.Debug(
                    $"Current users in all database: {currentUsers}. Licence limit: {TimeTrackLogic.fLicence.UsersLimitCloud}");
                ShowAlertBox(Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier,
                    "Error", "IntegrationExcel.aspx");
                return;
            }
        }

        // This test runs after the licence checks; with no rows, employeesToAdd is 0, so those
        // checks pass and this branch reports that there is nothing to import.
        if (dtExcel7.Rows.Count == 0)
        {
            ASPxGridView1.Visible = false;
            ShowAlertBox(Resx.NoUsersToImportPlease, "Error", "");
            return;
        }

        var nradded = 0;
        for (var i = 0; i < dtExcel7.Rows.Count; i++)
        {
            if (!int.TryParse(Convert.ToString(dtExcel7.Rows[i]["NumEmp"]), out var enumber)) continue;
            var nomeemp = dtExcel7.Rows[i]["NomeEmp"].ToString();
            var departamento = dtExcel7.Rows[i]["Dep"].ToString();
            var subdep = dtExcel7.Rows[i]["SubDep"].ToString();

            // If the admission date cannot be converted, the catch leaves both dates at DateTime's
            // default value. Otherwise datademisao is the admission date minus one day.
            var datademisao = new DateTime();

            DateTime dataadmissao;
            try
            {
                dataadmissao = Convert.ToDateTime(dtExcel7.Rows[i]["DataAdmissao"]);
                datademisao = Convert.ToDateTime(dtExcel7.Rows[i]["DataAdmissao"]);
                datademisao = datademisao.AddDays(-1);
            }
            catch
            {
                dataadmissao = new DateTime();
            }

            var newemployee = true;
            var employeeid = "0";
            // An existing employee with this number switches the call below to update mode, using
            // that employee's idEmployees. Otherwise employeeid stays "0" with newemployee true.
            var emptable = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromNumber(enumber, false, false);

            if (emptable != null && emptable.Rows.Count != 0)
            {
                newemployee = false;
                employeeid = emptable.Rows[0]["idEmployees"].ToString();
            }

            // Departments are matched by name under the root Oids.idDepartment. For Dep "12" and
            // SubDep "3", the names are "Departamento 12" and "Departamento 12; Sub-departamento
            // 3".
            var departmentName = $"Departamento {departamento}";

            var departmentDtoId = Oids.idDepartment;
            DepartmentDto _depid0 = TimeTrackLogic.Logic.AuxiliarTables.Departments.FirstOrDefault(x =>
                x.Name == departmentName && x.IdFather == departmentDtoId);
            if (_depid0 == null)
            {
                _depid0 = new DepartmentDto
                {
                    IdFather = Oids.idDepartment,
                    Name = departmentName,
                    Description = departmentName
                };
                // A newly saved department is added to both in-memory lists, so later rows in the
                // same file find it instead of creating a duplicate. If saving fails,
                // departmentDtoId keeps the root id.
                if (TimeTrackLogic.Logic.Database.AddDepartmentDto(_depid0))
                {
                    TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.Add(_depid0);
                    TimeTrackLogic.Logic.AuxiliarTables.Departments.Add(_depid0);
                    departmentDtoId = _depid0.IdDepartment;
                }
            }
            else
            {
                departmentDtoId = _depid0.IdDepartment;
            }

            var subDepartmentName = $"Departamento {departamento}; Sub-departamento {subdep}";

            var subDepartmentId = Oids.idDepartment;
            // The sub-department is looked up under the parent resolved above. If that parent
            // could not be created, the search and any new sub-department fall back to the root.
            DepartmentDto _subdepid0 = TimeTrackLogic.Logic.AuxiliarTables.Departments.FirstOrDefault(x =>
                x.Name == subDepartmentName && x.IdFather == departmentDtoId);
            if (_subdepid0 == null)
            {
                _subdepid0 = new DepartmentDto
                {
                    Name = subDepartmentName,
                    Description = subDepartmentName,
                    IdFather = departmentDtoId
                };
                // If this save fails, subDepartmentId stays the root id, so the employee is
                // attached to the root department.
                if (TimeTrackLogic.Logic.Database.AddDepartmentDto(_subdepid0))
                {
                    TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.Add(_subdepid0);
                    TimeTrackLogic.Logic.AuxiliarTables.Departments.Add(_subdepid0);
                    subDepartmentId = _subdepid0.IdDepartment;
                }
            }
            else
            {
                subDepartmentId = _subdepid0.IdDepartment;
            }

            // The short name keeps at most the first 8 characters: "ABCDEFGHIJ" becomes
            // "ABCDEFGH", and shorter names pass through unchanged.
            var shortName = nomeemp.Length > 8 ? nomeemp.Remove(8) : nomeemp;

            var resultado = TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(enumber, nomeemp, 0, 0, datademisao,
                subDepartmentId.ToString(), "1", "1", new DateTime(),
                "34e64f4f-07a3-4723-a660-27a1eef32f0d", // Sex
                "-1",
                "45eebe60-f844-40e1-92d5-c1cc1527b450", // Admissao
                dataadmissao,
                "56a231af-85fe-4511-aca6-8a823a0ee22a", // Cancelation reason
                string.Empty, string.Empty, string.Empty,
                "34e64f4f-07a3-4723-a660-27a1eef32f0d", // Family Status
                "45eebe60-f844-40e1-92d5-c1cc1527b450", // Driving license
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0", "deaultMen.gif",
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, true, string.Empty,
                employeeid, newemployee,
                "88ef540a-3a00-4187-9cd8-89bd5877e692", // Tipo de Contrato
                "-1",
                "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c", // Tipo de remuneração
                "Full-Time", shortName, 1, "0",
                string.Empty, string.Empty, Convert.ToInt32(TimeTrackLogic.Logic.Parameters.ParametersDto.UseHourPackage), 0, "0",
                string.Empty, 0, 0, 0, // isencao de horario
                string.Empty, 0, "1", 0, "", "", "",
                "34e64f4f-07a3-4723-a660-27a1eef32f0d", TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays,
                new DateTime(1900, 1, 1), "", "", TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours, false, 0, 0, 0, false,
                false,
                "",
                true, true, "", "623e6c22-5f51-469d-851e-818b95d5bf32", "", "", "", "", "",
                new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), new DateTime(2100, 12, 31),
                new DateTime(2100, 12, 31), false, false, "", "", "", "", "", "", "", "", "",
                "", "", "", "", "",
                "", "", false, false, true, "", true, true);

            // A result of "-1" counts as a failed add or update, so nradded counts successes only.
            if (resultado != "-1") nradded++;
        }
        
        // Runs once after the loop so the employee and department data reflect every row written
        // above.
        RefreshEmployeesDepartmentsData(true);
        
        var table = string.Format(time.track.logic.Shared.Rm_GetString("ImportEmployeesIntegration", "PT"), "Sendys");
        var table1 = string.Format(time.track.logic.Shared.Rm_GetString("ImportEmployeesIntegration", "EN"),
            "Sendys");
        var table2 = string.Format(time.track.logic.Shared.Rm_GetString("ImportEmployeesIntegration", "FR"),
            "Sendys");
        var table3 = string.Format(time.track.logic.Shared.Rm_GetString("ImportEmployeesIntegration", "ES"),
            "Sendys");
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", table, table1, table2, table3,
            TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        ShowAlertBox(Resx.DateAdded + " " + nradded + " " + Resx.OfficialsSuccessfully, "Success", "");
    }

    /*--------------------------------FILL DATA TABLE-------------------------*/

    private void processDocument(ArrayList readedLines)
    {
        // Each line is cut at fixed positions: 0-3 company code, 4-7 year, 8-16 employee number,
        // 17-76 name, 77-84 department, 85-92 sub-department, 93-102 admission, 103-112 dismissal,
        // 113-114 status code, 115-133 last change, 134 to the end login.
        foreach (string readedLine in readedLines)
        {
            var codfirma = readedLine.Substring(0, 4).Trim();
            var anofirma = readedLine.Substring(4, 4).Trim();
            var numemp = readedLine.Substring(8, 9).Trim();
            var nomeemp = readedLine.Substring(17, 60).Trim();
            var dep = readedLine.Substring(77, 8).Trim();
            var subdep = readedLine.Substring(85, 8).Trim();
            var dataadm = readedLine.Substring(93, 10).Trim();
            var datademi = readedLine.Substring(103, 10).Trim();
            var cod = readedLine.Substring(113, 2).Trim();
            var lastchange = readedLine.Substring(115, 19).Trim();
            // A line shorter than 134 characters makes Substring throw. The caller catches this,
            // but rows from earlier lines are already in the table. Rows are appended to whatever
            // the table already holds.
            var login = readedLine.Substring(134, readedLine.Length - 134).Trim();

            dtExcel7.Rows.Add(codfirma, anofirma, numemp, nomeemp, dep, subdep, dataadm, datademi, cod, lastchange,
                login);
        }
    }


    protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
    {
        // GetFileName drops any directory part sent by the client. An empty result, "." or ".." is
        // rejected, and nothing is saved.
        var fileName = Path.GetFileName(e.UploadedFile.FileName);
        if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
            return;
        SendysImportFileName = tempPath + "\\" + fileName;
        e.UploadedFile.SaveAs(SendysImportFileName);
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // The import button is enabled before parsing, so it stays enabled even when the file
        // cannot be read.
        ButtonImport.Enabled = true;
        try
        {
            // Reads from the path stored by the upload handler. Any failure while reading or
            // parsing, including a null path, ends in the incoherent-file alert.
            var readedLines = Utils.readCSVText(SendysImportFileName);
            processDocument(readedLines);
            ASPxGridView1.DataSource = dtExcel7;
            ASPxGridView1.DataBind();
        }
        catch (Exception)
        {
            ShowAlertBox(Resx.ErrorLoadingEmployeesFileIncoherent, "Error", "");
        }
    }
}
