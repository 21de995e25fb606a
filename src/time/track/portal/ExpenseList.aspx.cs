/*
 * Lists expenses for a chosen set of employees and date range, and lets users approve, reject or
 * edit the payment fields of each one. The query result is kept in session state, so each request
 * rebinds the grid from that cached list, and only GetTable reloads it from the database using the
 * date pickers, the employee selection and the radio filter. Row rendering picks a status image
 * for each row and decides whether the approve and reject buttons appear. UpdateStatus writes the
 * status change, an approval record and an alert, then reloads the table. Inline grid edits are
 * written straight to the database and to the cached row, and the grid's own update is cancelled.
 */
using DevExpress.Web;
using DevExpress.Web.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track.portal
{
    public partial class ExpenseList : BasePageExtended
    {
        /// <summary>
        /// Shared by BindGridView, GetTable and RowUpdating; it holds whatever GetTable last stored
        /// in this session, or null if it has stored nothing, in which case the grid binds to null.
        /// </summary>
        public List<ExpenseWithApprovalsDto> ExpenseWithApprovalsList
        {
            get => (List<ExpenseWithApprovalsDto>)Session["ExpenseWithApprovalsList"];
            set => Session.Add("ExpenseWithApprovalsList", value);
        }
        private void Page_Load(object sender, EventArgs e)
        {
            // When the access check fails, the method returns before anything is loaded or bound.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalExpensesList))
                return;
            // One-time setup runs only on the first request, so that on postbacks and callbacks
            // InitData does not overwrite the dates the user has picked.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Expenses");

                loadLanguageResources();

                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalExpensesCreate)) ASPxButtonNew.Visible = false;

                InitData();
            }

            // The grid is rebound on every request, callbacks included, so paging, editing and
            // template events have rows to work on; the data comes from the session list, not the
            // database.
            BindGridView();
        }
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, "Despesas");
            SetActiveMenuItems("ParentEmployees", "Expenses");
            PageHeaderLabel.Text = "Despesas";
            ASPxLabel3.Text = Resx.Departments + ":";
            ASPxLabelStartDate.Text = Resx.StartDate + ":";
            ASPxLabelEndDate.Text = Resx.EndDate + ":";
            ASPxButtonConsult.Text = Resx.Consult;
            // Passes the update and approve function ids to the grid setup; the two nulls fill the
            // parameters between them.
            ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalExpensesUpdate, null, null, Oids.idFunctionstimetrackPortalExpensesApprove);

        }
        private void BindGridView()
        {
            ASPxGridView1.DataSource = ExpenseWithApprovalsList;
            ASPxGridView1.DataBind();
        }
        /// <summary>
        /// Saves the chosen dates back on EmployeeDetails so that InitData restores them the next
        /// time the page opens. Users whose role has OnlyIsDataBool set use their own
        /// IdEmployeeList; all other users use the nodes checked in SelectionTree.
        /// </summary>
        private void GetTable()
        {
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEditStartDate.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEditEndDate.Date;

            List<Guid> idEmployeeList = TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool ? TimeTrackLogic.Logic.EmployeeDetails.IdEmployeeList : SelectionTree.GetSelectedNodes();

            // An empty selection leaves the previous session list in place and returns without
            // rebinding.
            if (idEmployeeList.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            // The start date is cut to midnight by .Date and the end date goes through
            // SharedUtils.GetEndDay. The radio value is converted to an int filter, and
            // Convert.ToInt32 turns a null value into 0.
            ExpenseWithApprovalsList = TimeTrackLogic.Logic.Database.GetExpenseListDto(idEmployeeList, ASPxDateEditStartDate.Date.Date, SharedUtils.GetEndDay(ASPxDateEditEndDate.Date), Convert.ToInt32(ASPxRadioButtonList.Value));
            // An empty result is still stored and bound, so the grid clears as well as showing the
            // info alert.
            if (ExpenseWithApprovalsList.Count == 0)
            {
                ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info", "");
            }
            BindGridView();
        }
        private void InitData()
        {
            // The department tree and its label are hidden for OnlyIsDataBool users because
            // GetTable ignores the tree for them.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                ASPxLabel3.Visible = false;
                SelectionTree.DdNodes.Visible = false;
            }

            ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

        }
        /// <summary>
        /// For each data row, hides all three status images and then shows one based on Status: 0,
        /// 1 or 2, and none for any other value. The approve and reject buttons are shown only on
        /// pending rows this user may approve. Exceptions are logged and swallowed, so one bad row
        /// does not stop the rendering.
        /// </summary>
        protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
        {
            try
            {
                if (TimeTrackLogic == null) return;


                if (e.RowType != DevExpress.Web.GridViewRowType.Data) return;


                // The status images are looked up with no column, while the buttons are looked up
                // in the "ApproveReject" column; only the buttons are null-checked further down.
                var grid = sender as ASPxGridView;
                System.Web.UI.WebControls.Image imNotApproved =
                    (System.Web.UI.WebControls.Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
                System.Web.UI.WebControls.Image imApproved =
                    (System.Web.UI.WebControls.Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");
                System.Web.UI.WebControls.Image imPending =
                    (System.Web.UI.WebControls.Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImagePending");

                System.Web.UI.WebControls.ImageButton imbApprove = (System.Web.UI.WebControls.ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["ApproveReject"] as DevExpress.Web.GridViewDataColumn, "ButtonAprovar");
                System.Web.UI.WebControls.ImageButton imbReject = (System.Web.UI.WebControls.ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["ApproveReject"] as DevExpress.Web.GridViewDataColumn, "ButtonRecusar");

                bool isSuperior = false;
                imPending.Visible = false;
                imNotApproved.Visible = false;
                imApproved.Visible = false;


                // These null checks guard the role and subordinate lookups below; by this point
                // all images are already hidden.
                if (e.RowType != DevExpress.Web.GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
                    return;

                var status = Convert.ToInt32(e.GetValue("Status"));

                if (status == 0)
                {
                    imPending.Visible = true;
                    Guid idEmployees = Guid.Parse((e.GetValue("IdEmployees")).ToString());
                    int approvalLevel = Convert.ToInt32(e.GetValue("ApprovalLevel"));
                    // Admins may act on any pending row. Other users who are not OnlyIsDataBool
                    // need the employee in their subordinate list with TypeOfLevel containing "3"
                    // and Level greater than the row's ApprovalLevel. For example, Level 2 against
                    // ApprovalLevel 1 shows the buttons, but Level 1 against ApprovalLevel 1 does
                    // not.
                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
                    {
                        isSuperior = true;
                    }
                    else if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                    {
                        EmployeeSuperiorDto teamEmployee = TimeTrackLogic.Logic.EmployeeDetails.EmployeeSubordinatesList.FirstOrDefault(x => x.IdEmployees == idEmployees);
                        if (teamEmployee != null && teamEmployee.TypeOfLevel.Contains("3") && (teamEmployee.Level > approvalLevel))
                        {
                            isSuperior = true;
                        }
                    }
                }
                else if (status == 1)
                {
                    imApproved.Visible = true;
                }
                else if (status == 2)
                {
                    imNotApproved.Visible = true;
                }

                // On approved or rejected rows isSuperior stays false, so the buttons are hidden.
                if (imbApprove != null) imbApprove.Visible = isSuperior;
                if (imbReject != null) imbReject.Visible = isSuperior;
            }
            catch (Exception exc)
            {
                Log.Error("error in ASPxGridView1_HtmlRowCreated:  " + exc.Message, exc);
            }
        }
        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            // Equal dates pass this check; only a start date after the end date is refused.
            if (ASPxDateEditStartDate.Date > ASPxDateEditEndDate.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            GetTable();
        }
        protected void ASPxButtonNew_Click(object sender, EventArgs e)
        {
            Page.Response.Redirect("ExpenseDetails.aspx");
        }
        protected void ImageButtonEdit_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // The command argument is appended to the query string as it is, and the details page
            // reads it as the expense id.
            string lineId = e.CommandArgument.ToString();
            Response.Redirect("ExpenseDetails.aspx?id=" + lineId);
        }
        protected void ButtonAprovar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // Status code 1 means approve; ButtonRecusar_Command below sends 2 for reject.
            UpdateStatus(Guid.Parse(e.CommandArgument.ToString()), 1);
        }
        protected void ButtonRecusar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            UpdateStatus(Guid.Parse(e.CommandArgument.ToString()), 2);
        }
        /// <summary>
        /// Loads a fresh copy of the expense; if none is found, it only reloads the table. Every
        /// path that reaches the end adds an approval history row with the acting employee, the
        /// outcome and ApprovalLevel as the branches left it, and then reloads the grid.
        /// </summary>
        private void UpdateStatus(Guid id, int status)
        {
            ExpenseDto expense = TimeTrackLogic.Logic.Database.GetExpenseDto(id);
            if (expense != null)
            {
                if (status == 1)
                {
                    // Records the approval through AddOrUpdateApprovals before any status change,
                    // passing whether the expense is already at status 1.
                    TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("expenses", expense.Id.ToString(), TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), expense.IdEmployees.ToString(), expense.Status == 1, true);

                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
                    {
                        int approvalLevel = 1;
                        // The level of the last entry in this type-"3" superior list is taken as
                        // the level at which approval is final; if the list is empty, the admin
                        // approval is saved at level 1.
                        var superiorAux = TimeTrackLogic.Logic.Database.GetEmployeeSuperiorListDtoByEmployeeAndType(expense.IdEmployees, "3").LastOrDefault();
                        if (superiorAux != null)
                        {
                            approvalLevel = superiorAux.Level;
                        }

                        expense.Status = 1;
                        expense.ApprovalLevel = approvalLevel;
                        TimeTrackLogic.Logic.Database.UpdateExpenseDto(expense);
                        TimeTrackLogic.Logic.Core.needToSendAlert(expense.IdEmployees.ToString(), "08d8268f-7d1f-4cc5-9380-0238302a9f48", DateTime.Now, "", "", "", "", "", expense.Id.ToString(), Resx.Approved, "", "", TimeTrackLogic.PortalUrl, "", "", -1);

                    }
                    else
                    {
                        EmployeeSuperiorDto teamEmployee = TimeTrackLogic.Logic.EmployeeDetails.EmployeeSubordinatesList.FirstOrDefault(x => x.IdEmployees == expense.IdEmployees);
                        if (teamEmployee != null && teamEmployee.TypeOfLevel.Contains("3"))
                        {
                            // ApprovalLevel moves to the approver's Level whether or not approval
                            // becomes final here.
                            expense.ApprovalLevel = teamEmployee.Level;
                            var superiorAux = TimeTrackLogic.Logic.Database.GetEmployeeSuperiorListDtoByEmployeeAndType(expense.IdEmployees, "3").LastOrDefault();
                            if (superiorAux != null)
                            {
                                // For example, if the last superior has Level 3 and the approver
                                // has Level 2, the expense stays pending and an alert carries
                                // level 2; an approver at Level 3 marks it approved. If there is
                                // no superior entry, only the level is saved and no alert is sent.
                                if (superiorAux.Level <= teamEmployee.Level)
                                {
                                    expense.Status = 1;
                                    TimeTrackLogic.Logic.Core.needToSendAlert(expense.IdEmployees.ToString(), "08d8268f-7d1f-4cc5-9380-0238302a9f48", DateTime.Now, "", "", "", "", "", expense.Id.ToString(), Resx.Approved, "", "", TimeTrackLogic.PortalUrl, "", "", -1);
                                }
                                else
                                {
                                    TimeTrackLogic.Logic.Core.needToSendAlert(expense.IdEmployees.ToString(), "08d8268f-7d1f-4cc5-9380-0238302a9f47", DateTime.Now, "", "", "", "", "", expense.Id.ToString(), Resx.Approved, "", "", TimeTrackLogic.PortalUrl, "", "", expense.ApprovalLevel);
                                }
                            }
                            TimeTrackLogic.Logic.Database.UpdateExpenseDto(expense);
                        }
                    }
                }
                else
                {
                    // Rejection follows the same permission rule as the row buttons, except for
                    // the level comparison. A user who does not qualify gets a reload with nothing
                    // written; otherwise the status becomes 2 and ApprovalLevel is left unchanged.
                    EmployeeSuperiorDto teamEmployee = TimeTrackLogic.Logic.EmployeeDetails.EmployeeSubordinatesList.FirstOrDefault(x => x.IdEmployees == expense.IdEmployees);
                    if (!TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin && (teamEmployee == null || !teamEmployee.TypeOfLevel.Contains("3")))
                    {
                        GetTable();
                        return;
                    }
                    expense.Status = 2;
                    TimeTrackLogic.Logic.Database.UpdateExpenseDto(expense);
                    TimeTrackLogic.Logic.Core.needToSendAlert(expense.IdEmployees.ToString(), "08d8268f-7d1f-4cc5-9380-0238302a9f48", DateTime.Now, "", "", "", "", "", expense.Id.ToString(), Resx.Rejected, "", "", TimeTrackLogic.PortalUrl, "", "", -1);
                }
                var expenseApproval = new ExpenseApprovalDto()
                {
                    IdExpenses = expense.Id,
                    IdEmployees = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees,
                    ApprovalStatus = status == 1,
                    ApprovalDate = DateTime.Now,
                    ApprovalLevel = expense.ApprovalLevel
                };
                TimeTrackLogic.Logic.Database.AddExpenseApprovalDto(expenseApproval);
            }

            // Reloads from the database so the grid shows the new status; GetTable applies its
            // empty-selection check again.
            GetTable();

        }
        /// <summary>
        /// Compares each edited field with the cached row, and a null new value keeps the old one.
        /// Only when something changed is the expense reloaded, the three fields written and the
        /// cached row updated, so the next bind shows the new values without a query.
        /// </summary>
        protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
        {
            // The grid key field is IdExpenses.
            Guid idExpense = Guid.Parse(e.Keys["IdExpenses"].ToString());
            var expenseDto = ExpenseWithApprovalsList.FirstOrDefault(x => x.IdExpenses == idExpense);
            if (expenseDto != null)
            {
                bool updateExpense = false;
                var approvedValue = expenseDto.ApprovedValue;
                var expectedPaymentDate = expenseDto.ExpectedPaymentDate;
                var paid = expenseDto.Paid;

                if (e.NewValues["ApprovedValue"] != null)
                {
                    var approvedValueAux = Convert.ToDecimal(e.NewValues["ApprovedValue"]);
                    if (approvedValueAux != approvedValue)
                    {
                        updateExpense = true;
                        approvedValue = approvedValueAux;
                    }

                }

                if (e.NewValues["ExpectedPaymentDate"] != null)
                {
                    var expectedPaymentDateAux = Convert.ToDateTime(e.NewValues["ExpectedPaymentDate"]);
                    if (expectedPaymentDateAux != expectedPaymentDate)
                    {
                        updateExpense = true;
                        expectedPaymentDate = expectedPaymentDateAux;
                    }
                }

                if (e.NewValues["Paid"] != null)
                {
                    var paidAux = Convert.ToBoolean(e.NewValues["Paid"]);
                    if (paidAux != paid)
                    {
                        updateExpense = true;
                        paid = paidAux;
                    }
                }

                if (updateExpense)
                {
                    var expense = TimeTrackLogic.Logic.Database.GetExpenseDto(idExpense);
                    expense.ExpectedPaymentDate = expectedPaymentDate;
                    expense.ApprovedValue = approvedValue;
                    expense.Paid = paid;
                    TimeTrackLogic.Logic.Database.UpdateExpenseDto(expense);
                    expenseDto.ApprovedValue = approvedValue;
                    expenseDto.ExpectedPaymentDate = expectedPaymentDate;
                    expenseDto.Paid = paid;
                }
            }

            // Cancelling stops the grid from running its own data-source update, and CancelEdit
            // closes the editor.
            e.Cancel = true;
            ASPxGridView1.CancelEdit();
        }


        protected void ASPxGridView1_StartRowEditing(object sender, DevExpress.Web.Data.ASPxStartRowEditingEventArgs e)
        {
            // Rejected rows (Status 2, compared as a string) cannot enter edit mode.
            var value = ((ASPxGridView)sender).GetRowValuesByKeyValue(e.EditingKeyValue, "Status");

            if (value != null && value.ToString() == "2")
            {
                e.Cancel = true;
            }
        }

        protected void ASPxGridView1_HtmlDataCellPrepared(object sender, ASPxGridViewTableDataCellEventArgs e)
        {
            if (e.DataColumn.FieldName == "Approvals")
            {
                // The text is HTML-encoded before newlines become <br>, so those breaks are the
                // only markup that renders.
                e.Cell.Text = HttpUtility.HtmlEncode(e.CellValue.ToString()).Replace("\n", "<br>");

            }
        }
    }
}
