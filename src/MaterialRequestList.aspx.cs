/*
 * Lists material requests for a date range and a set of employees, and lets the user approve or
 * reject each request or set it back to pending. Page_Load checks access and localizes the
 * controls. On the first request it copies the saved filter dates into the editors. On every later
 * request it rebinds the grid from the list held in session state. The Consult button runs
 * GetTable, which validates the filters, queries the database, stores the result in session and
 * binds it. The row buttons change a request's status, save it, and then run GetTable again.
 */
using System;
using DevExpress.Web;
using System.Collections.Generic;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils.ViewModels;
using System.Linq;
using DevExpress.Data;
using static time.track.utils.Shared;

public partial class MaterialRequestList : BasePageExtended
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxImage PageHeaderImage;
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonNew;
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel3;
    protected global::SelectionTree SelectionTree;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel000;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelFilter;
    protected global::DevExpress.Web.ASPxRadioButtonList ASPxRadioButtonList;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::DevExpress.Web.GridViewCommandColumnCustomButton editButton;
    protected global::GenericExport btnExport;

    /// <summary>
    /// The list is kept in session state so that postbacks and callbacks can rebind the grid
    /// without querying again. It is null until GetTable has run once, so a bind before then gives
    /// the grid a null source.
    /// </summary>
    public List<MaterialRequestViewModel> MaterialRequestViewModel
    {
        get { return (List<MaterialRequestViewModel>)Session["MaterialRequestViewModel"]; }
        set { Session.Add("MaterialRequestViewModel", value); }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        // When the access check fails, the method returns before any localization or binding is
        // done.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalMaterialRequisition)) return;

        loadLanguageResources();

        // Only the first plain GET initializes the filters. The grid keeps no rows between
        // requests, so every postback or callback binds it again from the session list.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("MaterialRequest");
            InitData();
        }
        else
        {
            BindGridView();
        }
    }

    private void loadLanguageResources()
    {
        // The URL ends with its query key so that client script can append a request id to it.
        ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "MaterialRequestDetails.aspx?idMaterialRequest=";

        UpdateBreadcrumbText(Resx.Employees, Resx.MaterialRequest);
        SetActiveMenuItems("ParentEmployees", "MaterialRequest");

        ConfigureGridResources(
            ASPxGridView1,
            Oids.idFunctionstimetrackPortalMaterialRequisitionUpdate,
            null,
            null,
            Oids.idFunctionstimetrackPortalMaterialRequisitionApprove
        );

        PageHeaderLabel.Text = Resx.MaterialRequest;
        ASPxLabel3.Text = Resx.Departments + ":";
        ASPxLabel000.Text = Resx.StartDate + ":";
        ASPxLabel1.Text = Resx.EndDate + ":";
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxButtonNew.Text = Resx.New;
        ASPxLabelFilter.Text = Resx.Filter;

        // This code expects at least four items in the markup, in this order. The selected item's
        // Value is passed to the query as the status filter.
        ASPxRadioButtonList.Items[0].Text = Resx.All;
        ASPxRadioButtonList.Items[1].Text = Resx.Pending;
        ASPxRadioButtonList.Items[2].Text = Resx.Approved;
        ASPxRadioButtonList.Items[3].Text = Resx.Rejected;
    }

    private void BindGridView()
    {
        // If no combo column with this field name exists, the options source is skipped and the
        // grid is still bound.
        var columnIdMaterialRequestOptions = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
                                                                  .FirstOrDefault(c => c.FieldName == "IdMaterialRequestOptions");

        if (columnIdMaterialRequestOptions != null)
        {
            columnIdMaterialRequestOptions.PropertiesComboBox.DataSource = AuxiliarTables.MaterialRequestOptions;
        }

        ASPxGridView1.DataSource = MaterialRequestViewModel;
        ASPxGridView1.DataBind();
    }

    private void GetTable()
    {
        // The full DateTime values are compared here, so the time parts also count.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        // Users limited to their own data skip the tree check, because their employees come from
        // IdEmployeeList rather than from the tree.
        if (!Logic.EmployeeDetails.Role.OnlyIsDataBool && SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
        {
            ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
            return;
        }

        // The filter dates are saved back so that InitData can restore them on the next first
        // load.
        Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        // The start date is cut to midnight. The end date is moved to 23:59:59 of its own day, so
        // a range ending on a given day includes that whole day.
        MaterialRequestViewModel = ViewModelFactory.CreateMany(Logic.Database.GetMaterialRequestListDtoByEmployees((Logic.EmployeeDetails.Role.OnlyIsDataBool) ? Logic.EmployeeDetails.IdEmployeeList : SelectionTree.GetSelectedNodes(), ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), Convert.ToInt32(ASPxRadioButtonList.Value)));
        EmployeeInfoMerger.MergeEmployeeDisplayInfo<MaterialRequestViewModel>(MaterialRequestViewModel, Logic.EmployeeDetails.EmployeeList);
        // An empty result is still bound below, so the grid is cleared as well as the alert being
        // shown.
        if (MaterialRequestViewModel.Count == 0)
        {
            ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
        }

        BindGridView();
    }

    private void InitData()
    {
        ASPxDateEdit1.Date = Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEdit2.Date = Logic.EmployeeDetails.EndDateFilters;

        if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // Own-data users never see the tree, which matches GetTable ignoring the tree for
            // them.
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            ASPxLabel3.Visible = false;
            SelectionTree.DdNodes.Visible = false;
        }

        // Without the create permission, the New button is hidden.
        if (!Logic.FunctionExists(Oids.idFunctionstimetrackPortalMaterialRequisitionCreate))
        {
            ASPxButtonNew.Visible = false;
        }
    }

    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            // Only data rows contain these template controls.
            if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || Logic == null || Logic.EmployeeDetails == null) return;

            ASPxGridView gridView = sender as ASPxGridView;
            System.Web.UI.WebControls.Image ImageNotApproved = (System.Web.UI.WebControls.Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
            System.Web.UI.WebControls.Image ImageApproved = (System.Web.UI.WebControls.Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");
            System.Web.UI.WebControls.Image ImagePending = (System.Web.UI.WebControls.Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImagePending");
            System.Web.UI.WebControls.ImageButton ButtonAprovar = (System.Web.UI.WebControls.ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonAprovar");
            System.Web.UI.WebControls.ImageButton ButtonRecusar = (System.Web.UI.WebControls.ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonRecusar");
            System.Web.UI.WebControls.ImageButton ImageButtonDisapprove = (System.Web.UI.WebControls.ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ImageButtonDisapprove");
            // Every icon and button is hidden first and then shown again by status. A Status other
            // than 0, 1 or 2 leaves the row with no icon and no action.
            ImagePending.Visible = false;
            ImageNotApproved.Visible = false;
            ImageApproved.Visible = false;
            ButtonAprovar.Visible = false;
            ButtonRecusar.Visible = false;
            ImageButtonDisapprove.Visible = false;

            if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || Logic == null || Logic.EmployeeDetails == null) return;

            // Going by the comments below, 0 is pending and gets approve and reject buttons. 1 is
            // approved and 2 is not approved, and both get the button that sets a request back to
            // pending.
            var enumStatus = Convert.ToInt32(e.GetValue("Status"));

            //Pendente
            if (Convert.ToInt32(enumStatus) == 0)
            {
                ImagePending.Visible = true;
                ButtonAprovar.Visible = true;
                ButtonRecusar.Visible = true;
            }

            //Aprovado
            if (Convert.ToInt32(enumStatus) == 1)
            {
                ImageApproved.Visible = true;
                ImageButtonDisapprove.Visible = true;
            }

            //Não Aprovado
            if (Convert.ToInt32(enumStatus) == 2)
            {
                ImageNotApproved.Visible = true;
                ImageButtonDisapprove.Visible = true;
            }
        }
        catch (Exception ex)
        {
            // The exception is logged and not rethrown, so one failing row does not stop the grid
            // from rendering.
            Log.Error("error in ASPxGridView1_HtmlRowCreated:  " + ex.Message, ex);
        }
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        GetTable();
    }

    protected void ASPxButtonNew_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("MaterialRequestDetails.aspx");
    }

    /// <summary>
    /// The item found in the session list is changed and saved, and then GetTable queries again
    /// with the current filter controls. If no item has this id, nothing is saved. If the filters
    /// fail validation in GetTable, the change is still saved but the list is not refreshed.
    /// </summary>
    private void UpdateMaterialRequest(Guid id, int status)
    {
        var selectedItem = MaterialRequestViewModel.FirstOrDefault(x => x.IdMaterialRequest == id);

        if (selectedItem != null)
        {
            selectedItem.Status = status;
            Logic.Database.UpdateMaterialRequestDto(selectedItem.MaterialRequest);

            GetTable();
        }
    }
    protected void ButtonAprovar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        // CommandArgument must be the request's Guid text, because Guid.Parse throws on anything
        // else.
        UpdateMaterialRequest(Guid.Parse(e.CommandArgument.ToString()), 1); //enumStatus.Approved
    }

    protected void ButtonRecusar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        UpdateMaterialRequest(Guid.Parse(e.CommandArgument.ToString()), 2); //enumStatus.NotApproved
    }
    protected void ImageButtonDisapprove_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        // Setting status 0 makes the row show the approve and reject buttons again.
        UpdateMaterialRequest(Guid.Parse(e.CommandArgument.ToString()), 0); //enumStatus.Pending
    }
}
