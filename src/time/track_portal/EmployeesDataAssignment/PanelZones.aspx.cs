/*
 * Adds the zones ticked in the grid to every employee in the session list idsValues and switches
 * off their access to all zones. The grid is bound on every request, so at save it holds the rows
 * whose selected IdZones values are read. After the loop the cached employee and department data
 * are refreshed, and then one alert reports the combined result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelZones : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees the zones ticked in the grid, which lists the zones as
        /// ZoneList reads them. A first load records a view audit.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
                AddViewPageAudit("Zones");

            BindGridView();
        }

        private void loadLanguageResources()
        {
            ConfigureGridResources(ASPxGridView1);
            ButtonSave.Text = Localization.Confirm;
        }

        private void BindGridView()
        {
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.Database.GetAllZoneDto();
            ASPxGridView1.DataBind();
        }

        /// <summary>
        /// Each selected employee no longer allows all zones and gets each ticked zone it does not
        /// have yet.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            // Each ticked row's IdZones value is parsed to a Guid; if none is ticked, the warning
            // shows and nothing changes.
            List<Guid> zones = ASPxGridView1.GetSelectedFieldValues("IdZones").Select(x => Guid.Parse(x.ToString())).ToList();
            if (zones.Count == 0)
            {
                ShowAlertBox(Localization.PleaseSelectAtLeastOneLine, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                EmployeeDto employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                employee.AllowAllZones = 0;
                // AllowAllZones is cleared and saved before the zones are added, and it stays
                // cleared even if a later add fails.
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
                List<EmployeeZoneDto> employeeZones = TimeTrackLogic.Logic.Database.GetEmployeeZoneListDto(new List<Guid> { employee.IdEmployees });
                // Only zones the employee lacks are added and none are removed: with A and B
                // already linked and B and C ticked, only C is added and A stays.
                foreach (Guid idZones in zones.Where(z => !employeeZones.Any(x => x.IdZones == z)))
                    saved &= TimeTrackLogic.Logic.Database.AddEmployeeZoneDto(new EmployeeZoneDto { IdEmployees = employee.IdEmployees, IdZones = idZones });
            }
            RefreshEmployeesDepartmentsData(true, false);

            if (saved)
                ShowAlertBox(Localization.ChangeWasSuccessful, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorMakeTheChange, AlertBoxTypes.Error, "");
        }
    }
}
