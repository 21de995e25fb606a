/*
 * Lists employees' time movements and lets the current user approve or reject them, one at a time
 * from row buttons or in bulk from the grid selection. Page_Load checks access and localizes the
 * texts. On the first request it can preselect an employee named in the query string. loadGrid
 * fills the shared table dtApproveMoviments, adds computed approval, approver-name and zone
 * columns, and binds it to ASPxGridView1; ASPxGridView1_HtmlRowPrepared then shows or hides each
 * row's images and buttons from those columns. Each approve or reject handler acts only on
 * movements found in dtApproveMoviments, stops on locked days, writes a four-language audit entry,
 * updates the record, optionally recalculates the day, sends alerts where its branch calls for
 * them and reloads the grid.
 */
#nullable disable
using DevExpress.Web;
using time.track.logic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using log4net.Appender;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization;

public partial class ApproveMoviments : BasePageExtended
{
    /// <summary>
    /// Localized delete-confirmation message and its confirm and cancel captions, reassigned by
    /// loadLanguageResources on every request that passes the access check.
    /// </summary>
    public string delete;
    public string yes;
    public string no;

    /// <summary>
    /// Protected fields that ASP.NET wires to the server controls with the same IDs in the page
    /// markup.
    /// </summary>
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonNew;
    protected ASPxButton ASPxButton2;
    protected ASPxLabel ASPxLabelDepartamento;
    /// <summary>
    /// Employee picker whose selected nodes decide which employees loadGrid queries and whose
    /// DdNodes text goes into the consult audit entry.
    /// </summary>
    protected SelectionTree SelectionTree;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;
    protected ASPxButton ASPxButtonApproveSelected;
    protected ASPxButton ASPxButtonDeleteSelected;

    /// <summary>
    /// Localized confirmation questions for the bulk approve and delete buttons; they stay empty
    /// until loadLanguageResources runs.
    /// </summary>
    protected string questionApprove = "";
    protected string questionDelete = "";

    /// <summary>
    /// Starts as a fixed caption and is replaced by the localized Movements text in
    /// loadLanguageResources.
    /// </summary>
    protected String textMoviments = "Movimentos";

    /// <summary>
    /// Runs before any control event handler in the same request, so the grid already has data
    /// bound when a row command or selection handler reads it.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        // If the access check fails, nothing below runs for this request: no localized texts and
        // no grid binding.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalApproveMoviments))
        {
            return;
        }
        // Texts are set on postbacks too, so captions and confirmation questions appear on every
        // rendering, not only the first.
        loadLanguageResources();
        // Audit and preselection happen only on the initial GET, not on postbacks or callbacks.
        if (!IsCallback && !IsPostBack)
        {
            //sao logs para aparecer no painel dos admin
            string c = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("ApproveMovements", "PT"));
            string d = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("ApproveMovements", "EN"));
            string g = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("ApproveMovements", "FR"));
            string i = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("ApproveMovements", "ES"));

            // Records the page view with the current user id and source "Portal";
            // ASPxButtonConsult_Click uses the same event id.
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", c, d, g, i, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // Data-only roles never get the query-string preselection and must pick employees and
            // press consult themselves.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool==false)
            {
                string idEmployeeParam = Request.QueryString["idEmployee"];

                // Both parameters must be present, but the date value is only tested for presence
                // and never parsed or used. The alert links built in the approve handlers take the
                // form ApproveMoviments.aspx?idEmployee=…&date=…, so following one lands here with
                // that employee preselected.
                if (Guid.TryParse(idEmployeeParam, out Guid idEmployee) && Request.QueryString["date"] != null)
                {
                    // The id must match an employee in the cached AuxiliarTables list; an unknown
                    // id leaves the tree unselected and no grid is loaded.
                    EmployeeDto selectedData = TimeTrackLogic.Logic.AuxiliarTables.Employees.FirstOrDefault(x => x.IdEmployees ==  idEmployee); 
                    if (selectedData != null)
                    {
                        // Selecting a single node lets loadGrid take the employee id from the tree
                        // exactly as if the user had picked it.
                        SelectionTree.SetCustomSelection(new List<TreeDto>
                        {
                            new TreeDto()
                            {
                                Id = idEmployee,
                                Name = selectedData.Name
                            }
                        });

                        loadGrid();
                    }
               }
            }
        }
        // Binding on every request, postbacks included, gives the grid its rows and key field
        // before selection and row commands are read; GetSelectedFieldValues in the bulk handlers
        // relies on idMoviments being the key.
        ASPxGridView1.KeyFieldName = "idMoviments";
        ASPxGridView1.DataSource = dtApproveMoviments;
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Pushes localized texts into the breadcrumb, menu, grid, labels, buttons and the confirmation
    /// fields read by the page.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Localization.Resx.Time, Localization.Resx.ApproveMovements);
        SetActiveMenuItems("ParentTime", "ApproveMovements");
        ConfigureGridResources(ASPxGridView1);
        this.PageHeaderLabel.Text = Localization.Resx.ApproveMovements;
        ASPxLabelDepartamento.Text = Localization.Resx.Employees + ":";
        ASPxButton2.Text = Localization.Resx.Consult;
        textMoviments = Localization.Resx.Movements;
        ASPxButtonApproveSelected.Text = Localization.Resx.ApproveSelected;
        ASPxButtonDeleteSelected.Text = Localization.Resx.DeleteSelected;
        questionApprove = Localization.Resx.WantApproveSelectedRecords;
        questionDelete = Localization.Resx.WantDeleteSelectedRecords;
        // Replaces the initial values of the public delete, yes and no fields on each call.
        this.delete = Localization.Resx.YouWillFailTheMovimentIntendsToContinue;
        this.yes = Localization.Resx.Confirm;
        this.no = Localization.Resx.Cancel;
    }

    

    /// <summary>
    /// Runs once per rendered grid row and decides, from the flags loadGrid computed, which status
    /// image and which approve or reject buttons the row shows.
    /// </summary>
    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        // Template controls are looked up before the row type is checked; for header or other
        // non-data rows the lookups are simply discarded when the method returns.
        var buttonApAprove = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"], "ButtonAprovar");
        var buttonApNotApprove = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"], "ButtonRecusar");

        var imageNotApproved = (Image)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
        var imageApproved = (Image)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");
        var imageAlreadyApproved = (Image)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageAlreadyApproved");

        // Only data rows carry the approval columns read below.
        if (e.RowType != DevExpress.Web.GridViewRowType.Data)
        {
            return;
        }
        if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
        {
            return;
        }

        // Without both template buttons the row is left as the markup renders it.
        if (buttonApAprove == null || buttonApNotApprove == null)
        {
            return;
        }

        // A browser confirm dialog runs first; the postback that reaches ButtonAprovar_Command
        // happens only if the user accepts.
        buttonApAprove.Attributes.Add("onclick", "return confirm('" + Localization.Resx.YouWillApproveTheMovimentIntendsToContinue + "');");

        // loadGrid sets alreadyApproved on pending rows the current user may not act on at their
        // approval level. Such rows show only imageAlreadyApproved and lose both buttons, and
        // nothing later in the method runs for them.
        if (Convert.ToBoolean(e.GetValue("alreadyApproved")))
        {
            imageAlreadyApproved.Visible = true;
            imageNotApproved.Visible = false;
            imageApproved.Visible = false;
            buttonApAprove.Visible = false;
            buttonApNotApprove.Visible = false;
            return;
        }

        // Visibility rules: an approved row keeps only imageApproved among the images; a pending
        // row with earlier approvals (alreadyApprovedByLower) keeps only imageAlreadyApproved; any
        // other pending row keeps only imageNotApproved. Images not hidden here keep whatever
        // visibility the markup gives them.
        bool alreadyApprovedByLower = Convert.ToBoolean(e.GetValue("alreadyApprovedByLower"));
        bool approved = Convert.ToBoolean(e.GetValue("approved"));
        if (approved)
        {
            imageNotApproved.Visible = false;
            imageAlreadyApproved.Visible = false;
        }
        else
        {
            if (alreadyApprovedByLower)
            {
                imageApproved.Visible = false;
                imageNotApproved.Visible = false;
            }
            else
            {
                imageApproved.Visible = false;
                imageAlreadyApproved.Visible = false;
            }
        }

        // An approved movement can no longer be approved or rejected from its row.
        if (approved)
        {
            //estáaprovada
            buttonApAprove.Visible = false;
            buttonApNotApprove.Visible = false;
        }


        // Owner of the movement, compared with the logged-in employee below.
        string idReceiver =  e.GetValue("idEmployees").ToString();
        // Data-only roles may still reject, because only the approve button is hidden before
        // returning.
        if(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool == true)
        {
            buttonApAprove.Visible = false;
            return;
        }
        // Without AutomaticApproval the user cannot approve their own movement, but the reject
        // button stays visible for it.
        if (TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval == false)
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idReceiver)
            {
                buttonApAprove.Visible = false;
                // cannot approve itself
            }
        }
    }

    protected void ASPxComboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void ASPxComboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void ASPxCheckBoxFilter_CheckedChanged(object sender, EventArgs e)
    {

    }

    protected void ASPxComboBoxEmployee_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected void ImageButtonDelete_Click(object sender, ImageClickEventArgs e)
    {
    }

    protected void ImageButtonEdit_Click(object sender, ImageClickEventArgs e)
    {
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Approves one movement from a row button. CommandArgument is read by position as
    /// id;employee;name;date, separated by ';'. The flow is: confirm the row is loaded, apply the
    /// self-approval and locked-day rules, write the audit entry, record the approval, then either
    /// notify about the still-pending state or finalize the movement.
    /// </summary>
    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        try
        {
            string[] args = e.CommandArgument.ToString().Split(';');
            string idMovimentSelected = args[0];

            // Only movements present in the table loaded by loadGrid can be approved; an id not
            // found there ends the handler without any change.
            DataRow[] selectedData = dtApproveMoviments.Select("idMoviments = '" + idMovimentSelected + "'");
            if (selectedData == null || selectedData.Length == 0)
            {
                return;
            }

            string idEmployee = args[1];
            // Repeats on the server the self-approval rule that HtmlRowPrepared applies to the
            // button, so the rule holds even if the button is posted without being shown.
            if (TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval == false)
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmployee)
                {
                    // cannot approve itself
                    return;
                }
            }
            // Placeholder until the movement's date from the command argument is parsed.
            DateTime datetime = System.DateTime.Now;
            //logging
            try
            {
                string movementName = args[2];
                datetime = System.Convert.ToDateTime(args[3]);
                // The day counts as locked if CheckIfDayIsLocked says so for that employee, or if
                // the approver is the owner and the day is locked to employees. Either case shows
                // a warning and stops before the audit entry or any database change.
                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, datetime) || (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, datetime)))
                {
                    ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                    return;
                }

                // Each language version uses the same resource key with the movement name as {0}
                // and the timestamp as {1}, formatted yyyy-MM-dd HH:mm:ss.
                string c = string.Format(Shared.Rm_GetString("ApprovedMovementForEmployee0WithDate1", "PT"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                string d = string.Format(Shared.Rm_GetString("ApprovedMovementForEmployee0WithDate1", "EN"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                string g = string.Format(Shared.Rm_GetString("ApprovedMovementForEmployee0WithDate1", "FR"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                string i = string.Format(Shared.Rm_GetString("ApprovedMovementForEmployee0WithDate1", "ES"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", c, d, g, i, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            catch (Exception ex)
            {
                // An exception in the block above is logged and the approval continues.
                time.track.utils.Shared.Log.Error("", ex);
            }

            // fullyApproved comes from CheckApprovedOrNot, given the approver, the owner and the
            // approver's AutomaticApproval flag. It decides between the pending and final branches
            // below and is also handed to AddOrUpdateApprovals.
            bool fullyApproved = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("moviments", idMovimentSelected, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval);
            // A result of -2 ends the handler after the warning, without reloading the grid or
            // touching the movement.
            if (TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("moviments", idMovimentSelected, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, fullyApproved, true) == -2)
            {
                ShowAlertBox(Localization.Resx.YouHaveAlreadyApprovedThisRegistryThisIsStillPendingBecauseItNeedsOtherApprovals, "Warning", "");
                return;
            }

            // Partial approval: the user is told that more approvals are needed. Alerts go out
            // only when approval by levels, levels for movements and level-up are all enabled, and
            // they link back to this page with the employee and date.
            if (!fullyApproved)
            {
                ShowAlertBox(Localization.Resx.RegistrationHasBeenApprovedSuccessfullyHoweverItStillNeedsOtherApprovalsToStayDefinitive, "Info", "");
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels && TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsMoviments && TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalLevelUp)
                {
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "a09ef9a1-0b2a-45eb-a11d-9d55572efee1", datetime, "", "", "", "", "", idMovimentSelected, "", "Employees/ApproveMoviments.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "6534b33a-e945-432a-90fa-645669c3eb03", datetime, "", "", "", "", "", idMovimentSelected, "", "Employees/ApproveMoviments.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
                }
            }
            else
            {
                // Final approval marks the movement approved, and also admin-approved when the
                // parameter requires superior approval and the current user has the admin approval
                // flag.
                TimeTrackLogic.Logic.DbMethods.updateMovimentApproved(idMovimentSelected, true);
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.NeedApprovedBySuperior && TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                {
                    TimeTrackLogic.Logic.DbMethods.updateMovimentApprovedAdmin(idMovimentSelected, true);
                }

                // The recalculation covers only the movement's own day, because the same datetime
                // is passed as start and end.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, datetime, datetime, true, null, null);
                }

                // Passes fullyApproved as true and the rejection flag as false; the reject
                // handlers pass false and true in those positions.
                TimeTrackLogic.Logic.Core.CheckTrackingRequests(idMovimentSelected, "moviments", idEmployee, fullyApproved, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

                // Two alerts, both labelled Approved, point to the employee's movements page for
                // that date.
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", datetime, "", "", "", "", "", idMovimentSelected, Localization.Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "9b2888f4-b719-4c9c-9201-3964eab4e3e6", datetime, "", "", "", "", "", idMovimentSelected, Localization.Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
            }

            // Reloading rebuilds the computed columns, so the row shows its new status.
            loadGrid();
        }
        catch (Exception ex)
        {
            // Catches anything else, for example a command argument with only an id, which fails
            // when args[1] is read.
            time.track.utils.Shared.Log.Error("Error aprove absence", ex);
        }
    }

    /// <summary>
    /// Rejects one movement by marking it ignored, using the same positional command argument as
    /// ButtonAprovar_Command. Unlike approval, there is no self-approval check here, and no
    /// approval-level check either.
    /// </summary>
    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        try
        {
            string[] args = e.CommandArgument.ToString().Split(';');
            string idMovimentSelected = args[0];

            // Single quotes are doubled so the id is read as one string literal in the DataTable
            // filter expression.
            DataRow[] selectedData = dtApproveMoviments.Select("idMoviments = '" + idMovimentSelected.Replace("'", "''") + "'");
            if (selectedData == null || selectedData.Length == 0)
            {
                return;
            }

            string idEmployee = args[1];
            DateTime datetime = DateTime.Now;

            //logging
            try
            {
                string movementName = args[2];
                datetime = System.Convert.ToDateTime(args[3]);
                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, datetime) || (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, datetime)))
                {
                    ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                    return;
                }

                string c = string.Format(Shared.Rm_GetString("DeletedMoveForEmployee0WithDate1", "PT"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                string d = string.Format(Shared.Rm_GetString("DeletedMoveForEmployee0WithDate1", "EN"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                string g = string.Format(Shared.Rm_GetString("DeletedMoveForEmployee0WithDate1", "FR"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                string i = string.Format(Shared.Rm_GetString("DeletedMoveForEmployee0WithDate1", "ES"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", c, d, g, i, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("", ex);
            }

            // A negative result from setMovimentIgnored skips only the out-of-schedule follow-up.
            // Recalculation, tracking and alerts below still run.
            int refused = TimeTrackLogic.Logic.DbMethods.setMovimentIgnored(idMovimentSelected, true);
            if (refused >= 0)
            {
                //caso aprovação de movimentos estiver desativado mas a aprovação de movimentos fora do horario estiver ativa, se chumbado
                //, verificar se esse movimeto ficou true/1, se sim meter true/1 na flag movimento fora do horario para o mesmo, caso contrario e outro já tiver 1 
                //criar movimento no horario!
                TimeTrackLogic.Logic.Core.CheckRejectedMovementsOutsideScheduleCreateMovementOnSchedule(idEmployee, idMovimentSelected, dtApproveMoviments);
            }

            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
            {
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, datetime, datetime, true, null, null);
            }

            // false and true mark this as a rejection rather than an approval.
            TimeTrackLogic.Logic.Core.CheckTrackingRequests(idMovimentSelected, "moviments", idEmployee, false, true, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

            // Same two alerts as on approval, labelled Disapproved.
            TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", datetime, "", "", "", "", "", idMovimentSelected, Localization.Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
            TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "9b2888f4-b719-4c9c-9201-3964eab4e3e6", datetime, "", "", "", "", "", idMovimentSelected, Localization.Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);

            loadGrid();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error refuse absence", ex);
        }
    }


    /// <summary>
    /// Writes an audit entry naming the page and the employees chosen in the tree, then loads the
    /// grid for that selection.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        //logging
        string c = string.Format(Shared.Rm_GetString("ConsultContacts", "PT"), Shared.Rm_GetString("ApproveMovements", "PT"), SelectionTree.DdNodes.Text);
        string d = string.Format(Shared.Rm_GetString("ConsultContacts", "EN"), Shared.Rm_GetString("ApproveMovements", "EN"), SelectionTree.DdNodes.Text);
        string g = string.Format(Shared.Rm_GetString("ConsultContacts", "FR"), Shared.Rm_GetString("ApproveMovements", "FR"), SelectionTree.DdNodes.Text);
        string i = string.Format(Shared.Rm_GetString("ConsultContacts", "ES"), Shared.Rm_GetString("ApproveMovements", "ES"), SelectionTree.DdNodes.Text);

        // Uses the same event id as the page-view entry in Page_Load.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", c, d, g, i, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");


        loadGrid();
    }


    /// <summary>
    /// Rebuilds dtApproveMoviments for the employees selected in the tree, computes the approval,
    /// approver-name and zone columns, saves any zones it derives, and binds the result to the
    /// grid. Page_Load preselection, the consult button and every approve or reject handler call
    /// it.
    /// </summary>
    void loadGrid()
    {
        // Rows are cleared first, so an empty selection leaves no earlier rows behind. The
        // null-conditional covers the first call, when the table may not exist yet.
        dtApproveMoviments?.Rows.Clear();
        // With nothing selected, the method warns and returns before binding.
        if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
        {
            ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
            return;
        }
        string ids = SelectionTree.GetSelectedIdEmployeesList();
        // The fixed bounds, from year 2000 to year 2100, keep the date range from narrowing the
        // result; only the employee list filters it.
        dtApproveMoviments = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsFromintervalToApprove("", new DateTime(2000, 1, 1, 0, 0, 0), new DateTime(2100, 1, 1, 0, 0, 0), ids);

        try
        {
            // The three display columns are added only if the query did not return them. Their
            // defaults, false, false and empty, describe a row the level logic below does not
            // touch.
            if (!dtApproveMoviments.Columns.Contains("alreadyApproved"))
            {
                DataColumn column = new DataColumn("alreadyApproved", typeof(bool))
                {
                    DefaultValue = false
                };
                dtApproveMoviments.Columns.Add(column);
            }

            if (!dtApproveMoviments.Columns.Contains("alreadyApprovedByLower"))
            {
                DataColumn column = new DataColumn("alreadyApprovedByLower", typeof(bool))
                {
                    DefaultValue = false
                };
                dtApproveMoviments.Columns.Add(column);
            }

            if (!dtApproveMoviments.Columns.Contains("nameApprovals"))
            {
                DataColumn column = new DataColumn("nameApprovals", typeof(string))
                {
                    DefaultValue = ""
                };
                dtApproveMoviments.Columns.Add(column);
            }

            try
            {
               // The level rules run only when both level-approval parameters are on and the
               // user's role is not data-only. Otherwise every row keeps alreadyApproved false and
               // an empty approver list.
               if(TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels && TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsMoviments && TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool == false)
                {
                    // Pending rows only; approved rows are handled further down.
                    DataRow[] allData = dtApproveMoviments.Select("approved = 'False' ");
                    if (allData != null && allData.Length != 0)
                    {
                        //quem  posso aprovar
                        DataTable descendants = TimeTrackLogic.Logic.DbMethods.GetEmployeeDescendants(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                        foreach (DataRow row in allData)
                        {
                            bool canApprove = true;
                            // The first approval row gives the current approval level and the
                            // start time for level raising. With no approval rows, the level is 0
                            // and the movement's own date is the start.
                            DataTable dtApprovals = TimeTrackLogic.Logic.DbMethods.GetApprovalsById(row["idMoviments"].ToString());
                            DateTime createdAtAprovals = System.Convert.ToDateTime(row["date"]);
                            int levelOfApproval = 0;
                            if (dtApprovals != null && dtApprovals.Rows.Count > 0)
                            {
                                levelOfApproval = System.Convert.ToInt32(dtApprovals.Rows[0]["levelOfApproval"]);
                                createdAtAprovals = System.Convert.ToDateTime(dtApprovals.Rows[0]["createdAt"]);
                                // Any approver recorded on the first approval row flags the
                                // movement as approved at a lower level. Then every approval row's
                                // ';'-separated approver ids are turned into names.
                                if (dtApprovals.Rows[0]["idEmployeesWhoApproved"].ToString() != "")
                                {
                                    row["alreadyApprovedByLower"] = true; //Já foi aprovado por outra pessoa

                                    foreach (DataRow rowaprovals in dtApprovals.Rows)
                                    {
                                        foreach (string idEmployeeWhoApproved in rowaprovals["idEmployeesWhoApproved"].ToString().Split(';'))
                                        {
                                            // An id for which getEmployee returns no row adds
                                            // nothing to the list.
                                            DataTable dt = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployeeWhoApproved);
                                            if (dt != null && dt.Rows.Count > 0)
                                            {
                                                string name = dt.Rows[0]["name"].ToString();
                                                // Names are shortened to first and last word, so "A
                                                // B C" becomes "A C", and a one-word name is kept
                                                // whole. Entries are joined with "; ", so approvers
                                                // "A B C" then "D" give "A C; D".
                                                string[] part = name.Split(' ');
                                                if (part.Length > 1)
                                                {
                                                    row["nameApprovals"] = row["nameApprovals"]?.ToString() + ((row["nameApprovals"].ToString() == "" ? part[0] + " " + part[part.Length - 1] : "; " + part[0] + " " + part[part.Length - 1]));
                                                }
                                                else
                                                {
                                                    row["nameApprovals"] = row["nameApprovals"]?.ToString() + ((row["nameApprovals"].ToString() == "" ? name : "; " + name));
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Stays 0 when the row's employee is not among the current user's
                            // descendants.
                            int levelOfEmployee = 0; //se for o mais em cima da organização
                            if (descendants != null)
                            {
                                foreach (DataRow rowDescendatns in descendants.Rows)
                                {
                                    if (rowDescendatns["idEmployees"].ToString() == row["idEmployees"].ToString())
                                    {
                                        levelOfEmployee = System.Convert.ToInt32(rowDescendatns["level"]);
                                        break;
                                    }
                                }
                            }
                            // canApprove becomes false only when the employee's level is exactly
                            // one above the approval level, either directly or after raising.
                            // Example: approval level 0 and employee level 1 gives false, so the
                            // buttons stay. An employee not among the descendants has level 0, so
                            // the check fails and the row is flagged.
                            if (levelOfEmployee > levelOfApproval)
                            {
                                if (levelOfEmployee == levelOfApproval + 1)
                                {
                                    canApprove = false;
                                }
                                else if (TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalLevelUp)
                                {
                                    // Each full block of NumberDaysRaiseApprovalLevel days since
                                    // the start raises the approval level by one. With a block of
                                    // 3 days and 10 elapsed days, i takes 10, 7 and 4, allowing up
                                    // to three raises. For an employee at level 3 and approval
                                    // level 0, the second raise reaches 2, and 3 == 2 + 1 clears
                                    // canApprove. The int cast truncates, so 10.9 days counts as
                                    // 10.
                                    for (int i = (int)(DateTime.Now - createdAtAprovals).TotalDays; i > TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel; i -= TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel)
                                    {
                                        levelOfApproval++;
                                        if (levelOfEmployee == levelOfApproval + 1)
                                        {
                                            canApprove = false;//um de nivel inferior
                                            break;
                                        }
                                    }
                                }
                            }

                            if (canApprove)
                            {
                                // A flagged row has both buttons hidden in HtmlRowPrepared and is
                                // skipped by the bulk approve.
                                row["alreadyApproved"] = true;
                            }
                        }
                    }

                    // Approved rows only get their approver names; their flags stay at their
                    // defaults, since HtmlRowPrepared hides the buttons of approved rows anyway.
                    allData = dtApproveMoviments.Select("approved = 'True' ");
                    if (allData != null && allData.Length != 0)
                    {
                        foreach (DataRow row in allData)
                        {
                            DataTable dtApprovals = TimeTrackLogic.Logic.DbMethods.GetApprovalsById(row["idMoviments"].ToString());
                            if (dtApprovals != null && dtApprovals.Rows.Count > 0)
                            {
                                foreach (DataRow rowaprovals in dtApprovals.Rows)
                                {
                                    foreach (string idEmployeeWhoApproved in rowaprovals["idEmployeesWhoApproved"].ToString().Split(';'))
                                    {
                                        DataTable dt = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployeeWhoApproved);
                                        if (dt != null && dt.Rows.Count > 0)
                                        {
                                            string name = dt.Rows[0]["name"].ToString();
                                            string[] part = name.Split(' ');
                                            if (part.Length > 1)
                                            {
                                                row["nameApprovals"] = row["nameApprovals"]?.ToString() + ((row["nameApprovals"].ToString() == "" ? part[0] + " " + part[part.Length - 1] : "; " + part[0] + " " + part[part.Length - 1]));
                                            }
                                            else
                                            {
                                                row["nameApprovals"] = row["nameApprovals"]?.ToString() + ((row["nameApprovals"].ToString() == "" ? name : "; " + name));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in the level block is logged, and the zone step still runs with
                // whatever flags were already set.
                time.track.utils.Shared.Log.Error("", ex);
            }

            DataTable dtZones = TimeTrackLogic.Logic.DbMethods.GetZones();
            // The zone column is added without a Contains check, onto the table just returned by
            // the data layer.
            dtApproveMoviments.Columns.Add("zone", typeof(string));
            // Collects UPDATE statements so they run in a single ExecuteQueries call after the
            // loop.
            string queries = "";
            for (int i = 0; i < dtApproveMoviments.Rows.Count; i++)
            {
                // With no zones defined, no row gets a zone name and no UPDATE is queued.
                if (dtZones != null && dtZones.Rows.Count > 0)
                {
                    string idZone = dtApproveMoviments.Rows[i]["idZones"].ToString();
                    string lat = dtApproveMoviments.Rows[i]["latitude"].ToString();
                    string lng = dtApproveMoviments.Rows[i]["longitude"].ToString();

                    // A stored zone id is simply mapped to its zone name.
                    if (!string.IsNullOrEmpty(idZone))
                    {
                        DataRow[] zone = dtZones.Select("idZones = '" + idZone + "'");
                        if (zone != null && zone.Length != 0)
                        {
                            dtApproveMoviments.Rows[i]["zone"] = zone[0]["name"].ToString();
                        }
                    }
                    else if (!string.IsNullOrEmpty(lat) && !string.IsNullOrEmpty(lng) && lat != "0" && lng != "0")
                    {
                        // Without a stored zone, non-empty coordinates other than "0" are resolved
                        // through CheckActualEmployeeZone with the latitude and longitude strings
                        // as read.
                        string actualIdZone = TimeTrackLogic.Logic.Core.CheckActualEmployeeZone(dtApproveMoviments.Rows[i]["idEmployees"].ToString(), lat, lng);
                        // A GUID result that matches a zone sets the name and queues an UPDATE
                        // storing that zone id on the movement; a GUID with no matching zone
                        // changes nothing.
                        if (Guid.TryParse(actualIdZone, out Guid result))
                        {
                            DataRow[] zone = dtZones.Select("idZones = '" + actualIdZone + "'");
                            if (zone != null && zone.Length != 0)
                            {
                                dtApproveMoviments.Rows[i]["zone"] = zone[0]["name"].ToString();
                                queries += (string.Format("UPDATE Moviments SET idZones = '{0}' WHERE idMoviments = '{1}'; ", actualIdZone, dtApproveMoviments.Rows[i]["idMoviments"]));
                            }
                        }
                        else
                        {
                            // A result that is not a GUID queues an UPDATE writing the constant
                            // GUID shown into the movement's idZones.
                            queries += (string.Format("UPDATE Moviments SET idZones = '{0}' WHERE idMoviments = '{1}'; ", "00000000-0000-0000-0000-000000000000", dtApproveMoviments.Rows[i]["idMoviments"]));
                        }
                    }
                }
            }

            if (queries != "")
            {
                // Runs only if at least one UPDATE was queued.
                TimeTrackLogic.Logic.DbMethods.ExecuteQueries(queries);
            }

            if (dtApproveMoviments.Rows.Count == 0)
            {
                // An empty result still falls through to the binding below, so the grid shows no
                // rows.
                ShowAlertBox(Localization.Resx.NoDataForEmployeesSelected, "Info", "");
            }
        }
        catch (Exception ex)
        {
            // Any other failure is logged and the table is bound as it stands.
            time.track.utils.Shared.Log.Error("GetTable erro:" + ex);
        }

        // Binding here also covers calls from event handlers, which run after Page_Load has
        // already bound the older table.
        ASPxGridView1.DataSource = dtApproveMoviments;
        ASPxGridView1.KeyFieldName = "idMoviments";
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Approves every selected pending row using the same steps as ButtonAprovar_Command, but reads
    /// the employee, name and date from the table row instead of a command argument. A row that
    /// fails a rule is skipped and the loop moves on to the next one.
    /// </summary>
    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
    {
        try
        {
            List<object> listID = ASPxGridView1.GetSelectedFieldValues("idMoviments");
            if (listID.Count == 0)
            {
                // The same message as for an empty employee selection is reused when no grid rows
                // are selected.
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            foreach (object item in listID)
            {
                DataRow[] selectedData = dtApproveMoviments.Select(string.Format("idMoviments = '{0}'", item.ToString()));
                if (selectedData.Length == 0)
                {
                    // Selected ids no longer in the loaded table are skipped.
                    continue;
                }

                bool approved = System.Convert.ToBoolean(selectedData[0]["approved"]);
                // Rows that are already approved are passed over without any message.
                if (approved == false)
                {
                    string id = item.ToString();
                    string idEmployee = selectedData[0]["idEmployees"].ToString();
                    DateTime datetime = System.Convert.ToDateTime(selectedData[0]["date"]);

                    // As in the row rules: data-only roles and rows waiting on another approval
                    // level are not approved.
                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool || System.Convert.ToBoolean(selectedData[0]["alreadyApproved"]))
                    {
                        continue;
                    }

                    if (TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval == false)
                    {
                        if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmployee)
                        {
                            // cannot approve itself
                            continue;
                        }
                    }
                    // A locked day warns and skips only this row; the other selected rows are
                    // still processed.
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, datetime) || (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, datetime)))
                    {
                        ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                        continue;
                    }

                    //logging
                    try
                    {
                        string movementName = selectedData[0]["name"].ToString();
                        string c = string.Format(Shared.Rm_GetString("ApprovedMovementForEmployee0WithDate1", "PT"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                        string d = string.Format(Shared.Rm_GetString("ApprovedMovementForEmployee0WithDate1", "EN"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                        string g = string.Format(Shared.Rm_GetString("ApprovedMovementForEmployee0WithDate1", "FR"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                        string i = string.Format(Shared.Rm_GetString("ApprovedMovementForEmployee0WithDate1", "ES"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));

                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", c, d, g, i, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                    }
                    catch (Exception ex)
                    {
                        time.track.utils.Shared.Log.Error("", ex);
                    }

                    // Same approval decision and recording as the single-row handler.
                    bool fullyApproved = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("moviments", id, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval);
                    if (TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("moviments", id, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, fullyApproved, true) == -2)
                    {
                        ShowAlertBox(Localization.Resx.YouHaveAlreadyApprovedThisRegistryThisIsStillPendingBecauseItNeedsOtherApprovals, "Warning", "");
                        // A -2 result skips this row after the warning, while the loop continues.
                        continue;
                    }

                    if (!fullyApproved)
                    {
                        // The info alert can be raised once for each partially approved row in the
                        // batch.
                        ShowAlertBox(Localization.Resx.RegistrationHasBeenApprovedSuccessfullyHoweverItStillNeedsOtherApprovalsToStayDefinitive, "Info", "");
                        if (TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels && TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsMoviments && TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalLevelUp)
                        {
                            TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "a09ef9a1-0b2a-45eb-a11d-9d55572efee1", datetime, "", "", "", "", "", id, "", "Employees/ApproveMoviments.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
                            TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "6534b33a-e945-432a-90fa-645669c3eb03", datetime, "", "", "", "", "", id, "", "Employees/ApproveMoviments.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
                        }
                    }
                    else
                    {
                        TimeTrackLogic.Logic.DbMethods.updateMovimentApproved(id, true);
                        if (TimeTrackLogic.Logic.Parameters.ParametersDto.NeedApprovedBySuperior && TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                        {
                            TimeTrackLogic.Logic.DbMethods.updateMovimentApprovedAdmin(id, true);
                        }

                        // Here tracking is checked before the recalculation, the reverse of the
                        // single-row handler's order.
                        TimeTrackLogic.Logic.Core.CheckTrackingRequests(id, "moviments", idEmployee, fullyApproved, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                        if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                        {
                            TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, datetime, datetime, true, null, null);
                        }
                        TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", datetime, "", "", "", "", "", id, Localization.Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
                        TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "9b2888f4-b719-4c9c-9201-3964eab4e3e6", datetime, "", "", "", "", "", id, Localization.Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
                    }
                }
            }

            // One reload after the whole batch, not one per row.
            loadGrid();
        } catch (Exception ex) {
            time.track.utils.Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Rejects every selected row that is in the loaded table, approved or not, following
    /// ButtonRecusar_Command step by step. It applies no self-approval, data-only or level check.
    /// </summary>
    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
    {
        try
        {
            List<object> listID = ASPxGridView1.GetSelectedFieldValues("idMoviments");
            if (listID.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            foreach (object item in listID)
            {
                DataRow[] selectedData = dtApproveMoviments.Select(string.Format("idMoviments = '{0}'", item.ToString()));
                if (selectedData.Length == 0)
                {
                    continue;
                }

                string id = item.ToString();
                string idEmployee = selectedData[0]["idEmployees"].ToString();
                // Placeholder until the row's date is read inside the logging block.
                DateTime datetime = DateTime.Now;

                //logging
                try
                {
                    string movementName = selectedData[0]["name"].ToString();
                    datetime = System.Convert.ToDateTime(selectedData[0]["date"]);
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, datetime) || (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, datetime)))
                    {
                        ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                        // A locked day skips only this row; the remaining selections are still
                        // rejected.
                        continue;
                    }

                    string c = string.Format(Shared.Rm_GetString("DeletedMoveForEmployee0WithDate1", "PT"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                    string d = string.Format(Shared.Rm_GetString("DeletedMoveForEmployee0WithDate1", "EN"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                    string g = string.Format(Shared.Rm_GetString("DeletedMoveForEmployee0WithDate1", "FR"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));
                    string i = string.Format(Shared.Rm_GetString("DeletedMoveForEmployee0WithDate1", "ES"), movementName, datetime.ToString("yyyy-MM-dd HH:mm:ss"));

                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", c, d, g, i, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
                catch (Exception ex)
                {
                    time.track.utils.Shared.Log.Error("", ex);
                }

                // As in the single-row handler, a negative result skips only the out-of-schedule
                // follow-up.
                int refused = TimeTrackLogic.Logic.DbMethods.setMovimentIgnored(id, true);
                if (refused >= 0)
                {
                    TimeTrackLogic.Logic.Core.CheckRejectedMovementsOutsideScheduleCreateMovementOnSchedule(idEmployee, id, dtApproveMoviments);
                }
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, datetime, datetime, true, null, null);
                }

                TimeTrackLogic.Logic.Core.CheckTrackingRequests(id, "moviments", idEmployee, false, true, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", datetime, "", "", "", "", "", id, Localization.Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "9b2888f4-b719-4c9c-9201-3964eab4e3e6", datetime, "", "", "", "", "", id, Localization.Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployee + "&date=" + datetime.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement);
            }

            // One reload after all selected rows are handled.
            loadGrid();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Stores the clicked movement's id in idMovimentsEdit and registers a startup script, so the
    /// browser calls the client function showPanelNew after the response loads. The fixed key keeps
    /// the script registered only once per response.
    /// </summary>
    protected void ImageButtonEditPanel_Command(object sender, CommandEventArgs e)
    {
        idMovimentsEdit = e.CommandArgument.ToString();
        ScriptManager.RegisterStartupScript(this, GetType(), "showPanelNew", "showPanelNew();", true);
    }

    /// <summary>
    /// Sets dateEmployeeEdit to the current time and registers a startup script that opens the
    /// add-movements panel on the client.
    /// </summary>
    protected void ASPxButtonNew_Click(object sender, EventArgs e)
    {
        dateEmployeeEdit = DateTime.Now;
        ScriptManager.RegisterStartupScript(this, GetType(), "showPanelAddMovements", "showPanelAddMovements();", true);
    }
}
