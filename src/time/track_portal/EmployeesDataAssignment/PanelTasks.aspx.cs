/*
 * Limits the selected employees to a chosen set of tasks. On every request Page_Load checks access
 * against the task management module, sets the captions and rebinds the grid; it records the audit
 * only on the first load. ButtonSave_Click reads the ticked rows' ids and turns off each
 * employee's allow-all-tasks flag. It then adds only the missing task links, refreshes the
 * employee data and reports one combined result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelTasks : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees the tasks ticked in the grid, which lists them as
        /// TaskManagementList reads them. Behind the task management module, as that list is.
        /// A first load records a view audit.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // When the logic or licence is missing, the null-conditional chain yields null, and
            // that null is what ValidateUserAccess receives as the module flag.
            if (!ValidateUserAccess(null, TimeTrackLogic?.fLicence?.ModuleTaskManagement))
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
                AddViewPageAudit("Tasks");

            // This call is outside the first-load guard, so the grid has its data source again on
            // postbacks and callbacks, when ButtonSave_Click reads the selection.
            BindGridView();
        }

        private void loadLanguageResources()
        {
            ConfigureGridResources(ASPxGridView1);
            ButtonSave.Text = Localization.Confirm;
        }

        private void BindGridView()
        {
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.DbMethods.getAllTaskManagement("", false, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), true, false, false);
            ASPxGridView1.DataBind();
        }

        /// <summary>
        /// Each selected employee no longer allows all tasks and gets each ticked task it does not
        /// have yet.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            // The ids come from the idTaskManagement column and are parsed through their string
            // form. An empty selection stops here, before any employee is changed.
            List<Guid> tasks = ASPxGridView1.GetSelectedFieldValues("idTaskManagement").Select(x => Guid.Parse(x.ToString())).ToList();
            if (tasks.Count == 0)
            {
                ShowAlertBox(Localization.PleaseSelectAtLeastOneLine, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                EmployeeDto employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                // The flag is cleared before links are added, so afterwards the employee is
                // limited to its linked tasks. Links it already had are kept, because none are
                // removed.
                employee.AllowAllTasks = 0;
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
                // Existing links are read once per employee, and any ticked task already among
                // them is skipped, so saving the same selection twice adds no duplicates.
                List<EmployeeTaskManagementDto> employeeTasks = TimeTrackLogic.Logic.Database.GetEmployeeTaskManagementListDto(new List<Guid> { employee.IdEmployees });
                foreach (Guid idTaskManagement in tasks.Where(t => !employeeTasks.Any(x => x.IdTaskManagement == t)))
                    saved &= TimeTrackLogic.Logic.Database.AddEmployeeTaskManagementDto(new EmployeeTaskManagementDto { IdEmployees = employee.IdEmployees, IdTaskManagement = idTaskManagement });
            }
            // This runs once after the loop, even when some saves failed, so the employee data
            // reflects whatever was written.
            RefreshEmployeesDepartmentsData(true, false);

            if (saved)
                ShowAlertBox(Localization.ChangeWasSuccessful, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorMakeTheChange, AlertBoxTypes.Error, "");
        }
    }
}
