/*
 * Lists employees in a DevExpress grid and lets the user enable or disable them, subject to an
 * approval check. Page_Load fills the list once through RefreshGridView, which picks the active or
 * inactive list by the checkbox and narrows it to the departments chosen in the selection tree,
 * then stores it in session. Later postbacks and callbacks just rebind the grid from that session
 * copy, while the Consult button and the checkbox rebuild it. Row and button events show either
 * the enable or the disable control, depending on which list is shown. A custom button callback
 * either applies the change at once or files a pending "deleteEmployee" approval.
 */
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static time.track.utils.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using DevExpress.Utils;
using DevExpress.Web;
using System.Web.UI.WebControls;

namespace time.track.portal
{
    public partial class EmployeeList : BasePageExtended
    {
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected DevExpress.Web.ASPxImage PageHeaderImage;
        protected DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected DevExpress.Web.ASPxButton ASPxButtonNew;
        protected DevExpress.Web.ASPxButton ASPxButtonConsult;
        protected DevExpress.Web.ASPxLabel ASPxLabelDepartment;
        protected SelectionTree SelectionTree;
        protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxDisable;
        protected DevExpress.Web.ASPxGridView ASPxGridView1;
        /// <summary>
        /// These two command buttons are shown alternately by ASPxGridView1_CustomButtonInitialize,
        /// according to ASPxCheckBoxDisable.
        /// </summary>
        protected DevExpress.Web.GridViewCommandColumnCustomButton processOnServerCustomButtonEnable;
        protected DevExpress.Web.GridViewCommandColumnCustomButton processOnServerCustomButtonDisable;
        protected DevExpress.Web.GridViewCommandColumnCustomButton editButton;
        protected GenericExport btnExport;

        /// <summary>
        /// The filtered list is kept in session so postbacks and callbacks can rebind the grid
        /// without reloading it; the getter returns null until RefreshGridView has stored a list.
        /// </summary>
        public List<EmployeeAggregateDto> EmployeeListEmployees
        {
            set
            {
                Session.Add("EmployeeListEmployees", value);
            }
            get
            {
                return (List<EmployeeAggregateDto>)Session["EmployeeListEmployees"];
            }
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Returns before any text, audit or data is set when ValidateUserAccess fails for the
            // read function.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalEmployeesRead))
            {
                return;
            }

            // Configurar terminologias da página
            loadLanguageResources();

            // Only the first request audits the view, hides columns and queries the lists;
            // postbacks and grid callbacks rebind from session so the grid has its rows before
            // handlers such as ASPxButtonConsult_Click rebuild them.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("EmployeesList");

                ConfigureButtonVisibility(ASPxButtonNew, "6ed1555a-481d-41e7-aee1-a5eea3c4b135");

                // Verifica se o acesso à marca está ativo para ocultar ou exibir a coluna rhEmployeeNumber
                if (TimeTrackLogic.AccessBrand)
                {
                    ASPxGridView1.Columns["rhEmployeeNumber"].Visible = false;
                    ASPxGridView1.Columns["city"].Visible = false;
                    ASPxGridView1.Columns["scale"].Visible = false;
                }

                // Atualizar fonte de dados e exibir
                RefreshGridView();
            }
            else
            {
                // Atualizar fonte de dados e exibir
                BindGridView();
            }
            // Enviar url da página de destino
            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "EmployeeDetails.aspx?idEmployee=";
        }

        private void loadLanguageResources()
        {
            // Atualizar o nome e url da página corrente da localização
            UpdateBreadcrumbText(Resx.Employees, Resx.Employees);
            SetActiveMenuItems("ParentEmployees", "Employees");

            ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalEmployeesUpdate);

            // Textos do ASPxLabel
            PageHeaderLabel.Text = Resx.Employees;
            ASPxLabelDepartment.Text = Resx.Department + ":";
            // Textos dos botões
            ASPxButtonNew.Text = Resx.New;
            ASPxCheckBoxDisable.Text = Resx.ShowInactiveUsers;
            ASPxButtonConsult.Text = Resx.Consult;
        }

        private void BindGridView()
        {
            // Atualizar fonte de dados e exibir
            ASPxGridView1.DataSource = EmployeeListEmployees;
            ASPxGridView1.DataBind();
        }

        private void RefreshGridView()
        {
            // Checked means inactive employees are shown: checked gives EmployeeDisabledList,
            // unchecked EmployeeEnabledList.
            EmployeeListEmployees = ASPxCheckBoxDisable.Checked
                ? TimeTrackLogic.Logic.EmployeeDetails.EmployeeDisabledList
                : TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList;

            // Recupera todos os departamentos selecionados
            var selectedDepartments = GetSelectedItems(SelectionTree.TreeDeps, utils.Enums.TreeChildType.Department);

            // With no department selected the whole list stays; otherwise only employees of a
            // selected department remain. For example, with departments A and B selected, an
            // employee of A is kept, while one of C or one with no department is dropped.
            if (selectedDepartments.Count > 0)
            {
                // Cria um HashSet com os Ids dos departamentos selecionados para consulta eficiente
                var selectedDepartmentIds = selectedDepartments.Select(d => d.Id).ToHashSet();

                EmployeeListEmployees = EmployeeListEmployees
                    .Where(x => x.Department != null && selectedDepartmentIds.Contains(x.Department.IdDepartment))
                    .ToList();
            }

            // Atualizar fonte de dados e exibir
            BindGridView();
        }

        protected void ButtonNew_Click(object sender, EventArgs e)
        {
            // Opens the details page without the idEmployee parameter, unlike the edit URL sent to
            // the client.
            Page.Response.Redirect("EmployeeDetails.aspx");
        }

        protected void ASPxCheckBoxDisable_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGridView();
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            RefreshGridView();
        }

        protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
        {
            try
            {
                // Rows are left unchanged unless the user holds the update function and the row is
                // a data row; other row types are skipped.
                if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || !TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalEmployeesUpdate) || e.RowType != GridViewRowType.Data)
                    return;

                var enableDisableColumn = ASPxGridView1?.Columns["EnableDisable"] as GridViewDataColumn;
                if (enableDisableColumn == null) return;

                // Checked (inactive list) shows ImageButtonEnable and hides ImageButtonDisable,
                // and unchecked does the reverse, so each row offers only the action that changes
                // its state.
                bool showEnableCheckBox = ASPxCheckBoxDisable?.Checked ?? false;

                var buttonEnable = ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, enableDisableColumn, "ImageButtonEnable") as System.Web.UI.WebControls.ImageButton;
                if (buttonEnable != null)
                    buttonEnable.Visible = showEnableCheckBox;

                var buttonDisable = ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, enableDisableColumn, "ImageButtonDisable") as System.Web.UI.WebControls.ImageButton;
                if (buttonDisable != null)
                    buttonDisable.Visible = !showEnableCheckBox;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so that a failure in one row does not stop the
                // grid from rendering.
                Log.Error("", ex);
            }
        }

        protected void ASPxGridView1_CustomButtonInitialize(object sender, ASPxGridViewCustomButtonEventArgs e)
        {
            try
            {
                bool show = ASPxCheckBoxDisable?.Checked ?? false;

                // Any other button ID, such as the edit button, keeps its default visibility.
                if (e.ButtonID == "processOnServerCustomButtonEnable")
                {
                    e.Visible = show ? DefaultBoolean.True : DefaultBoolean.False;
                }
                else if (e.ButtonID == "processOnServerCustomButtonDisable")
                {
                    e.Visible = show ? DefaultBoolean.False : DefaultBoolean.True;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Erro em CustomButtonInitialize", ex);
            }
        }

        protected void ASPxGridView1_CustomButtonCallback(object sender, ASPxGridViewCustomButtonCallbackEventArgs e)
        {
            // Checked means the grid lists inactive employees, so the approved path sets Enable to
            // true to reactivate, and with the checkbox clear sets it to false to deactivate.
            var disable = ASPxCheckBoxDisable.Checked;
            // GetRowValues with a single field name returns that field's value, which is cast to
            // Guid.
            Guid id = (Guid)ASPxGridView1.GetRowValues(e.VisibleIndex, new string[] { "IdEmployees" });
            // The employee is looked up in the full EmployeeList, not in the filtered session
            // list; if none matches, the callback does nothing.
            var employee = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees == id);

            if(employee != null)
            {
                if (CheckApproval(id))
                {
                    employee.Employee.Enable = disable;
                    TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee.Employee);

                    ShowAlertBox(disable ? Resx.EmployeeSuccessfullyActivated : Resx.EmployeeDisableSuccessfully, "Success", "");
                    // After saving, department data is refreshed and the grid is rebuilt with the
                    // current checkbox state and department filter.
                    RefreshEmployeesDepartmentsData(true, false);
                    RefreshGridView();
                }
                else
                {
                    // This step runs when approval is still required. The record keeps its state
                    // (an active one stays enabled, an inactive one disabled) and is marked with
                    // approval type 3. The actual change is filed as a pending "deleteEmployee"
                    // approval request instead of being applied.
                    employee.Employee.TypeOfApproval = 3;
                    employee.Employee.Enable = !disable;

                    TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee.Employee);
                    // The pending request passes the target id twice, together with the current
                    // user's employee id; CheckTrackingRequests receives the same ids.
                    TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("deleteEmployee", id, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees, id, true, true);
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(id, "deleteEmployee", id, true, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees);
                }
            }
        }

        /// <summary>
        /// Returns true at once when the current user has AdminApprovalBool; otherwise
        /// Core.CheckApprovedOrNot decides for the "deleteEmployee" request, given the user's
        /// AutomaticApproval flag.
        /// </summary>
        private bool CheckApproval(Guid idEmployees)
        {
            return TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool ? true : TimeTrackLogic.Logic.Core.CheckApprovedOrNot("deleteEmployee", idEmployees, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees, idEmployees, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, false, true);
        }

    }
}
