/*
 * Copies the overtime types ticked in the grid to every employee in the session list idsValues,
 * after marking that employee as having overtime types of its own. The grid is rebound on every
 * request, and ButtonSave_Click reads its selected IdTypeExtraHours values. For each employee it
 * updates the flag, loads the types the employee already holds and adds the missing ones. It then
 * refreshes the employee data once, and a single failed write makes the final alert an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils.Dtos.Helpers;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelEmployeesTypeExtraHours : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees the overtime types ticked in the grid, which lists them as
        /// EditTypeExtraHours reads them. A first load records a view audit.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
                AddViewPageAudit("OvertimesType");

            // Runs on postbacks as well, so the grid still holds its rows when the save handler
            // reads which ones are ticked.
            BindGridView();
        }

        private void loadLanguageResources()
        {
            ConfigureGridResources(ASPxGridView1);
            ButtonSave.Text = Localization.Confirm;
        }

        private void BindGridView()
        {
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.TypeExtraHours;
            ASPxGridView1.DataBind();
        }

        /// <summary>
        /// Each selected employee gets its own overtime types (DifferentTypeExtraHours): a copy of
        /// each ticked type it does not have yet, as GetEmployeeAggregateDto copies them.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            List<Guid> typesExtraHours = ASPxGridView1.GetSelectedFieldValues("IdTypeExtraHours").Select(x => Guid.Parse(x.ToString())).ToList();
            if (typesExtraHours.Count == 0)
            {
                ShowAlertBox(Localization.PleaseSelectAtLeastOneLine, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            // Each call runs even after a failure, since &= on bool does not short-circuit. Two
            // employees where the first fails still update the second, and the alert shows an
            // error.
            foreach (string idEmployees in idsValues)
            {
                EmployeeDto employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                employee.DifferentTypeExtraHours = true;
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
                List<EmployeeTypeExtraHourDto> employeeTypes = TimeTrackLogic.Logic.Database.GetEmployeeTypeExtraHourListDto(new List<Guid> { employee.IdEmployees });
                // Walks the full TypeExtraHours table rather than the ticked ids, so each added
                // row is mapped from the table's own DTO with the employee id. A ticked id the
                // table lacks is skipped. Ticked {A, B} with held {A} adds a copy of B only.
                foreach (TypeExtraHourDto type in TimeTrackLogic.Logic.AuxiliarTables.TypeExtraHours.Where(t => typesExtraHours.Contains(t.IdTypeExtraHours) && !employeeTypes.Any(x => x.IdTypeExtraHours == t.IdTypeExtraHours)))
                    saved &= TimeTrackLogic.Logic.Database.AddEmployeeTypeExtraHourDto(DtoMapper.ToEmployeeTypeExtraHourDto(type, employee.IdEmployees));
            }
            RefreshEmployeesDepartmentsData(true, false);

            if (saved)
                ShowAlertBox(Localization.ChangeWasSuccessful, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorMakeTheChange, AlertBoxTypes.Error, "");
        }
    }
}
