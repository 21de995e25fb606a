/*
 * Lists employees' access movements between two dates in a DevExpress grid. The first request
 * checks access, records a page-view audit and fills the date pickers from the filter dates kept
 * in EmployeeDetails. When Role.OnlyIsDataBool is set, the employee tree is hidden and queries use
 * EmployeeDetails.IdEmployeeList instead of the tree selection. The Consult button validates the
 * input, loads movement DTOs, turns them into view models, merges employee display data and stores
 * the list in session, from which every later postback or callback rebinds the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DevExpress.Web.Data;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static time.track.utils.Shared;
using time.track.utils.ViewModels;

public class AccessMovements : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonConsult;
    protected ASPxLabel ASPxLabelEmployees;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabelStartDate;

    protected ASPxDateEdit ASPxDateEditStartDate;
    protected ASPxLabel ASPxLabelEndDate;

    protected ASPxDateEdit ASPxDateEditEndDate;

    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;

    /// <summary>
    /// Kept in session under a fixed key, so it survives between requests of the same session and
    /// is read by every page instance in it; it holds null until GetTable first assigns it.
    /// </summary>
    public List<MovementsViewModel> AccessMovementsList
    {
        get
        {
            return (List<MovementsViewModel>)Session["AccessMovementsList"];
        }
        set
        {
            Session.Add("AccessMovementsList", value);
        }
    }
    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess()) return;

        loadLanguageResources();

        // Filters are set only on the first request so the user's own date choices are not reset
        // on postback.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("AccessMovements");
            InitData();
        }
        else
        {
            BindGridView();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.Movements);
        SetActiveMenuItems("ParentEmployees", "AccessMovements");

        ConfigureGridResources(ASPxGridView1, null, Oids.idFunctionstimetrackPortalMovimentsDelete);

        PageHeaderLabel.Text = Resx.Movements;

        ASPxLabelEmployees.Text = Resx.Employees + ":";
        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";

        ASPxButtonConsult.Text = Resx.Consult;
    }

    private void BindGridView()
    {
        // Each lookup column is found by its FieldName and gets its list from AuxiliarTables; a
        // column absent from the grid is skipped. The sources are set again on every bind because
        // a control's DataSource is not kept between requests.
        var editHourCol = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
            .FirstOrDefault(c => c.FieldName == "Device");
        if (editHourCol != null)
        {
            editHourCol.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Devices;
        }

        var employeeCol = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
            .FirstOrDefault(c => c.FieldName == "IdUser");
        if (employeeCol != null)
        {
            employeeCol.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Users;
        }

        var movTypeCol = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
            .FirstOrDefault(c => c.FieldName == "MovimentType");
        if (movTypeCol != null)
        {
            movTypeCol.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.AuxiliarTables.MovimentTypes;
        }

        var Direction = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
           .FirstOrDefault(c => c.FieldName == "IdMovimentsDirection");
        if (Direction != null)
        {
            Direction.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.AuxiliarTables.MovimentDirections;
        }

        ASPxGridView1.DataSource = AccessMovementsList;
        ASPxGridView1.DataBind();
    }

    private void GetTable()
    {
        // Start is cut to midnight by .Date while the end goes through GetEndDay; restricted users
        // (OnlyIsDataBool) query their fixed IdEmployeeList, others the tree's selected nodes.
        AccessMovementsList = ViewModelFactory.CreateMany(
            TimeTrackLogic.Logic.Database.GetMovementListDto(
           TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool ? TimeTrackLogic.Logic.EmployeeDetails.IdEmployeeList : SelectionTree.GetSelectedNodes(),
           ASPxDateEditStartDate.Date.Date,
           ASPxDateEditEndDate.Date.GetEndDay(),
           true,
           true
       ));
        // Merging runs before BindGridView so the grid shows the employee fields taken from
        // EmployeeList.
        EmployeeInfoMerger.MergeEmployeeDisplayInfo(AccessMovementsList, TimeTrackLogic.Logic.EmployeeDetails.EmployeeList);

        BindGridView();
    }

    private void InitData()
    {
        // Restricted users cannot choose employees, so the tree, its dropdown and the Employees
        // label are hidden.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;

            ASPxLabelEmployees.Visible = false;
            SelectionTree.DdNodes.Visible = false;
        }

        ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // Equal dates pass; only a start later than the end is rejected, and nothing is queried.
        if (ASPxDateEditStartDate.Date > ASPxDateEditEndDate.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        // The selection check is skipped for restricted users because GetTable ignores the tree
        // for them.
        if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && SelectionTree.GetSelectedNodes().Count == 0)
        {
            ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Error");
            return;
        }

        GetTable();
    }
}
