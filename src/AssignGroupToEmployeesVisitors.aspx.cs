/*
 * Assigns a chosen group to selected employees or to visitors, which are labelled clients under
 * the sport option. The option query value decides the access function, licence check, breadcrumb
 * and menu. On first load, the group combo is filled, visitors are cached in Session and the grid
 * is built. The radio value then decides whether rows come from enabled employees, optionally
 * filtered by department, or from the cached visitors. Grid rows stay in Session so postbacks
 * rebind without reloading, and Save creates or moves one group link for each selected row id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class AssignGroupToEmployeesVisitors : BasePageExtended
{
    #region Variables
    private string option;
    #endregion

    #region Properties
    /// <summary>
    /// Employees and visitors are both mapped to GridRowDto so one grid can show either, and its
    /// "Id" field is what Save reads.
    /// </summary>
    public List<GridRowDto> AssignGroupToEmployeesVisitorsList
    {
        get { return (List<GridRowDto>)Session["AssignGroupToEmployeesVisitorsList"]; }
        set { Session.Add("AssignGroupToEmployeesVisitorsList", value); }
    }

    /// <summary>
    /// This is set only in LoadInitialData, so visitors added later appear only when the page is
    /// opened anew.
    /// </summary>
    public List<VisitorDto> VisitorList
    {
        get { return (List<VisitorDto>)Session["VisitorList"]; }
        set { Session.Add("VisitorList", value); }
    }
    #endregion

    #region Events
    private void Page_Load(object sender, EventArgs e)
    {
        option = Request.QueryString["option"] != null ? Request.QueryString["option"] : "0";
        Guid idFunctionPortal = option == "1" ? Oids.idFunctionsPortalAccessVisitorsAssignGroups : option == "2" ? Oids.idFunctionsPortalAccessSportAssignGroups : Oids.idFunctionsPortalAccessAccessControlAssignGroups;
        // A null licence counts as unlicensed for options "1" and "2".
        if (!ValidateUserAccess(idFunctionPortal, option == "1" ? TimeTrackLogic?.fLicence?.ModuleVisitors ?? false : option == "2" ? TimeTrackLogic?.fLicence?.ModuleSport ?? false : true)) return;
        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("AssignGroups");
            LoadInitialData();
            RefreshGridView();
        }
        else
        {
            // Postbacks bind the Session rows, and Consult, Save or a radio change handled
            // afterwards works from the current grid.
            BindGridView();
        }
    }
    private void BindGridView()
    {
        ASPxGridView1.DataSource = AssignGroupToEmployeesVisitorsList;
        ASPxGridView1.DataBind();
    }
    /// <summary>
    /// Carrega os recursos de idioma para a página.
    /// </summary>
    private void loadLanguageResources()
    {
        PageHeaderLabel.Text = Resx.AssignGroups;

        if (option == "1")
        {
            UpdateBreadcrumbText(Resx.Visitors, PageHeaderLabel.Text);
            SetActiveMenuItems(parentMenu: "ParentVisitors", childMenu: "VisitorsAssignGroup");

        }
        else if (option == "2")
        {
            UpdateBreadcrumbText(Resx.Sport, PageHeaderLabel.Text);
            SetActiveMenuItems(parentMenu: "ParentSport", childMenu: "SportAssignGroup");
        }
        else
        {
            UpdateBreadcrumbText(Resx.AccessManagement, PageHeaderLabel.Text);
            SetActiveMenuItems(parentMenu: "ParentAccessControl", childMenu: "AssignGroup");
        }

        ConfigureGridResources(ASPxGridView1);

        ASPxLabelDepartments.Text = Resx.Department + ":";
        ButtonSave.Text = Resx.Save;
        ASPxLabelGroup.Text = Resx.Group + ":";
        ASPxButtonConsult.Text = Resx.Consult;
    }
    /// <summary>
    /// Loads the initial data for the page.
    /// </summary>
    private void LoadInitialData()
    {
        ASPxComboBoxGroup.DataSource = TimeTrackLogic.Logic.Database.GetAllGroupDto(true);
        ASPxComboBoxGroup.DataBind();

        // The single visitor or client item gets value 2, which is the value ButtonSave_Click
        // treats as visitors.
        if (option == "1" || option == "2")
        {
            ASPxRadioButtonList.Items.Clear();
            ASPxRadioButtonList.Items.Add(option == "1" ? Resx.Visitors : Resx.Clients, 2);
            ASPxRadioButtonList.SelectedIndex = 0;
        }

        // Carrega dados necessários 
        VisitorList = TimeTrackLogic.Logic.Database.GetAllVisitorDto(true);
    }
    /// <summary>
    /// Updates the grid view with the filtered employee details.
    /// </summary>
    private void RefreshGridView()
    {
        // Update grid
        if (Convert.ToInt32(ASPxRadioButtonList.Value) == 0)
        {
            // A radio value of 0 means employees, and any other value shows the cached visitor
            // list.
            List<EmployeeAggregateDto> filteredEmployees = TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList;
            List<TreeDto> selectedDepartments_ = GetSelectedItems(SelectionTree.TreeDeps, time.track.utils.Enums.TreeChildType.Department);
            // With no department selected, every enabled employee is shown. Example: with
            // departments A and B ticked, an employee in C, or one with no department, is dropped.
            if (selectedDepartments_.Count > 0)
            {
                var selectedDepartmentIds = selectedDepartments_
                            .Select(d => d.Id)
                            .ToHashSet();
                filteredEmployees = filteredEmployees
                    .Where(x => x.Department != null && selectedDepartmentIds.Contains(x.Department.IdDepartment))
                    .ToList();

            }
            AssignGroupToEmployeesVisitorsList = GridRowDto.MapEmployeesAggregate(filteredEmployees);
        }
        else
        {
            AssignGroupToEmployeesVisitorsList = GridRowDto.MapVisitors(VisitorList);
        }

        BindGridView();
    }

    #endregion

    #region Events

    /// <summary>
    /// This reapplies the current department selection to the grid.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        RefreshGridView();
    }

    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        // Obtém os ids dos registos selecionados 
        List<Guid> selectedRows = ASPxGridView1.GetSelectedFieldValues("Id").OfType<Guid>().ToList();
        // OfType<Guid> above drops any key value that is not a Guid, so such values never reach
        // the database calls.
        if (selectedRows.Count == 0)
        {
            ShowAlertBox(Resx.PleaseSelectAtLeastOneUser, "Warning");
            return;
        }

        if (ASPxComboBoxGroup.Value == null)
        {
            ShowAlertBox(Resx.YouMustSelectTheGroup, "Warning");
            return;
        }

        try
        {
            // Converte o id do grupo selecionado 
            Guid idGroup = Guid.Parse(ASPxComboBoxGroup.Value.ToString());
            // Radio value 0 writes employee-group links and value 2 writes visitor-group links.
            if (Convert.ToInt32(ASPxRadioButtonList.Value) == 0)
            {
                // Obtém os registos existentes recebendo a lista de ids 
                List<GroupEmployeeDto> existingLabors = TimeTrackLogic.Logic.Database.GetGroupEmployeeListDto(selectedRows);
                // Existing links for all selected ids come from one query. Each id then gets a new
                // link, has its link moved to the chosen group, or is skipped when already in it.
                // Example: with three employees selected and one already in the group, two are
                // added or updated and one is left untouched.
                foreach (Guid value in selectedRows)
                {
                    Guid idEmployees = Guid.Parse(value.ToString());
                    // Procura pelo registo na lista recebida 
                    var existingLabor = existingLabors.FirstOrDefault(x => x.IdEmployees == idEmployees);
                    if (existingLabor == null || existingLabor.IdGroups != idGroup)
                    {
                        if (existingLabor == null)
                        {
                            TimeTrackLogic.Logic.Database.AddGroupEmployeeDto(new GroupEmployeeDto
                            {
                                IdEmployees = idEmployees,
                                IdGroups = idGroup,
                            });
                        }
                        else
                        {
                            // The fetched record itself is changed and saved, so only its group
                            // changes.
                            existingLabor.IdGroups = idGroup;
                            TimeTrackLogic.Logic.Database.UpdateGroupEmployeeDto(existingLabor);
                        }
                    }
                }
            }

            // Values other than 0 and 2 match neither branch and write nothing.
            if (Convert.ToInt32(ASPxRadioButtonList.Value) == 2)
            {
                // Obtém os registos existentes recebendo a lista de ids 
                List<GroupVisitorDto> existingLabors = TimeTrackLogic.Logic.Database.GetGroupVisitorListDto(selectedRows);
                foreach (Guid value in selectedRows)
                {
                    Guid idVisitors = Guid.Parse(value.ToString());
                    // Procura pelo registo na lista recebida 
                    var existingLabor = existingLabors.FirstOrDefault(x => x.IdVisitors == idVisitors);
                    if (existingLabor == null || existingLabor.IdGroups != idGroup)
                    {
                        if (existingLabor == null)
                        {
                            TimeTrackLogic.Logic.Database.AddGroupVisitorDto(new GroupVisitorDto
                            {
                                IdVisitors = idVisitors,
                                IdGroups = idGroup,
                            });
                        }
                        else
                        {
                            existingLabor.IdGroups = idGroup;
                            TimeTrackLogic.Logic.Database.UpdateGroupVisitorDto(existingLabor);
                        }
                    }
                }
            }

            ShowAlertBox(Resx.GroupSuccessfullyAdded, "Success");
        }
        catch (Exception ex)
        {
            // Links written before the failure stay in the database, and the user sees the error
            // alert.
            Log.Error("", ex);
            ShowAlertBox(Resx.ErrorToChangeTheGroup, "Error");
        }
    }

    /// <summary>
    /// Page_Load has already bound the previous rows, so the grid is rebuilt here for the new radio
    /// value.
    /// </summary>
    protected void ASPxRadioButtonList_SelectedIndexChanged(object sender, EventArgs e)
    {
        RefreshGridView();
    }
    #endregion
}
