/*
 * Lists pending changes to employees' personal data in a grid and lets an administrator approve or
 * refuse each one. The list is read from the database only on the first request, stored in session
 * state, and merged with display data from the employee list. Every postback or callback rebinds
 * the grid from that session copy. Approving marks the change approved and saves it. Refusing
 * deletes the change and writes its old value back onto the matching employee, and both actions
 * then reload the list.
 */
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Web;
using DevExpress.Web.Data;
using time.track.logic.Resources.Localization;
using log4net;
using static time.track.utils.Shared;

public class ApproveEmployeesDataChanged : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;

    /// <summary>
    /// Grid rows are kept in session under one key so they survive postbacks. The getter returns
    /// null until GetTable has run in this session.
    /// </summary>
    public List<ApproveEmployeesDataChangedViewModel> ApproveEmployeesDataChangedList
    {
        get
        {
            return (List<ApproveEmployeesDataChangedViewModel>)Session["ApproveEmployeesDataChangedList"];
        }
        set
        {
            Session.Add("ApproveEmployeesDataChangedList", value);
        }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        // When the access check fails, nothing else on the page is set up: no resources, no data
        // and no binding.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalApprovePersonalInfoAdministrator))
        {
            return;
        }
        loadLanguageResources();
        // Only the first plain request queries the database and records a page-view audit.
        // Postbacks and callbacks rebind the session copy so the grid keeps its rows without
        // another query.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ApproveEmployeeChanges");
            GetTable();
        }
        else
        {
            BindGridView();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.ApproveEmployeeChanges);
        SetActiveMenuItems("ParentEmployees", "ApproveEmployeeChanges");
        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = Resx.ApproveEmployeeChanges;
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = ApproveEmployeesDataChangedList;
        ASPxGridView1.DataBind();
    }

    public void GetTable()
    {
        // The view models are stored in session before the merge runs, so whatever the merge
        // changes on those rows is what the grid and the command handlers later see.
        ApproveEmployeesDataChangedList = ViewModelFactory.CreateMany(TimeTrackLogic.Logic.Database.GetEmployeeDataChangedListDto(false, false, ""));
        EmployeeInfoMerger.MergeEmployeeDisplayInfo<ApproveEmployeesDataChangedViewModel>(ApproveEmployeesDataChangedList, TimeTrackLogic.Logic.EmployeeDetails.EmployeeList);
        BindGridView();
    }

    protected void ButtonAprovar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        try
        {
            // A CommandArgument that is not a Guid throws here, and so does a null session list in
            // FirstOrDefault. Both are only logged by the catch below, leaving the data unchanged.
            Guid id = Guid.Parse(e.CommandArgument.ToString());
            var aux = ApproveEmployeesDataChangedList.FirstOrDefault(x => x.IdEmployeesDataChanged == id);
            // An id missing from the session list is ignored, and the grid is not reloaded.
            if (aux != null)
            {
                aux.EmployeeDataChanged.Approved = true;
                TimeTrackLogic.Logic.Database.UpdateEmployeeDataChangedDto(aux.EmployeeDataChanged);
                // The changed employee's id is passed twice and the logged-in user's employee id
                // last. The refuse handler passes the same arguments with the two flags swapped.
                TimeTrackLogic.Logic.Core.CheckTrackingRequests(aux.IdEmployee, "editEmployee", aux.IdEmployee, true, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees);
                // Reloading from the database after saving keeps the session list in step with the
                // stored changes.
                GetTable();
            }
        }
        catch (Exception ex)
        {
            Log.Error("Error aprove", ex);
        }
    }

    protected void ButtonRecusar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        try
        {
            Guid id = Guid.Parse(e.CommandArgument.ToString());
            var aux = ApproveEmployeesDataChangedList.FirstOrDefault(x => x.IdEmployeesDataChanged == id);
            if (aux != null)
            {
                TimeTrackLogic.Logic.Database.DeleteEmployeeDataChangedDto(aux.IdEmployeesDataChanged);

                // The employee comes from the cached auxiliary table, not a fresh read. If none
                // matches, the change is still deleted and only the list is reloaded.
                var employee = TimeTrackLogic.Logic.AuxiliarTables.Employees.FirstOrDefault(x => x.IdEmployees == aux.IdEmployee);
                if (employee != null)
                {
                    string name = aux.EmployeeDataChanged.Name;
                    // A refused "numberOfChilds" change restores the property named
                    // "vigilantNumber", not one named after the change.
                    if (name == "numberOfChilds") name = "vigilantNumber";
                    // The property is found by name ignoring case, so change names like
                    // "dateBirth" must match an employee property apart from casing; the value
                    // from before the change is written back as the employee's value.
                    SharedUtils.SetPropertyValueIgnoreCase(employee, name, aux.EmployeeDataChanged.OldValue);
                    TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(employee.IdEmployees, "editEmployee", employee.IdEmployees, false, true, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees);
                    // Runs only after the employee was saved, so the refreshed employee and
                    // department data includes the restored value.
                    RefreshEmployeesDepartmentsData(true, false);
                }
                // Runs whenever the change was found, even when no matching employee existed.
                GetTable();
            }
        }
        catch (Exception ex)
        {
            Log.Error("Error refuse", ex);
        }
    }

    /// <summary>
    /// Discards the session copy and rereads the pending changes from the database.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        GetTable();
    }

    /// <summary>
    /// Maps a change's field name to its localized label for display. Matching is case-sensitive,
    /// and null or unknown names give an empty string. The two emergency contacts share labels with
    /// a suffix added, so "emergencyPhone2" yields the contact-number label followed by " 2".
    /// </summary>
    protected string GetNameTypeText(object value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        switch (value.ToString())
        {
            case "dateBirth":
                return Resx.Birthdate;
            case "gender":
                return Resx.Gender;
            case "maritalStatus":
                return Resx.MaritalStatus;
            case "identityTicket":
                return Resx.IdentityTicket;
            case "identityTicketDate":
                return Resx.DateOfIssue;
            case "identityTicketCity":
                return Resx.LocalEmission;
            case "fiscalNumber":
                return Resx.FiscalNumber;
            case "socialSecurity":
                return Resx.SocialSecurity;
            case "passportNumber":
                return Resx.Passport;
            case "dependenceNumber":
                return Resx.DependenceNumber;
            case "numberOfChilds":
                return Resx.NumberOfChildren;
            case "nationality":
                return Resx.Nationality;
            case "idAcademicDegree":
                return Resx.LiteraryAbilities;
            case "nib":
                return Resx.NIB;
            case "address":
                return Resx.Address;
            case "postalCode":
                return Resx.PostalCode;
            case "city":
                return Resx.City;
            case "personalHousePhone":
                return Resx.PersonalPhone;
            case "personalMobilePhone":
                return Resx.PersonalMobilePhone;
            case "personalEmail":
                return Resx.PersonalEmail;
            case "emergencyName1":
                return Resx.EmergencyContactName + " 1";
            case "emergencyPhone1":
                return Resx.EmergencyContactNumber + " 1";
            case "emergencyName2":
                return Resx.EmergencyContactName + " 2";
            case "emergencyPhone2":
                return Resx.EmergencyContactNumber + " 2";
            default:
                return string.Empty;
        }
    }
}
