/*
 * Lists employees with their superiors, or only the employees without one, for an employee
 * selection in a grid keyed by number. Page_Load checks access and sets the texts. On the first
 * request only, it writes a page-view audit, clears dtSuperior and hides the selector parts for
 * roles limited to their own data. It then binds the grid to dtSuperior on every request. The
 * Consult button writes an audit with the selector's text and calls GetTable. GetTable builds the
 * employee list, picks the query from the checkbox, rebinds the grid and alerts when no rows come
 * back.
 */
using System;
using DevExpress.Web;
using log4net;
using time.track.logic.Resources.Localization;
using time.track.utils;

namespace time.track
{
    public partial class ReportEmployeesSuperior : BasePageExtended
    {
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
            {
                return;
            }
            //Load language resources into variables
            loadLanguageResources();

            /* Caso seja primeira vez que esta página carrega */
            if (!IsCallback && !IsPostBack)
            {
                String opPortuguese = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("Leadership", "PT"));
                String opEnglish = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("Leadership", "EN"));
                String opFrench = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("Leadership", "FR"));
                String opSpanish = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("Leadership", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", opPortuguese, opEnglish, opFrench, opSpanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                
                // dtSuperior starts empty, so the grid shows no rows until Consult is pressed.
                dtSuperior = null;
                
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // Only the dropdown and its label are hidden here. GetTable ignores the tree
                    // for these roles anyway.
                    SelectionTree.DdNodes.Visible = false;
                    ASPxLabelDepartamento.Visible = false;
                }
            }
            // Runs on every request, before any click handler, so it binds whatever dtSuperior
            // holds at this point.
            ASPxGridView1.KeyFieldName = "number";
            ASPxGridView1.DataSource = dtSuperior;
            ASPxGridView1.DataBind();
            
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.Leadership);

            // Setar a página atual com o item de menu ativo :
            SetActiveMenuItems("ParentEmployees", "Leadership");

            // Configurar rapidamente o grid com os textos de rodapé e no-data-to-display:
            ConfigureGridResources(ASPxGridView1);

            //Atualizar página conforme linguagem:
            PageHeaderLabel.Text = Resx.Leadership;
            // Runs on every request so the labels, button and checkbox texts follow the current
            // language.
            ASPxLabelDepartamento.Text = Resx.Employees + ":";
            ASPxButton2.Text = Resx.Consult;
            ASPxCheckBoxShowEmployeesWithoutSuperior.Text = Resx.EmployeesWithoutChef;
        }
        
        protected void ASPxCheckBoxFilter_CheckedChanged(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Loads the rows for the current selection and checkbox state into dtSuperior and binds
        /// the grid.
        /// </summary>
        public void GetTable()
        {

            // Cleared first, so an early return or a failed query leaves dtSuperior null.
            dtSuperior = null;
            
            string listEmployeesSelected = "";
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                // A restricted role queries only its own employee id, wrapped in single quotes.
                listEmployeesSelected = "'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'";
            }
            else
            {
                //Atualizar seleção do TreeView com os itens aplicáveis:
                listEmployeesSelected = SelectionTree.GetSelectedIdEmployeesList();
                //Procura se existe algum colaborador selecionado
                if (listEmployeesSelected == "")
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    // This return skips the rebinding below, so the grid keeps the binding
                    // Page_Load made earlier in this request.
                    return;
                }
            }

            try
            {
                if (listEmployeesSelected != "")
                {
                    // When checked, the list goes to GetAllEmployeeWithoutSuperior. Otherwise it
                    // goes to GetAllEmployeeSuperior, with the same employee list either way.
                    if (ASPxCheckBoxShowEmployeesWithoutSuperior.Checked)
                    {
                        dtSuperior = TimeTrackLogic.Logic.DbMethods.GetAllEmployeeWithoutSuperior(listEmployeesSelected);
                        
                    }
                    else
                    {
                        dtSuperior = TimeTrackLogic.Logic.DbMethods.GetAllEmployeeSuperior(listEmployeesSelected);
                    }
                    
                }

                // Runs after the query so the grid shows the new rows in the same postback.
                ASPxGridView1.DataSource = dtSuperior;
                ASPxGridView1.KeyFieldName = "number";
                ASPxGridView1.DataBind();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and the check below then finds dtSuperior null.
                time.track.utils.Shared.Log.Error("", ex);
            }

            //Se na tabela não estiver dados então devolve esta mensagem 
            if (dtSuperior == null || dtSuperior.Rows.Count == 0)
            {
                // Shown both for an empty result and after a caught error.
                ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
            }
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            // The third format argument is the selector dropdown's text, so the audit records what
            // was selected when Consult was pressed.
            String opPortuguese = String.Format(time.track.logic.Shared.Rm_GetString("ConsultaContacts", "PT"), time.track.logic.Shared.Rm_GetString("Leadership", "PT"), SelectionTree.DdNodes.Text);
            String opEnglish = String.Format(time.track.logic.Shared.Rm_GetString("ConsultaContacts", "EN"), time.track.logic.Shared.Rm_GetString("Leadership", "EN"), SelectionTree.DdNodes.Text);
            String opFrench = String.Format(time.track.logic.Shared.Rm_GetString("ConsultaContacts", "FR"), time.track.logic.Shared.Rm_GetString("Leadership", "FR"), SelectionTree.DdNodes.Text);
            String opSpanish = String.Format(time.track.logic.Shared.Rm_GetString("ConsultaContacts", "ES"), time.track.logic.Shared.Rm_GetString("Leadership", "ES"), SelectionTree.DdNodes.Text);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", opPortuguese, opEnglish, opFrench, opSpanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            // The audit is written before GetTable, so it is recorded even when the selection is
            // empty and no query runs.
            GetTable();
        }
    }
}
