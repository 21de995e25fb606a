/*
 * Lists task movements in one chosen sector and lets the user start, leave or finish them from
 * buttons on the grid rows. The first request fills the sector drop-down with either all sectors
 * or only the user's own. Each consultation or selection change calls refreshData, which queries
 * the rows with a role-based filter and keeps the table in dtSectorsMovements. The row command
 * handlers look up rows in that table, act on the database and reload. HtmlRowPrepared shows only
 * the buttons that fit each row's state and colours the row.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources;
using time.track.utils;
using Localization = time.track.logic.Resources.Localization;
using Shared = time.track.logic.Shared;

namespace time.track.portal
{
    public partial class TaskManagement_SectorsMovements : BasePageExtended
    {
        /// <summary>
        /// Default caption, replaced by the localized text in loadLanguageResources on every
        /// request.
        /// </summary>
        protected string textMoviments = "Movimentos";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalMovimentsUpdate, TimeTrackLogic.fLicence.ModuleTaskManagement))
                return;

            loadLanguageResources();
            EditTask = true;
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("EditMovements");

                // The grid table is cleared on a first load, so the postback branch below binds
                // nothing until a sector is consulted.
                dtSectorsMovements = null;

                DataTable dtSectors;
                // Users allowed all sectors get every sector; others get only the sectors returned
                // for their user id.
                if (TimeTrackLogic.Logic.EmployeeDetails.User.AllSectorsAvailable)
                {
                    dtSectors = TimeTrackLogic.Logic.DbMethods.GetSectors("", -1);
                }
                else
                {
                    dtSectors = TimeTrackLogic.Logic.DbMethods.GetUsersSectors(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
                }

                ASPxComboBoxSector.TextField = "name";
                ASPxComboBoxSector.ValueField = "idSectors";
                ASPxComboBoxSector.DataSource = dtSectors;
                ASPxComboBoxSector.DataBind();

                idSectorsMovements = "";
            }
            else
            {
                // On postbacks and callbacks the grid is bound again to the last queried table, so
                // its rows exist before this request's row commands and row events run.
                if(dtSectorsMovements != null)
                {
                    ASPxGridView1.DataSource = dtSectorsMovements;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Localization.Resx.TaskManagement, "Movimentos por setores");
            SetActiveMenuItems("ParentTaskManagement", "SectorsMovements");

            ConfigureGridResources(ASPxGridView1);

            ASPxButtonConsult.Text = Localization.Resx.Consult;
            textMoviments = Localization.Resx.Movements;

            PageHeaderLabel.Text = "Movimentos por setores";
        }

        protected void ButtonConsult_Click(object sender, EventArgs e)
        {
            refreshData();
        }

        public void refreshData()
        {
            try
            {
                // Nothing is queried until a sector is chosen, and the grid keeps its previous
                // rows.
                if (ASPxComboBoxSector.Value == null) return;
                string idDepartment = "";
                string idEmployees = "";
                // Only non-admins get a filter. If OnlyIsDataBool is set, the filter is their own
                // employee id; otherwise it is their department ids. Admins pass two empty
                // strings.
                if (!TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
                {
                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) idEmployees = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
                    else idDepartment = TimeTrackLogic.Logic.EmployeeDetails.DepartmentIds;
                }

                // The result is kept in dtSectorsMovements, where the row command handlers and
                // later postbacks read it.
                dtSectorsMovements = TimeTrackLogic.Logic.DbMethods.GetTaskManagementSectorsGridInformation(ASPxComboBoxSector.Value.ToString(), idDepartment, idEmployees, ASPxCheckBoxShowMovementsDone.Checked, ASPxCheckBoxShowTasksDone.Checked);
                ASPxGridView1.DataSource = dtSectorsMovements;
                ASPxGridView1.DataBind();
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level only, and the grid keeps its old data.
                Shared.Log.Debug("Error loadData SectorsMovements: " + ex.Message, ex);
            }
        }

        protected void ImageButtonEnd_Command(object sender, CommandEventArgs e)
        {
            // CommandArgument is the row's id value, and the matching row supplies
            // idTaskManagement. When no row matches, nothing happens.
            string id = e.CommandArgument.ToString();
            DataRow[] drData = dtSectorsMovements.Select("id = '" + id + "'");
            if (drData != null && drData.Length > 0)
            {
                // Finishing is refused while the task still has open movements in the selected
                // sector.
                if(TimeTrackLogic.Logic.DbMethods.CheckIfTaskHasOpenMovements(ASPxComboBoxSector.Value.ToString(), drData[0]["idTaskManagement"].ToString()))
                {
                    ShowAlertBox("Esta tarefa ainda tem movimentos abertos, tem de os terminar primeiro!", "Warning");
                    return;
                }

                TimeTrackLogic.Logic.DbMethods.FinishTaskManagementSectors(drData[0]["idTaskManagement"].ToString(), ASPxComboBoxSector.Value.ToString());
                refreshData();
            }
        }

        protected void ImageButtonExit_Command(object sender, CommandEventArgs e)
        {
            // Here CommandArgument is used directly as the movement id, with no lookup in
            // dtSectorsMovements.
            var idTaskManagementEmployeesOrMachines = e.CommandArgument.ToString();

            // Records the exit for the current employee at the server's current time.
            TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsDone(idTaskManagementEmployeesOrMachines, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), DateTime.Now, false);

            refreshData();
        }

        protected void ImageButtonEntry_Command(object sender, CommandEventArgs e)
        {
            try
            {
                // For users limited to their own data, entry is blocked when
                // GetEmployeesBySectorAvailable returns no rows for their employee id.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    var dtEmployeeSecAvailable = TimeTrackLogic.Logic.DbMethods.GetEmployeesBySectorAvailable("", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                    if (dtEmployeeSecAvailable.Rows.Count == 0)
                    {
                        ShowAlertBox("Já tem uma tarefa iniciada, tem de registar a saída primeiro!", "Warning");
                        return;
                    }
                }

                // Stores the sector and the selected row for the panel opened by showPanel(). If
                // no row matches, drTaskManagementSectors keeps its earlier value.
                idSectorsMovements = ASPxComboBoxSector.Value.ToString();

                DataRow[] drData = dtSectorsMovements.Select(string.Format("id = '{0}'", e.CommandArgument));
                if (drData != null && drData.Length > 0)
                {
                    drTaskManagementSectors = drData[0];
                }

                // Asks the browser to open the panel once the returned page has loaded.
                ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
            }
            catch (Exception ex)
            {
                Shared.Log.Error("", ex);
            }
        }

        protected void ASPxComboBoxSector_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshData();
        }

        protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
        {
            if (e.RowType != GridViewRowType.Data)
                return;

            if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
                return;

            // All three buttons live in the template of the Editar column and are looked up once
            // per row.
            ImageButton btnEntry = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["Editar"] as GridViewDataColumn, "ImageButtonEntry");
            ImageButton btnExit = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["Editar"] as GridViewDataColumn, "ImageButtonExit");
            ImageButton btnEnd = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["Editar"] as GridViewDataColumn, "ImageButtonEnd");

            // Done rows hide every button and use #EE8371 for type 0 or #EFE15F otherwise. Open
            // type 0 rows show entry and end on #E9F4DB. Open rows of any other type show only
            // exit on #FDF5A9.
            var bgColor = "#E9F4DB";
            int type = Convert.ToInt32(e.GetValue("type"));
            if (Convert.ToBoolean(e.GetValue("done")))
            {
                btnEntry.Visible = false;
                btnEnd.Visible = false;
                btnExit.Visible = false;

                if (type == 0) bgColor = "#EE8371";
                else bgColor = "#EFE15F";
            }
            else
            {
                if (type == 0)
                {
                    btnExit.Visible = false;
                }
                else
                {
                    btnEntry.Visible = false;
                    btnEnd.Visible = false;
                    bgColor = "#FDF5A9";
                }
            }

            // The colour is written as an inline style on each cell rather than on the row.
            for (var column = 0; column < e.Row.Cells.Count; column++)
            {
                e.Row.Cells[column].Style.Add("background-color", bgColor);
            }
        }
    }
}
