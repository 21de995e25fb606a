/*
 * Maintains the list of expense types through grid insert, edit and row delete, plus a bulk delete
 * of the selected rows. Each handler writes to the database and applies the same change to the
 * in-memory AuxiliarTables.ExpenseTypes list, which is the grid's data source. It then cancels the
 * grid's own operation and rebinds, so the grid always shows that list.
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
    public partial class AuxiliaryTables_ExpenseTypes : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Errors during load are logged and not rethrown, and the grid is bound on every
            // request.
            try
            {
                if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalExpensesType))
                    return;

                if ((!IsCallback && !IsPostBack))
                {
                    AddViewPageAudit("ExpenseTypes");

                    loadLanguageResources();
                }

                BindGridView();
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
            }
        }
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, "Tipos de despesa");
            SetActiveMenuItems("ParentEmployees", "ExpenseTypes");
            PageHeaderLabel.Text = "Tipos de despesa";
            ConfigureGridResources(ASPxGridView1);
        }
        private void BindGridView()
        {
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.ExpenseTypes;
            ASPxGridView1.DataBind();
        }
        protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
        {
            var objToAdd = new ExpenseTypeDto()
            {
                Name = e.NewValues["Name"].ToString()
            };
            // The object is added to the cached list after the database call, so it keeps whatever
            // Id AddExpenseTypeDto leaves on it.
            TimeTrackLogic.Logic.Database.AddExpenseTypeDto(objToAdd);
            TimeTrackLogic.Logic.AuxiliarTables.ExpenseTypes.Add(objToAdd);

            // Cancelling stops the grid from inserting again through its data source; CancelEdit
            // closes the new-row editor.
            e.Cancel = true;
            ASPxGridView1.CancelEdit();
            BindGridView();
        }
        protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
        {
            var idToDelete = (Guid)e.Keys["Id"];
            // Deletes only when the id is in the cached list; unknown ids are skipped without a
            // message.
            var dtoToDelete = TimeTrackLogic.Logic.AuxiliarTables.ExpenseTypes.FirstOrDefault(x => x.Id == idToDelete);
            if (dtoToDelete != null)
            {
                TimeTrackLogic.Logic.Database.DeleteExpenseTypeDto(idToDelete);
                TimeTrackLogic.Logic.AuxiliarTables.ExpenseTypes.Remove(dtoToDelete);
            }
            e.Cancel = true;
            BindGridView();
        }
        protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
        {
            var id = (Guid)e.Keys["Id"];
            var objToEdit = TimeTrackLogic.Logic.AuxiliarTables.ExpenseTypes.FirstOrDefault(x => x.Id == id);
            if (objToEdit != null)
            {
                // The cached object itself is changed and then saved, so the list and the database
                // hold the same name.
                objToEdit.Name = e.NewValues["Name"].ToString();
                TimeTrackLogic.Logic.Database.UpdateExpenseTypeDto(objToEdit);

            }
            e.Cancel = true;
            ASPxGridView1.CancelEdit();
            BindGridView();
        }
        protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
        {
            // Name must be filled, and a missing value gets the given message.
            ValidateRequiredFields((ASPxGridView)sender, e, new string[] { "Name" }, "Campo obrigatório");
        }
        protected void ASPxButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Ids come from the grid's row selection and are parsed from their string form.
                var ids = ASPxGridView1.GetSelectedFieldValues("Id");
                if (ids.Count == 0)
                {
                    ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                    return;
                }

                foreach (var item in ids)
                {
                    var idToDelete = Guid.Parse(item.ToString());
                    var dtoToDelete = TimeTrackLogic.Logic.AuxiliarTables.ExpenseTypes.FirstOrDefault(x => x.Id ==  idToDelete);
                    if (dtoToDelete != null)
                    {
                        TimeTrackLogic.Logic.Database.DeleteExpenseTypeDto(idToDelete);
                        TimeTrackLogic.Logic.AuxiliarTables.ExpenseTypes.Remove(dtoToDelete);
                    }
                }

                // The success alert appears even when some selected ids were not found in the
                // list; an exception is only logged, with no alert.
                ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.CityOfWork), "Success", "");
                BindGridView();

            }
            catch (Exception exc)
            {
                Log.Error("Error delete! ", exc);
            }

        }
    }
}
