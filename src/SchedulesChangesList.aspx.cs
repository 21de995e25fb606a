/*
 * Backs a page that lists schedule change records for a date range and lets the user approve or
 * reject each one. Page_Load checks access and fills the labels. On a first visit it also resets
 * the session table and restores the saved date range. On every request, postbacks included, it
 * rebinds the grid from the session-held table, so the row templates exist when command events
 * fire. The consult button checks the range and calls GetTable, which queries either the current
 * employee alone or the employees picked in the selection tree, stores the result in session and
 * rebinds. HtmlRowCreated picks one status image and the allowed buttons for each row, and each
 * command handler writes a new status and then calls GetTable to refresh.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using static time.track.utils.Shared;

public class SchedulesChangesList : BasePageExtended
{
    /// <summary>
    /// The result table lives in session state so it survives postbacks and callbacks; it is null
    /// until the first query, and Page_Load clears it on a first visit.
    /// </summary>
    public DataTable DtSchedulesChangesList { get { return (DataTable)Session["DtSchedulesChangesList"]; } set { Session.Add("DtSchedulesChangesList", value); } }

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
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalSchedulesChangesList)) return;
        // Labels are filled before the first-request check, so they are set again on every
        // postback.
        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("SchedulesChanges");

            // Clearing the session table makes a fresh visit show an empty grid, not the result of
            // an earlier visit in the same session.
            DtSchedulesChangesList = null;

            // The range is restored from the values GetTable saved on the employee details object,
            // so the last range used carries over between visits.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            InitData();
        }
        // Binding runs on every request, not only the first, so the grid and its template buttons
        // are rebuilt before postback command events are raised.
        ASPxGridView1.KeyFieldName = "idSchedulesChange";
        ASPxGridView1.DataSource = DtSchedulesChangesList;
        ASPxGridView1.DataBind();
    }
    #endregion

    ////////////////////////////////////////////////////////////////////////////
    // Methods Section
    #region -------------------------------------------------------- Methods

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Schedules, "Consulta de trocas");
        SetActiveMenuItems("ParentSchedules", "SchedulesChanges");

        ConfigureGridResources(this.ASPxGridView1);

        // Populate static labels with language values.
        PageHeaderLabel.Text = "Consulta de trocas";

        this.ASPxLabel3.Text = time.track.logic.Resources.Localization.Resx.Departments + ":";

        this.ASPxLabel000.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
        this.ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";

        this.ASPxButtonConsult.Text = time.track.logic.Resources.Localization.Resx.Consult;
    }

    private void GetTable()
    {
        // The chosen range is saved back first, so Page_Load can restore it on the next visit even
        // when the query below stops early.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
        // The session table is replaced before the checks below. If the selection is empty, it
        // already holds an empty table, while the grid keeps what Page_Load bound for this
        // request.
        DtSchedulesChangesList = new DataTable();

        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // Restricted users query only their own id, quoted like one entry of a list. The end
            // bound is moved to the last second of the chosen day: day D at 00:00, plus one day,
            // minus one second, gives 23:59:59 on D, so the whole end day is included. The radio
            // list value is passed as an integer filter.
            DtSchedulesChangesList = TimeTrackLogic.Logic.DbMethods.GetSchedulesChanges(string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString()), ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1),Convert.ToInt32(ASPxRadioButtonList.Value));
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
                DtSchedulesChangesList = TimeTrackLogic.Logic.DbMethods.GetSchedulesChanges(idEmployeeList, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1),Convert.ToInt32(ASPxRadioButtonList.Value));
            }
        }

        // An empty result still reaches the binding below, which clears the grid after the info
        // message.
        if (DtSchedulesChangesList.Rows.Count == 0)
        {
            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.DontExistDataForSelectedEmployeesAndInterval, "Info", "");
        }

        
        ASPxGridView1.DataSource = DtSchedulesChangesList;
        ASPxGridView1.KeyFieldName = "idSchedulesChange";
        ASPxGridView1.DataBind();
    }

    private void InitData()
    {
        // Restricted users cannot pick departments, so the tree, its dropdown and its label are
        // hidden; GetTable uses their own id instead.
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

            // Status images are searched without a column, and the buttons only inside the
            // alterarEstado column. A control that is not found gives null, so the Visible
            // assignment below throws, and the catch logs it.
            Image imageNotApproved = (Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
            Image imageApproved = (Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");
            Image imagePending = (Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, (DevExpress.Web.GridViewDataColumn)null, "ImagePending");
            ImageButton buttonAprovar = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"] as DevExpress.Web.GridViewDataColumn, "ButtonAprovar");
            ImageButton buttonRecusar = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"] as DevExpress.Web.GridViewDataColumn, "ButtonRecusar");
            ImageButton ImageButtonDisapprove = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"] as DevExpress.Web.GridViewDataColumn, "ImageButtonDisapprove");

            // Everything starts hidden so each row shows only what its status allows. A status
            // other than 0, 1 or 2 shows nothing, and the disapprove button stays hidden in every
            // branch.
            imagePending.Visible = false;
            imageNotApproved.Visible = false;
            imageApproved.Visible = false;
            buttonAprovar.Visible = false;
            buttonRecusar.Visible = false;
            ImageButtonDisapprove.Visible = false;

            int Status = Convert.ToInt32(e.GetValue("status"));

            if (Status == 0)
            {
                imagePending.Visible = true;
                // On pending rows, approve is shown only to unrestricted roles, matching the role
                // check in ButtonAprovar_Command; reject is shown to everyone.
                buttonAprovar.Visible = !TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool;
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
        }
        catch (Exception ex)
        {
            Log.Error("error in ASPxGridView1_HtmlRowCreated:  " + ex.Message, ex);
        }
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // Full date values are compared; equal start and end dates pass and cover one whole day.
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

        // This server-side check mirrors the hidden button, so a restricted user's postback cannot
        // approve.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) return;

        // Status 1 is the value the row handler draws with the approved image.
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChangesStatus(id, 1);

        // Requerying redraws the grid with the new status, using the dates and tree selection
        // currently on the page.
        GetTable();

    }

    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        string id = e.CommandArgument.ToString();

        // Status 2 is drawn with the not-approved image; unlike approval, there is no role check
        // here.
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChangesStatus(id, 2);

        GetTable();
    }

    protected void ImageButtonDisapprove_Command(object sender, CommandEventArgs e)
    {
        string id = e.CommandArgument.ToString();

        // Status 0 returns the record to pending, so the row shows the pending image and its
        // approve and reject buttons again.
        TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChangesStatus(id, 0);

        GetTable();
    }
}
