/*
 * Backs a page that lists change requests between employees. Each request carries two separate
 * decisions: the other employee's acceptance in status and a superior's approval in
 * statusSuperior. The flow matches the schedule changes page. Page_Load checks access and fills
 * the labels, restores the saved date range on a first visit, and rebinds the session-held table
 * on every request. The consult button checks the range, and GetTable queries either the current
 * employee or the employees selected in the tree. HtmlRowCreated draws two status images and two
 * button groups for each row. The six command handlers each write one of the two statuses and then
 * requery.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using static time.track.utils.Shared;

public class SchedulesChangesRequestsList : BasePageExtended
{
    /// <summary>
    /// The result lives in session state, is null until the first query and is cleared on a first
    /// visit, so postbacks and callbacks rebind the same rows. ButtonAprovar_Command also reads it
    /// to check who made a request.
    /// </summary>
    public DataTable DtSchedulesChangesRequestsList { get { return (DataTable)Session["DtSchedulesChangesRequestsList"]; } set { Session.Add("DtSchedulesChangesRequestsList", value); } }

    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonConsult;
    protected ASPxLabel ASPxLabel3;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel000;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel1;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxLabel ASPxLabelFilter;
    protected ASPxRadioButtonList ASPxRadioButtonList;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;

    ////////////////////////////////////////////////////////////////////////////
    // Page Events

    #region ------------------------------------------------------------ Events

    private void Page_Load(object sender, EventArgs e)
    {
        // Place here the init controls code.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalSchedulesChangesRequests)) return;
        // Labels are filled before the first-request check, so they are set again on every
        // postback.
        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("SchedulesChanges");

            // Clearing the session table makes a fresh visit start with an empty grid.
            DtSchedulesChangesRequestsList = null;

            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            InitData();
        }
        // Here the key field is id. The grid is rebound on every request so its template buttons
        // exist before command events are raised.
        ASPxGridView1.KeyFieldName = "id";
        ASPxGridView1.DataSource = DtSchedulesChangesRequestsList;
        ASPxGridView1.DataBind();
    }
    #endregion

    ////////////////////////////////////////////////////////////////////////////
    // Methods Section
    #region -------------------------------------------------------- Methods

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Schedules, "Consulta de trocas entre funcionários");
        SetActiveMenuItems("ParentSchedules", "SchedulesChangesRequestsList");

        ConfigureGridResources(this.ASPxGridView1);

        // Populate static labels with language values.
        PageHeaderLabel.Text = "Consulta de trocas entre funcionários";

        this.ASPxLabel3.Text = time.track.logic.Resources.Localization.Resx.Departments + ":";

        this.ASPxLabel000.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
        this.ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";

        this.ASPxButtonConsult.Text = time.track.logic.Resources.Localization.Resx.Consult;
    }

    private void GetTable()
    {
        // The range is saved back before any check, so the next visit restores it even when the
        // query stops early.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
        // The table is replaced before the checks. After the empty-selection warning it holds no
        // rows, so the lookup in ButtonAprovar_Command finds nothing in it.
        DtSchedulesChangesRequestsList = new DataTable();

        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // Restricted users query only their own quoted id. The end bound becomes 23:59:59 of
            // the chosen day, so the whole day is included. The radio list value is an integer
            // filter, and the trailing 0 is passed the same way on both paths.
            DtSchedulesChangesRequestsList = TimeTrackLogic.Logic.DbMethods.GetSchedulesChangesRequests(string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString()), ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), Convert.ToInt32(ASPxRadioButtonList.Value), 0);
        }
        else
        {
            string idEmployeeList = "";
            // If no tree node is selected, the query is skipped and a warning is shown.
            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }
            else
            {
                idEmployeeList = SelectionTree.GetSelectedIdEmployeesList();
                DtSchedulesChangesRequestsList = TimeTrackLogic.Logic.DbMethods.GetSchedulesChangesRequests(idEmployeeList, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), Convert.ToInt32(ASPxRadioButtonList.Value), 0);
            }
        }

        // An empty result still reaches the binding below, which clears the grid after the info
        // message.
        if (DtSchedulesChangesRequestsList.Rows.Count == 0)
        {
            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.DontExistDataForSelectedEmployeesAndInterval, "Info", "");
        }

        
        ASPxGridView1.DataSource = DtSchedulesChangesRequestsList;
        ASPxGridView1.KeyFieldName = "id";
        ASPxGridView1.DataBind();
    }

    private void InitData()
    {
        // Restricted users cannot pick departments, so the tree, its dropdown and its label are
        // hidden; GetTable then uses their own id.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            this.SelectionTree.TreeDeps.Enabled = false;
            this.SelectionTree.TreeDeps.Visible = false;
            this.ASPxLabel3.Visible = false;
            this.SelectionTree.DdNodes.Visible = false;
        }
    }
    #endregion

    protected void ASPxGridView1_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            // GridViewRow: DataRow, EditFormRow, etc.
            if (e.RowType != DevExpress.Web.GridViewRowType.Data)
                return;

            // Returning here avoids a null reference when the session's logic objects are gone.
            if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
                return;

            ASPxGridView gridView = sender as ASPxGridView;

            // The six images are looked up without a column, the employee buttons inside the
            // aceitar column and the superior buttons inside the aprovar column. If a control is
            // missing, the Visible assignment throws, and the catch logs it.
            Image imageNotApproved = (Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
            Image imageApproved = (Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");
            Image imagePending = (Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImagePending");

            Image imageNotApprovedSuperior = (Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApprovedSuperior");
            Image imageApprovedSuperior = (Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApprovedSuperior");
            Image imagePendingSuperior = (Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImagePendingSuperior");

            ImageButton buttonAprovar = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["aceitar"] as DevExpress.Web.GridViewDataColumn, "ButtonAprovar");
            ImageButton buttonRecusar = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["aceitar"] as DevExpress.Web.GridViewDataColumn, "ButtonRecusar");
            ImageButton ImageButtonDisapprove = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["aceitar"] as DevExpress.Web.GridViewDataColumn, "ImageButtonDisapprove");
            ImageButton ButtonAprovarSuperior = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["aprovar"] as DevExpress.Web.GridViewDataColumn, "ButtonAprovarSuperior");
            ImageButton ButtonRecusarSuperior = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["aprovar"] as DevExpress.Web.GridViewDataColumn, "ButtonRecusarSuperior");
            ImageButton ImageButtonDisapproveSuperior = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["aprovar"] as DevExpress.Web.GridViewDataColumn, "ImageButtonDisapproveSuperior");

            // All controls start hidden, then each decision picks its own image and buttons from
            // its own value. A row can therefore show the employee acceptance as approved and the
            // superior approval as pending. Values other than 0, 1 or 2 show nothing, and both
            // disapprove buttons stay hidden in every branch.
            imagePending.Visible = false;
            imageNotApproved.Visible = false;
            imageApproved.Visible = false;

            imagePendingSuperior.Visible = false;
            imageNotApprovedSuperior.Visible = false;
            imageApprovedSuperior.Visible = false;

            buttonAprovar.Visible = false;
            buttonRecusar.Visible = false;
            ImageButtonDisapprove.Visible = false;
            ButtonAprovarSuperior.Visible = false;
            ButtonRecusarSuperior.Visible = false;
            ImageButtonDisapproveSuperior.Visible = false;

            int Status = Convert.ToInt32(e.GetValue("status"));
            int StatusSuperior = Convert.ToInt32(e.GetValue("statusSuperior"));

            if (Status == 0)
            {
                imagePending.Visible = true;
                // Approve is shown only when the row's requesting employee id, compared as text,
                // differs from the current user's, so no one accepts their own request; reject is
                // shown either way.
                buttonAprovar.Visible = e.GetValue("idEmployeesRequest").ToString() != TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
                buttonRecusar.Visible = true;
            }
            else if (Status == 1)
            {
                imageApproved.Visible = true;
            }
            else if (Status == 2)
            {
                imageNotApproved.Visible = true;
            }

            if (StatusSuperior == 0)
            {
                imagePendingSuperior.Visible = true;
                // Superior approval depends on the role instead: restricted users never see
                // approve, matching the check in ButtonAprovarSuperior_Command.
                ButtonAprovarSuperior.Visible = !TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool;
                ButtonRecusarSuperior.Visible = true;
            }
            else if (StatusSuperior == 1)
            {
                imageApprovedSuperior.Visible = true;
            }
            else if (StatusSuperior == 2)
            {
                imageNotApprovedSuperior.Visible = true;
            }
        }
        catch (Exception ex)
        {
            Log.Error("error in ASPxGridView1_HtmlRowCreated:  " + ex.Message, ex);
        }
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // Equal start and end dates pass and cover one whole day.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }
        GetTable();
    }

    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        string id = e.CommandArgument.ToString();

        // The self-request rule from the row handler is checked again on the server by filtering
        // the session table on this id with the current user as requester. For example, if the
        // current user's id is 7 and this row's idEmployeesRequest is 7, Select returns one row
        // and nothing is written.
        if (DtSchedulesChangesRequestsList.Select(string.Format("id = '{0}' AND idEmployeesRequest = '{1}'", id, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees)).Length > 0) return;

        // Writes employee status 1, then requeries with the page's current dates and selection so
        // the row redraws as approved.
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChangesRequestStatus(id, 1);

        GetTable();

    }

    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        string id = e.CommandArgument.ToString();

        // Employee status 2 is drawn as not approved; there is no requester or role check here.
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChangesRequestStatus(id, 2);

        GetTable();
    }

    protected void ImageButtonDisapprove_Command(object sender, CommandEventArgs e)
    {
        string id = e.CommandArgument.ToString();

        // Status 0 returns the employee decision to pending, where the approve and reject buttons
        // are drawn again.
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChangesRequestStatus(id, 0);

        GetTable();
    }

    protected void ImageButtonDisapproveSuperior_Command(object sender, CommandEventArgs e)
    {
        string id = e.CommandArgument.ToString();

        // This sets the superior decision, not the employee one, back to 0 (pending).
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChangesRequestStatusSuperior(id, 0);

        GetTable();
    }

    protected void ButtonRecusarSuperior_Command(object sender, CommandEventArgs e)
    {
        string id = e.CommandArgument.ToString();

        // Superior status 2 is drawn with the not-approved superior image; there is no role check
        // here.
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChangesRequestStatusSuperior(id, 2);

        GetTable();
    }

    protected void ButtonAprovarSuperior_Command(object sender, CommandEventArgs e)
    {
        string id = e.CommandArgument.ToString();

        // This server-side check matches the hidden superior approve button, so restricted users
        // cannot approve.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) return;

        // Superior status 1 is shown with the approved superior image after the requery.
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChangesRequestStatusSuperior(id, 1);

        GetTable();
    }
}
