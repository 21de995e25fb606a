/*
 * Lists work-day summaries for a date range and an employee selection, and lets the user set or
 * clear each summary's drive-hour flag from grid buttons. The result table lives in session as
 * dtApproveDriveHour, so Page_Load rebinds the grid from it on every request. InitData recreates
 * its empty seven-column schema, and GetTable refills it. When the radio list value is 0, every
 * summary is copied; otherwise only summaries that contain a drive movement are kept. Approve and
 * refuse write the flag, may recalculate that employee's day, then rebuild the table so each row
 * shows the button for its new state.
 */
using DevExpress.Web;
using time.track.utils;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ExcelDataReader;
public partial class ApproveDriveHour : BasePageExtended
{
    #region EventHandlers

    #region Page_Load
    private void Page_Load(object sender, EventArgs e)
    {
        #region Page validations
        //access validation
        if(!ValidateUserAccess(Oids.idFunctionstimetrackPortalApproveDriveHour))
        {
            // If access validation fails, nothing is loaded or bound for this request.
            return;
        }
        #endregion

        loadLanguageResources();
        // Runs on the first visit only: clears the session table, restores the date filters and
        // creates the empty schema, so the grid starts empty until Consult is pressed.
        if(!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ApproveDrivingTime");

            dtApproveDriveHour = null;

            // The range comes from filters kept on EmployeeDetails, which GetTable writes back, so
            // the last range used is shown again.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }

        // Runs on every request, postbacks included, so the grid's rows and their template buttons
        // are rebuilt from the session table before a command handler fires.
        ASPxGridView1.KeyFieldName = "idWorkResume";
        ASPxGridView1.DataSource = dtApproveDriveHour;
        ASPxGridView1.DataBind();
    }
    #endregion

    #region loadLanguageResources
    void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.ApproveDrivingTime);
        SetActiveMenuItems("ParentTime", "ApproveDrivingTime");

        //Configura o grid vm resources (sem avançar, atualizar, grid settings)
        ConfigureGridResources(ASPxGridView1);

        //Page Title
        PageHeaderLabel.Text = Resx.ApproveDrivingTime;
        ASPxLabel3.Text = Resx.Departments + ":";
        ASPxLabel000.Text = Resx.StartDate + ":";
        ASPxLabel1.Text = Resx.EndDate + ":";

        ASPxButtonConsult.Text = Resx.Consult;
    }
    #endregion

    #region GetTable
    /// <summary>
    /// Each call starts from a fresh table, so results from an earlier query never pile up. Because
    /// InitData runs before the selection check, returning early at the warning leaves the session
    /// table empty, and the next postback binds an empty grid.
    /// </summary>
    void GetTable()
    {

        InitData();

        #region CheckFormValues

        // Writing the filters back is what lets Page_Load restore this range on a later first
        // visit.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        string selectedEmployees = "";
        // A role limited to its own data queries only the user's employee id, wrapped in single
        // quotes to form a one-item list. Other roles use the ids selected in the tree.
        if(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            selectedEmployees = "'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'";
        }
        else
        {
            if(SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }
            selectedEmployees = SelectionTree.GetSelectedIdEmployeesList();
        }

        #endregion

        // The upper bound is the end date at 00:00:00 plus one day minus one second, which is
        // 23:59:59 on that day, so the whole last day is included.
        DataTable dtFullWorkResume = TimeTrackLogic.Logic.DbMethods.GetWorkResume(ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "", selectedEmployees);
        if(Convert.ToInt32(ASPxRadioButtonList.Value) == 0)
        {
            // The copy keeps GetWorkResume's own columns instead of the InitData schema, so the
            // grid fields and the idWorkResume key must exist in that result too.
            dtApproveDriveHour = dtFullWorkResume.Copy();
        }
        else
        {

            DataTable dt_driveMovements = TimeTrackLogic.Logic.DbMethods.GetDriveMovements(selectedEmployees, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
            foreach(DataRow dr in dt_driveMovements.Rows)
            {
                DateTime dateOfDriveMovement = Convert.ToDateTime(dr["date"]);

                
                // A movement belongs to a summary of the same employee only when it falls strictly
                // between startOfDay and endOfDay. A movement exactly at startOfDay matches
                // nothing and is dropped. Only the first match is used.
                DataRow[] rowMatch = dtFullWorkResume.Select(string.Format("idEmployees = '{0}' AND startOfDay < '{1}' AND endOfDay > '{2}'", dr["idEmployees"], Utils.DateTimeToString(dateOfDriveMovement), Utils.DateTimeToString(dateOfDriveMovement)));

                if (rowMatch != null && rowMatch.Length > 0) 
                {
                    // One row is added per work summary, so a day with several movements
                    // appears once under its idWorkResume key.
                    if (dtApproveDriveHour.Select("idWorkResume = '" + rowMatch[0]["idWorkResume"].ToString() + "'").Length == 0)
                    dtApproveDriveHour.Rows.Add(rowMatch[0]["idWorkResume"].ToString(),
                        rowMatch[0]["idEmployees"].ToString(),
                        rowMatch[0]["number"].ToString(),
                        rowMatch[0]["emplName"].ToString(),
                        rowMatch[0]["depName"].ToString(),
                        Convert.ToDateTime(rowMatch[0]["date"]),
                        Convert.ToBoolean(rowMatch[0]["driveHour"]));
                }
                
            }            
        }

        // An empty result only raises an info alert; the grid is still bound below, so rows from
        // an earlier query disappear.
        if(dtApproveDriveHour.Rows.Count == 0)
        {
            ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
        }
       

            ASPxGridView1.DataSource = dtApproveDriveHour;
            ASPxGridView1.KeyFieldName = "idWorkResume";
            ASPxGridView1.DataBind();
        

    }
    #endregion

    #region InitData
    /// <summary>
    /// Carrega os dados iniciais para as datatables
    /// </summary>
    void InitData()
    {
        // Rows.Add in GetTable passes values by position, so this column order must match the
        // order of its arguments.
        dtApproveDriveHour = new DataTable();
        dtApproveDriveHour.Columns.Add("idWorkResume", typeof(string));
        dtApproveDriveHour.Columns.Add("idEmployees", typeof(string));
        dtApproveDriveHour.Columns.Add("number", typeof(string));
        dtApproveDriveHour.Columns.Add("emplName", typeof(string));
        dtApproveDriveHour.Columns.Add("depName", typeof(string));       
        dtApproveDriveHour.Columns.Add("date", typeof(DateTime));
        dtApproveDriveHour.Columns.Add("driveHour", typeof(bool));

        // For a role limited to its own data, the tree, its label and its dropdown are hidden,
        // because GetTable does not read them for that role.
        if(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            ASPxLabel3.Visible = false;
            SelectionTree.DdNodes.Visible = false;
        }
    }

    #endregion


    #region ASPxGridView1_HtmlRowCreated
    /// <summary>
    /// For each data row, shows exactly one of the two template buttons: refuse when driveHour is
    /// true, approve when it is false.
    /// </summary>
    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            // Header, footer and other non-data rows have no template buttons, so they are
            // skipped.
            if(e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
            {
                return;
            }

            // Both buttons come from the template of the alterarEstado column. If either is
            // missing, setting Visible throws, and the catch below logs the error instead of
            // breaking the page.
            ImageButton ButtonApproveGestor = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(
                e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonAprovar");

            ImageButton ButtonRefuseGestor = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex,
           (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonRecusar");

            ButtonApproveGestor.Visible = false;
            ButtonRefuseGestor.Visible = false;

            if(Convert.ToBoolean(e.GetValue("driveHour")))
            {
                ButtonRefuseGestor.Visible = true;
            }
            else
            {
                ButtonApproveGestor.Visible = true;
            }

        }
        catch(Exception ex)
        {
            time.track.utils.Shared.Log.Error("error in ASPxGridView1_HtmlRowCreated:  " + ex.Message, ex);
        }
    }

    #endregion
    #endregion

    #region Events

    #region ASPxButtonConsult_Click
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // A start date later than the end date stops the query. Equal dates are allowed and cover
        // one day.
        if(ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        GetTable();
    }
    #endregion

    #region ButtonAprovar_Command / ButtonRecusar_Command

    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        // Only the first ';'-separated part, the idWorkResume, is used here.
        string[] values = e.CommandArgument.ToString().Split(';');

        // The flag is written before the row lookup below. If the row is not found in the session
        // table, the flag still changes but no recalculation runs.
        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeDriveHour(values[0], true);

        if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
        {
            DateTime dtSelectedDate;

            // The date and employee are read from the session table before GetTable replaces it,
            // so the clicked row is still there.
            DataRow[] matchingRows = dtApproveDriveHour.Select("idWorkResume = '" + values[0] + "'");
            if (matchingRows != null && matchingRows.Length > 0)
            {
                dtSelectedDate = Convert.ToDateTime(matchingRows[0]["date"]);

                // The start and end dates are the same, so only that one day is recalculated for
                // that one employee.
                TimeTrackLogic.Logic.Core.RecalcData(null, matchingRows[0]["idEmployees"].ToString(), dtSelectedDate, dtSelectedDate, false);
            }
        }

        // Rebuilding the table makes HtmlRowCreated show the opposite button for the changed row.
        GetTable();
    }

    /// <summary>
    /// Same steps as ButtonAprovar_Command, with the drive-hour flag cleared instead of set.
    /// </summary>
    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        string[] values = e.CommandArgument.ToString().Split(';');


        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeDriveHour(values[0], false);

        if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
        {
            DateTime dtSelectedDate;

            DataRow[] matchingRows = dtApproveDriveHour.Select("idWorkResume = '" + values[0] + "'");
            if (matchingRows != null && matchingRows.Length > 0)
            {
                dtSelectedDate = Convert.ToDateTime(matchingRows[0]["date"]);

                TimeTrackLogic.Logic.Core.RecalcData(null, matchingRows[0]["idEmployees"].ToString(), dtSelectedDate, dtSelectedDate, false);
            }
        }
            // Reloads so the row now offers approval again.
            GetTable();
    }
    #endregion



    #endregion
}
