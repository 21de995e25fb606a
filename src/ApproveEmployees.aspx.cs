/*
 * Lists pending employee records (new, edited and removal-type requests) and lets the user approve
 * or refuse each one. GetTable loads the view models from the database into session and merges
 * display info from EmployeeDetails.EmployeeList. BindGridView rebinds that session list on
 * postbacks, so the command handlers find the clicked entry by id without querying again. An
 * approval goes through the approvals core and is applied only when CheckApprovedOrNot reports the
 * operation as fully approved. A refusal is applied at once. Each handler then checks tracking
 * requests and reloads the list, except where it stops early.
 */
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using ExcelDataReader;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class ApproveEmployees : BasePageExtended
{
    /// <summary>
    /// Session.Add replaces any list already stored under this key, so each GetTable call
    /// overwrites the previous one.
    /// </summary>
    public List<time.track.utils.ViewModels.ApproveEmployeesViewModel> ApproveEmployeesList { get { return (List<time.track.utils.ViewModels.ApproveEmployeesViewModel>)Session["ApproveEmployeesList"]; } set { Session.Add("ApproveEmployeesList", value); } }
    #region EventHandlers

    #region Page_Load
    private void Page_Load(object sender, EventArgs e)
    {
        #region Page validations
        //access validation
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalApprovePersonalInfo))
        {
            return;
        }
        #endregion

        loadLanguageResources();
        // The database is queried on the first visit only; postbacks rebind the session list until
        // a command or Consult reloads it.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit(time.track.logic.Enums.Pages.ApproveEmployeeChanges.ToString());

            GetTable();
        }
        else
        {
            BindGridView();
        }
    }
    #endregion

    #region loadLanguageResources
    void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.ApproveEmployee);
        SetActiveMenuItems("ParentEmployees", "ApproveEmployee");

        //Configura o grid vm resources (sem avançar, atualizar, grid settings)
        ConfigureGridResources(ASPxGridView1);

        //Page Title
        PageHeaderLabel.Text = Resx.ApproveEmployee;
    }
    #endregion

    private void BindGridView()
    {
        ASPxGridView1.DataSource = ApproveEmployeesList;
        ASPxGridView1.DataBind();
    }
    #region GetTable
    public void GetTable()
    {
        // The list is replaced first and then merged in place, so the display info must be merged
        // again after every reload.
        ApproveEmployeesList = time.track.utils.ViewModels.ViewModelFactory.CreateMany(TimeTrackLogic.Logic.Database.GetEmployeeToApproveListDto());
        time.track.utils.ViewModels.EmployeeInfoMerger.MergeEmployeeDisplayInfo(ApproveEmployeesList, TimeTrackLogic.Logic.EmployeeDetails.EmployeeList);
        BindGridView();
    }

    #endregion
    #endregion

    #region Events

    #region ASPxButtonConsult_Click
    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        try
        {
            // The command argument must be a Guid; any other text throws FormatException, which
            // the catch below logs.
            Guid idEmployee = Guid.Parse(e.CommandArgument.ToString());
            // The entry is looked up in the session list, not the database. If no entry matches,
            // nothing happens.
            time.track.utils.ViewModels.ApproveEmployeesViewModel employee = ApproveEmployeesList.FirstOrDefault(x => x.IdEmployee == idEmployee);
            if (employee != null)
            {
                // Maps TypeOfApproval to the approval function: 2 gives "editEmployee", 3 or 4
                // gives "deleteEmployee", and any other value, 1 included, stays "newEmployee".
                // For example, type 4 maps to "deleteEmployee".
                string idFunction = "newEmployee";
                if (employee.TypeOfApproval == 2) idFunction = "editEmployee";
                else if (employee.TypeOfApproval == 3 || employee.TypeOfApproval == 4) idFunction = "deleteEmployee";
                // The same idEmployee is passed as both the record id and the target employee. The
                // result decides whether the change is applied now or waits for other approvers.
                bool isApprovedOperation = TimeTrackLogic.Logic.Core.CheckApprovedOrNot
                    (idFunction, idEmployee, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees, idEmployee, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval);
                // A result of -2 means this user has already approved the record. The handler
                // warns and returns before the tracking check.
                if (TimeTrackLogic.Logic.Core.AddOrUpdateApprovals(idFunction, idEmployee, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees, idEmployee, isApprovedOperation, true) == -2)
                {
                    ShowAlertBox(Resx.YouHaveAlreadyApprovedThisRegistryThisIsStillPendingBecauseItNeedsOtherApprovals, "Warning");
                    return;
                }
                // On a partial approval, no employee data changes and the list is not reloaded.
                if (!isApprovedOperation)
                {
                    ShowAlertBox(Resx.RegistrationHasBeenApprovedSuccessfullyHoweverItStillNeedsOtherApprovalsToStayDefinitive, "Info");
                }
                else
                {
                    // New employees become enabled; a type 3 request (removal or activation) turns
                    // the employee to the opposite of the state it was held in while pending, and
                    // does not remove the row.
                    if (employee.TypeOfApproval == (int)time.track.logic.Enums.ApprovalEmployeeType.New)
                    {
                        employee.TypeOfApproval = (int)time.track.logic.Enums.ApprovalEmployeeType.Confirmed;
                        employee.Employee.Enable = true;
                        TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee.Employee);
                    }
                    else if (employee.TypeOfApproval == (int)time.track.logic.Enums.ApprovalEmployeeType.Edite)
                    {
                        // The edited record is matched to the existing employee by Number. The
                        // pending data is saved under that employee's id, then the pending record
                        // is deleted. If no number matches, the pending record is deleted without
                        // any update.
                        var employeeAux = TimeTrackLogic.Logic.AuxiliarTables.Employees.FirstOrDefault(x => x.Number == employee.Number);
                        if (employeeAux != null)
                        {
                            employee.Employee.IdEmployees = employeeAux.IdEmployees;
                            TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee.Employee);
                        }
                        TimeTrackLogic.Logic.Database.DeleteEmployeeDto(idEmployee);
                    }
                    else if (employee.TypeOfApproval == (int)time.track.logic.Enums.ApprovalEmployeeType.Delete)
                    {
                        employee.TypeOfApproval = (int)time.track.logic.Enums.ApprovalEmployeeType.Confirmed;
                        employee.Employee.Enable = !employee.Employee.Enable;
                        TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee.Employee);
                    }
                    else if (employee.TypeOfApproval == (int)time.track.logic.Enums.ApprovalEmployeeType.Under)
                    {
                        // Under-type records are simply deleted once fully approved.
                        TimeTrackLogic.Logic.Database.DeleteEmployeeDto(idEmployee);
                    }
                    // Refresh Departments or Employees
                    RefreshEmployeesDepartmentsData();
                    // Get actualize table
                    GetTable();
                }
                // Runs for partial and full approvals alike, passing whether the operation is now
                // fully approved.
                TimeTrackLogic.Logic.Core.CheckTrackingRequests(idEmployee, idFunction, idEmployee, isApprovedOperation, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees);
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error aprove", ex);
        }
    }

    /// <summary>
    /// A refusal applies at once, without consulting the approvals core, and uses the same
    /// TypeOfApproval-to-function mapping as approval.
    /// </summary>
    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        try
        {
            Guid idEmployee = Guid.Parse(e.CommandArgument.ToString());
            time.track.utils.ViewModels.ApproveEmployeesViewModel employee = ApproveEmployeesList.FirstOrDefault(x => x.IdEmployee == idEmployee);
            if (employee != null)
            {
                string idFunction = "newEmployee";
                if (employee.TypeOfApproval == 2) idFunction = "editEmployee";
                else if (employee.TypeOfApproval == 3 || employee.TypeOfApproval == 4) idFunction = "deleteEmployee";
                // Refusing a new or edited record deletes the pending record; refusing a type 3
                // request (removal or activation) keeps the employee as it was held and confirmed.
                if (employee.TypeOfApproval == (int)time.track.logic.Enums.ApprovalEmployeeType.New)
                {
                    // A refused new record is removed entirely.
                    TimeTrackLogic.Logic.Database.DeleteEmployeeDto(idEmployee);
                }
                else if (employee.TypeOfApproval == (int)time.track.logic.Enums.ApprovalEmployeeType.Edite)
                {
                    // Refusing an edit deletes only the pending record; the existing employee
                    // keeps its data.
                    TimeTrackLogic.Logic.Database.DeleteEmployeeDto(idEmployee);
                }
                else if (employee.TypeOfApproval == (int)time.track.logic.Enums.ApprovalEmployeeType.Delete)
                {
                    employee.TypeOfApproval = (int)time.track.logic.Enums.ApprovalEmployeeType.Confirmed;
                    TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee.Employee);
                }
                else if (employee.TypeOfApproval == (int)time.track.logic.Enums.ApprovalEmployeeType.Under)
                {
                    // A refused Under request is confirmed and saved with the employee enabled.
                    employee.TypeOfApproval = (int)time.track.logic.Enums.ApprovalEmployeeType.Confirmed;
                    employee.Employee.Enable = true;
                    TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee.Employee);
                }
                // Reports the decision as refused (approved false, refused true).
                TimeTrackLogic.Logic.Core.CheckTrackingRequests(idEmployee, idFunction, idEmployee, false, true, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees);
                GetTable();
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error refuse", ex);
        }
    }

    /// <summary>
    /// Reloads the list from the database, picking up requests added since the page was opened.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        GetTable();
    }
    /// <summary>
    /// Turns a TypeOfApproval value into display text. Null or non-integer input gives an empty
    /// string, as does any number other than 1 to 4. For example, "3" and "4" both give the delete
    /// text.
    /// </summary>
    protected string GetApprovalTypeText(object value)
    {
        if (value == null)
            return string.Empty;

        if (!int.TryParse(value.ToString(), out int type))
            return string.Empty;
        switch (type)
        {
            case 1:
                return Resx.NewEmployee;
            case 2:
                return Resx.EditEmployee;
            case 3:
            case 4:
                return Resx.DeleteEmployee;
            default:
                return string.Empty;
        }
    }

    #endregion

    #endregion
}
