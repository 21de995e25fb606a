/*
 * Shows enabled employees as contacts in a grid, optionally narrowed to the departments picked in
 * a selection tree. Each request first checks access to the contact-list function and sets the
 * localized texts. The first load records a page-view audit and builds the list. Postbacks and
 * callbacks only rebind the grid from the list kept in session. The consult button writes a
 * four-language audit entry and then rebuilds the filtered list.
 */
using System;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using System.Collections.Generic;
using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class ContactsList : BasePageExtended
{
    /// <summary>
    /// Contacts list
    /// </summary>
    public List<EmployeeAggregateDto> ContactsListEmployees
    {
        // Returns null until ShowContacts has stored a list for this session.
        get { return (List<EmployeeAggregateDto>)Session["ContactsListEmployees"]; }
        // Session.Add overwrites any list already stored under this key, so each consult replaces
        // the previous result.
        set { Session.Add("ContactsListEmployees", value); }
    }

    #region Page Events

    /// <summary>
    /// Page Load method
    /// </summary>
    /// <param name="sender">Object for LoadCompleted</param>
    /// <param name="e">Event arguments on page load</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without access nothing below runs, so the grid is never bound.
        if (ValidateUserAccess(Oids.idFunctionstimetrackPortalContactList))
        {
            loadLanguageResources();

            // Rebinding on postbacks and callbacks reuses the session list instead of rebuilding
            // it, so the grid keeps its data source on every request.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ContactList");
                ShowContacts();
            }
            else { BindGridView(); }
        }
    }

    #endregion Page Events

    #region Procedures

    /// <summary>
    /// Method to load all the language code for the page
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Employees, "");
        SetActiveMenuItems("ParentEmployees", "Contacts");

        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.Contacts;
        ASPxLabel3.Text = time.track.logic.Resources.Localization.Resx.Departments + ":";
        ASPxButtonConsult.Text = time.track.logic.Resources.Localization.Resx.Consult;
    }
    
    private void BindGridView()
    {
        ASPxGridView1.DataSource = ContactsListEmployees;
        ASPxGridView1.DataBind();
    }

    private void ShowContacts()
    {
        ContactsListEmployees = EmployeeDetails.EmployeeEnabledList;

        List<TreeDto> selectedDepartments = GetSelectedItems(SelectionTree.TreeDeps, time.track.utils.Enums.TreeChildType.Department);
        // With no department selected, every enabled employee is shown.
        if (selectedDepartments.Count > 0)
        {
            var selectedDepartmentIds = selectedDepartments.Select(d => d.Id).ToHashSet();

            // Employees with no department are dropped while a filter is active. With departments
            // {3, 5} selected, an employee in department 7 is dropped.
            ContactsListEmployees = ContactsListEmployees
                .Where(x => x.Department != null && selectedDepartmentIds.Contains(x.Department.IdDepartment))
                .ToList();
        }

        BindGridView();
    }
    #endregion Procedures

    #region Events

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // Generate localized messages for audit log
        var auditPortuguese = string.Format(
            Shared.Rm_GetString("ConsultContacts", "PT"),
            Shared.Rm_GetString("ContactList", "PT"),
            SelectionTree.DdNodes.Text);
        var auditEnglish = string.Format(
            Shared.Rm_GetString("ConsultContacts", "EN"),
            Shared.Rm_GetString("ContactList", "EN"),
            SelectionTree.DdNodes.Text);
        var auditFrench = string.Format(
            Shared.Rm_GetString("ConsultContacts", "FR"),
            Shared.Rm_GetString("ContactList", "FR"),
            SelectionTree.DdNodes.Text);
        var auditSpanish = string.Format(
            Shared.Rm_GetString("ConsultContacts", "ES"),
            Shared.Rm_GetString("ContactList", "ES"),
            SelectionTree.DdNodes.Text);
        
        Core.addSystemAudit(
            "4a6e396f-1d89-4f5d-b315-097aa408b859", 
            auditPortuguese, auditEnglish, auditFrench, auditSpanish, 
            EmployeeDetails.User.IdUsers.ToString(), 
            "Portal");
        
        // The list is rebuilt after the audit, so the grid reflects the departments currently
        // selected.
        ShowContacts();
    }
    #endregion Events
}
