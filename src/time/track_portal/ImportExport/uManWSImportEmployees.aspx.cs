/*
 * Fetches employees from the uMan web service into a session list shown in a grid, then creates or
 * updates local departments and employees from that list. The consult button runs the fetch on a
 * pool thread, waits for it, and stores the result in session state; postbacks and callbacks
 * rebind the grid from the stored list. The import button walks the stored list and matches
 * departments by code and employees by number or HR number against the cached auxiliary tables. It
 * writes each change to the database and to the cache, then refreshes employee and department data
 * once at the end.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.logic.uManWS;
using time.track.utils;

namespace time.track_portal.ImportExport
{
    public partial class uManWSImportEmployees : BasePageExtended
    {
        /// <summary>
        /// Null until the first successful fetch in the session; each fetch replaces it with the
        /// service's result.
        /// </summary>
        public List<EmployeeUMan> uManWSImportEmployeesList
        {
            get => (List<EmployeeUMan>)Session["uManWSImportEmployeesList"];
            set => Session.Add("uManWSImportEmployeesList", value);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Uses the same access rule as the movement export page: on-premise needs the export
            // module in the licence, and cloud passes true.
            if (ValidateUserAccess(null, !(TimeTrackLogic?.IsCloud() ?? false) ? TimeTrackLogic?.fLicence?.ModuleExportation == true : true))
            {
                loadLanguageResources();

                // Only the first GET writes the view audit entry; this page has no date filters to
                // seed.
                if (!IsCallback && !IsPostBack)
                {
                    string NameInt = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("uManWSImportEmployees", "PT"));
                    string NameUK = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("uManWSImportEmployees", "EN"));
                    string NameFR = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("uManWSImportEmployees", "FR"));
                    string NameSP = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("uManWSImportEmployees", "ES"));
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", NameInt, NameUK, NameFR, NameSP, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
                else
                {
                    if (uManWSImportEmployeesList != null)
                    {
                        ASPxGridView1.DataSource = uManWSImportEmployeesList;
                        ASPxGridView1.DataBind();
                    }
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "uMan");
            this.SetActiveMenuItems("ParentImportExport", "uManImport");
            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.Import;
            ConfigureGridResources(ASPxGridView1);
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // The request thread blocks until the fetch ends. If the connection fields were empty
            // the fetch returns early, and the grid is bound to whatever list the session already
            // held.
            var task = System.Threading.Tasks.Task.Run(()=>GetDataFromUManAsync());
            task.Wait();

            ASPxGridView1.DataSource = uManWSImportEmployeesList;
            ASPxGridView1.DataBind();
        }

        private async System.Threading.Tasks.Task GetDataFromUManAsync()
        {
            // The early return leaves the session list untouched.
            if (string.IsNullOrEmpty(ASPxTextBoxWS.Text) || string.IsNullOrEmpty(ASPxTextBoxLogin.Text) || string.IsNullOrEmpty(ASPxTextBoxPassword.Text))
            {
                this.ShowAlertBox(Resx.YouMustFillAllFieldsWithValidValues, "Error");
                return;
            }
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            uManWS uManWS = new uManWS(ASPxTextBoxWS.Text, ASPxTextBoxLogin.Text, ASPxTextBoxPassword.Text);
            // Replaces the session list with the service result.
            uManWSImportEmployeesList = await uManWS.GetEmployees("", 30);
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // An import needs a fetched list with at least one row.
            if(uManWSImportEmployeesList == null || uManWSImportEmployeesList.Count == 0)
            {
                this.ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }

            foreach (var employee in uManWSImportEmployeesList)
            {
                // In cloud mode, only employees whose company token equals this client's id are
                // imported and the rest are skipped silently; on-premise, every row is processed.
                if (TimeTrackLogic.Logic.UseCloud && employee.companyToken != TimeTrackLogic.Logic.ClientId)
                    continue;

                // If no cached department has the code, one is created under Oids.idDepartment
                // using the fetched code and description.
                var department = TimeTrackLogic.Logic.AuxiliarTables.Departments.FirstOrDefault(x => x.Code == employee.departmentId);
                if (department == null)
                {
                    department = new DepartmentDto
                    {
                        Code = employee.departmentId,
                        Name = employee.departmentDescription,
                        IdFather = Oids.idDepartment
                    };
                    // Saved and then added to the cache, so later employees with the same
                    // department code find it in the lookup above instead of adding it again.
                    TimeTrackLogic.Logic.Database.AddDepartmentDto(department);
                    TimeTrackLogic.Logic.AuxiliarTables.Departments.Add(department);
                }

                // A non-numeric employee id throws here and ends the loop; rows processed before
                // it are already saved.
                int number = Convert.ToInt32(employee.employeeId);
                // Uses the resignation date only when it is later than the admission date,
                // otherwise 31 Dec 2100. For example, admission 2020-01-01 with resignation
                // 2019-05-01 gives 2100-12-31.
                var date = employee.resignationDate > employee.admissionDate ? employee.resignationDate : new DateTime(2100, 12, 31);
                // The employee is disabled once the exit date has passed; a 2100-12-31 exit date
                // keeps the employee enabled.
                bool enable = date < DateTime.Now ? false : true;

                // Matches on either the numeric number or the HR number, and the first cached
                // match wins.
                var employeeDto = TimeTrackLogic.Logic.AuxiliarTables.Employees.FirstOrDefault(x => x.Number == number || x.RhEmployeeNumber ==  employee.employeeId);
                if (employeeDto == null)
                {
                    // Both company number and company name are set from the company token.
                    employeeDto = new EmployeeDto
                    {
                        Number = number,
                        RhEmployeeNumber = employee.employeeId,
                        Name = employee.name,
                        IdDepartment = department.IdDepartment,
                        JoinDateDecrypt = employee.admissionDate,
                        ExitDateDecrypt = date,
                        CompanyNumber = employee.companyToken,
                        CompanyName = employee.companyToken,
                        Enable = enable
                    };
                    // Added to the cache as well, so a later row with the same number updates this
                    // employee instead of inserting it again.
                    TimeTrackLogic.Logic.Database.AddEmployeeDto(employeeDto);
                    TimeTrackLogic.Logic.AuxiliarTables.Employees.Add(employeeDto);
                }
                else
                {
                    // Every mapped field of an existing employee is overwritten with the fetched
                    // values, including its number.
                    employeeDto.Number = number;
                    employeeDto.RhEmployeeNumber = employee.employeeId;
                    employeeDto.Name = employee.name;
                    employeeDto.IdDepartment = department.IdDepartment;
                    employeeDto.JoinDateDecrypt = employee.admissionDate;
                    employeeDto.ExitDateDecrypt = date;
                    employeeDto.Enable = enable;
                    employeeDto.CompanyNumber = employee.companyToken;
                    employeeDto.CompanyName = employee.companyToken;
                    TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employeeDto);
                }
            }
            // Runs once after the loop rather than per employee, so it also picks up departments
            // created during the import.
            RefreshEmployeesDepartmentsData(true, true);
            this.ShowAlertBox(Resx.ProcessImportCompleted, "Success");
        }
    }
}
