/*
 * Adds the document types ticked in the grid to every employee whose id is in the session list
 * idsValues. Page_Load checks access, sets the texts and binds the grid on each request.
 * ButtonSave_Click then clears each employee's allow-all flag, adds only the types that employee
 * lacks, and refreshes the employee data once at the end. A failed write turns the shared saved
 * flag false, but the loop still goes on through the other employees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelDocumentsType : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees the types of documents ticked in the grid, which lists them
        /// as DocumentsTypeList reads them. A first load records a view audit.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
                AddViewPageAudit("TypeOfDocuments");

            // Bound on postbacks too, not only on the first load, so the grid has its rows when
            // ButtonSave_Click asks it for the selected Id values.
            BindGridView();
        }

        private void loadLanguageResources()
        {
            ConfigureGridResources(ASPxGridView1);
            ButtonSave.Text = Localization.Confirm;
        }

        private void BindGridView()
        {
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.DocumentTypes;
            ASPxGridView1.DataBind();
        }

        /// <summary>
        /// Each selected employee no longer allows all types of documents and gets each ticked type
        /// it does not have yet.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            List<Guid> documentsTypes = ASPxGridView1.GetSelectedFieldValues("Id").Select(x => Guid.Parse(x.ToString())).ToList();
            if (documentsTypes.Count == 0)
            {
                ShowAlertBox(Localization.PleaseSelectAtLeastOneLine, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            // saved &= still makes the call after an earlier failure, because & does not
            // short-circuit. An empty idsValues list writes nothing and still reports success.
            foreach (string idEmployees in idsValues)
            {
                EmployeeDto employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                employee.AllowAllDocumentsType = false;
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
                List<EmployeeDocumentTypeDto> employeeDocumentsTypes = TimeTrackLogic.Logic.Database.GetEmployeeDocumentTypeListDto(new List<Guid> { employee.IdEmployees });
                // Only ticked types the employee lacks are added, and types it already holds stay,
                // ticked or not. For example, ticked {A, B} with held {B, C} adds A alone.
                foreach (Guid idDocumentsType in documentsTypes.Where(d => !employeeDocumentsTypes.Any(x => x.IdDocumentsType == d)))
                    saved &= TimeTrackLogic.Logic.Database.AddEmployeeDocumentTypeDto(new EmployeeDocumentTypeDto { IdEmployees = employee.IdEmployees, IdDocumentsType = idDocumentsType });
            }
            RefreshEmployeesDepartmentsData(true, false);

            if (saved)
                ShowAlertBox(Localization.ChangeWasSuccessful, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorMakeTheChange, AlertBoxTypes.Error, "");
        }
    }
}
