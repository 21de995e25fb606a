/*
 * Lets a user pick enabled employees in a grid, optionally filtered by departments chosen in a
 * selection tree, choose an assignment type from a combo box, and then open the matching
 * client-side panel. The employee list is kept in session state, so postbacks and grid callbacks
 * rebind the same rows without reloading them. The Consult button replaces that list with a fresh,
 * filtered one. On apply, the selected rows' IdEmployees and Number values are saved to the
 * session-backed idsValues and numbersValues lists before a startup script named after the chosen
 * type is registered. The protected text fields hold captions that are reset to localized
 * resources on every request.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using time.track.logic.Dtos;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic.Resources.Localization;
using DevExpress.Web;
using time.track.utils;
using Newtonsoft.Json;
using time.track.logic;
using DevExpress.XtraPrinting;
using System.Data;

namespace time.track.portal
{
    public partial class EmployeesDataAssignment : BasePageExtended
    {
        /// <summary>
        /// Stored in session under a fixed key, so it survives postbacks and is shared by every
        /// open copy of this page in the same session. It is null until RefreshGridView first
        /// assigns it.
        /// </summary>
        public List<EmployeeAggregateDto> EmployeesDataAssignmentList
        {
            get { return (List<EmployeeAggregateDto>)Session["EmployeesDataAssignmentList"]; }
            set { Session.Add("EmployeesDataAssignmentList", value); }
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The check uses this page's function identifier, so access depends on the user having
            // that specific function.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalEmployeesDataAssignment))
            {
                return; //For Not Logged Users
            }

            // Runs on every request because the text fields and control captions belong to the
            // page instance, which is rebuilt each time with its Portuguese initial values.
            loadLanguageResources();

            // On the first load, the request audits the view, fills the combo and queries
            // employees. On later requests it only rebinds from session, so the grid has its data
            // for selection and callbacks without querying again.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("DataAtribs");
                LoadInitialData();
                RefreshGridView();
            }
            else
            {
                BindGridView();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.DataAtribs);
            SetActiveMenuItems("ParentEmployees", "EmployeesDataAssignment");
            ConfigureGridResources(ASPxGridView1);
            PageHeaderLabel.Text = Resx.DataAtribs;
            ASPxLabel000.Text = Resx.Department + ":";
            Button1.Text = Resx.Apply;
            ASPxButtonConsult.Text = Resx.Consult;
            // These assignments overwrite the Portuguese initializers below on every request, so
            // the initial values are seen only by code that reads the fields before this method
            // runs.
            textDepartment = Resx.Department;
            textSchedules = Resx.Schedules;
            textAutomaticInOut = Resx.AutomaticInsAndOuts;
            textLeaders = Resx.Leaders;
            textVacations = Resx.Vacations;
            textParameters = Resx.EmployeeParameters;
            textPackageHours = Resx.PackageHours;
            textProfessionalCategory = Resx.ProfessionalCategory;
            textCompetences = Resx.Competencies;
            textTraining = Resx.Training;
            textMaritalStatus = Resx.MaritalStatus;
            textGender = Resx.Gender;
            textZones = Resx.Zones;
            textDocumentsType = Resx.TypeOfDocuments;
            textScalesServices = Resx.ServiceScales;
            textTasks = Resx.Tasks;
            textEmployeesTypeExtraHours = Resx.OvertimesType;
            textWorkCity= Resx.CityOfWork;

            //Combo
            ASPxLabel1.Text = Resx.Type + ":";
        }

        /// <summary>
        /// Binds from the session list rather than querying, so the grid shows whatever the last
        /// RefreshGridView call stored.
        /// </summary>
        void BindGridView()
        {
            ASPxGridView1.DataSource = EmployeesDataAssignmentList;
            ASPxGridView1.DataBind();
        }

        protected string textDepartment = "Departamento";
        protected string textSchedules = "Horários";
        protected string textAutomaticInOut = "Marcações Automáticas";
        protected string textLeaders = "Chefias";
        protected string textVacations = "Férias";
        protected string textParameters = "Parâmetros do funcionário";
        protected string textPackageHours = "Bolsa de Horas";
        protected string textProfessionalCategory = "Categoria Profissional";
        protected string textCompetences = "Competências";
        protected string textTraining = "Formação";
        protected string textMaritalStatus = "Estado Civil";
        protected string textGender = "Sexo";
        protected string textZones = "Zonas";
        protected string textTasks = "Tarefas";
        protected string textEmployeesTypeExtraHours = "Tipos de horas extra";
        protected string textWorkCity = "Cidade de trabalho";
 

        protected string textDocumentsType = "Zonas";
        protected string textScalesServices = "Escalas de serviço";

        /// <summary>
        /// Builds id/name pairs for the action combo box; the string ids are the values that
        /// ButtonSync_Click switches on.
        /// </summary>
        private void LoadInitialData()
        {

            DataTable dtStatistics = new DataTable();
            dtStatistics.Columns.Add("id", typeof(string));
            dtStatistics.Columns.Add("name", typeof(string));
            dtStatistics.Rows.Add("1", Resx.Department);
            dtStatistics.Rows.Add("2", Resx.Schedules);
            dtStatistics.Rows.Add("3", Resx.AutomaticInsAndOuts);
            dtStatistics.Rows.Add("4", Resx.Leaders);
            dtStatistics.Rows.Add("5", Resx.Vacations);
            dtStatistics.Rows.Add("21", Resx.VacationsBooking);
            dtStatistics.Rows.Add("22", Resx.HolidaysNotAllowed);
            dtStatistics.Rows.Add("6", Resx.EmployeeParameters);
            dtStatistics.Rows.Add("7", Resx.PackageHours);
            dtStatistics.Rows.Add("8", Resx.ProfessionalCategory);
            dtStatistics.Rows.Add("9", Resx.Competencies);
            dtStatistics.Rows.Add("10", Resx.Training);
            dtStatistics.Rows.Add("11", Resx.MaritalStatus);
            dtStatistics.Rows.Add("12", Resx.Gender);
            dtStatistics.Rows.Add("13", Resx.Zones);
            dtStatistics.Rows.Add("14", Resx.Tasks);
            dtStatistics.Rows.Add("15", Resx.OvertimesType);
            // This entry uses a fixed caption instead of a resource, so it keeps the same text and
            // sort position in every language.
            dtStatistics.Rows.Add("17", "Prova de vida");
            dtStatistics.Rows.Add("18", Resx.TypeOfDocuments);
            dtStatistics.Rows.Add("19", Resx.ServiceScales);
            dtStatistics.Rows.Add("20", Resx.Movements);
            // Sorting the default view and calling ToTable produces a new table ordered by the
            // localized name. The displayed order therefore changes with the language while each
            // id stays attached to its text.
            DataView view = dtStatistics.DefaultView;
            view.Sort = "name";
            dtStatistics = view.ToTable();
            ASPxComboBoxAction.DataSource = dtStatistics;
            ASPxComboBoxAction.TextField = "name";
            ASPxComboBoxAction.ValueField = "id";
            ASPxComboBoxAction.DataBind();
        }

        private void RefreshGridView()
        {
            // Starts from the full enabled list each time, so a department filter from an earlier
            // Consult does not carry over.
            EmployeesDataAssignmentList = TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList;

            List<TreeDto> selectedItems = base.GetSelectedItems(SelectionTree.TreeDeps, utils.Enums.TreeChildType.Department);

            // With no department selected, the grid shows every enabled employee.
            if (selectedItems.Count > 0)
            {
                // Example: selecting departments D1 and D2 keeps only employees whose
                // Department.IdDepartment is D1 or D2. Whenever a filter applies, employees with
                // no department are dropped.
                HashSet<Guid> selectedDepartmentIds = selectedItems.Select(d => d.Id).ToHashSet();

                EmployeesDataAssignmentList = EmployeesDataAssignmentList
                    .Where(x => x.Department != null && selectedDepartmentIds.Contains(x.Department.IdDepartment))
                    .ToList();
            }

            BindGridView();
        }


        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {

            // Replaces the session list with a freshly loaded and filtered one, so grid selections
            // made against the old rows no longer apply.
            RefreshGridView();
        }

        protected void ButtonSync_Click(object sender, System.EventArgs e)
        {
            // The type is checked first and the employee selection second. Either failure shows a
            // warning and returns before the session lists are touched.
            if (ASPxComboBoxAction.SelectedItem == null)
            {
                this.ShowAlertBox("Tem de escolher um tipo para atribuir!", "Warning");
                return;
            }
            // Reads the IdEmployees field of every selected grid row, across pages, and stores the
            // values as strings.
            List<object> selectList = ASPxGridView1.GetSelectedFieldValues("IdEmployees");
            if (selectList.Count == 0)
            {
                this.ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }
            // Assigning a new list replaces any ids saved by an earlier click in this session.
            idsValues = new List<string>();
            foreach (var selectID in selectList)
            {
                idsValues.Add(selectID.ToString());
            }
            // Employee numbers are collected by a second, separate call over the same selection.
            List<object> selectListNumbers = ASPxGridView1.GetSelectedFieldValues("Number");
            numbersValues = new List<string>();
            foreach (var selectID in selectListNumbers)
            {
                numbersValues.Add(selectID.ToString());
            }

            // The combo value is the string id from LoadInitialData. A value with no matching case
            // registers no script, so the click has no visible effect. Each case uses its own
            // script key, and the final true argument makes ASP.NET wrap the call in script tags
            // that run once the response loads.
            var type = ASPxComboBoxAction.SelectedItem.Value.ToString();
            switch (type)
            {
                case "1":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelDepartment", "showPanelDepartment();", true);
                    break;
                case "2":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelSchedule", "showPanelSchedule();", true);
                    break;
                case "3":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelAutomaticInOut", "showPanelAutomaticInOut();", true);
                    break;
                case "4":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelLeaders", "showPanelLeaders();", true);
                    break;
                case "5":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelVacations", "showPanelVacations();", true);
                    break;
                case "6":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelParameters", "showPanelParameters();", true);
                    break;
                case "7":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelPackageHours", "showPanelPackageHours();", true);
                    break;
                case "8":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelProfessionalCategory", "showPanelProfessionalCategory();", true);
                    break;
                case "9":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelCompetences", "showPanelCompetences();", true);
                    break;
                case "10":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelTraining", "showPanelTraining();", true);
                    break;
                case "11":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelMaritalStatus", "showPanelMaritalStatus();", true);
                    break;
                case "12":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelGender", "showPanelGender();", true);
                    break;
                case "13":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelZones", "showPanelZones();", true);
                    break;
                case "14":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelTasks", "showPanelTasks();", true);
                    break;
                case "15":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelEmployeesTypeExtraHours", "showPanelEmployeesTypeExtraHours();", true);
                    break;
                case "16":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelWorkCity", "showPanelWorkCity();", true);
                    break;
                case "17":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelProofOfLife", "showPanelProofOfLife();", true);
                    break;
                case "18":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelDocumentsType", "showPanelDocumentsType();", true);
                    break;
                case "19":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelScalesServices", "showPanelScalesServices();", true);
                    break;
                case "20":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelMovements", "showPanelMovements();", true);
                    break;
                case "21":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelVacationsCreate", "showPanelVacationsCreate();", true);
                    break;
                case "22":
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelVacationsNotAllowed", "showPanelVacationsNotAllowed();", true);
                    break;
            }
        }
    }
}
