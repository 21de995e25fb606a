/*
 * Maintains the city lookup table through an editable grid bound to the shared in-memory list
 * TimeTrackLogic.Logic.AuxiliarTables.Cities. Inserts, updates and deletes write to the database,
 * apply the same change to that list, cancel the grid's own data operation and rebind. One city,
 * the one whose id is Oids.idCity, gets special handling: the bulk delete skips it and its row is
 * hidden whenever the grid renders. The delete button is hidden from users without delete rights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using time.track.logic.Dtos;
using Shared = time.track.utils.Shared;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track.portal
{
    public partial class AuxiliaryTables_Cities : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                //Check user access read
                if (!this.ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCities))
                    return;

                // Labels and grid permissions are applied on every request, before the first-load
                // branch.
                loadLanguageResources();

                if (!IsCallback && !IsPostBack)
                {
                    AddViewPageAudit("Cities");
                    if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesDelete))
                    {
                        ASPxButtonDelete.Visible = false;
                    }
                }

                // Binding on every request, callbacks included, lets the grid's callbacks work
                // against the current contents of the shared list.
                BindGridView();
            }
            catch (Exception ex)
            {
                Shared.Log.Error(ex.Message, ex);
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.Cities);
            SetActiveMenuItems("ParentAuxiliaryTables", "Cities");

            PageHeaderLabel.Text = Resx.Cities;
            ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesUpdate, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesCreate);
        }

        private void BindGridView()
        {
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Cities;
            ASPxGridView1.DataBind();
        }

        protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
        {
            CityDto c = new CityDto();
            {
                // Only the name is set from the form. The dto is passed to the database as built
                // here.
                c.Name = e.NewValues["Name"].ToString();
            }
            // The database is written first. The same object is then appended to the shared list
            // so the grid shows the new city without reloading the table.
            TimeTrackLogic.Logic.Database.AddCityDto(c);
            TimeTrackLogic.Logic.AuxiliarTables.Cities.Add(c);
            // Cancelling keeps the grid from inserting into its data source itself, and CancelEdit
            // closes the edit form before the rebind.
            e.Cancel = true;
            ASPxGridView1.CancelEdit();
            BindGridView();
        }

        protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
        {
            Guid id = (Guid)e.Keys["IdCity"];

            // Only an id present in the shared list is deleted from the database. An unknown id
            // leaves both untouched.
            var itemToRemove = TimeTrackLogic.Logic.AuxiliarTables.Cities.FirstOrDefault(x => x.IdCity == id);
            if (itemToRemove != null)
            {
                TimeTrackLogic.Logic.Database.DeleteCityDto(id);
                TimeTrackLogic.Logic.AuxiliarTables.Cities.Remove(itemToRemove);
            }
            e.Cancel = true;
            BindGridView();
        }

        protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
        {
            Guid id = (Guid)e.Keys["IdCity"];

            var itemToUpdate = TimeTrackLogic.Logic.AuxiliarTables.Cities.FirstOrDefault(x => x.IdCity == id);

            if (itemToUpdate != null)
            {
                // The cached object is renamed in place and then passed to the database update, so
                // the list and the table get the same value.
                itemToUpdate.Name = e.NewValues["Name"].ToString();
                TimeTrackLogic.Logic.Database.UpdateCityDto(itemToUpdate);
            }

            e.Cancel = true;
            ASPxGridView1.CancelEdit();
            BindGridView();
        }

        protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
        {
			// Rejects the edit when Name is empty and shows the given message on that field.
			BasePageExtended.ValidateRequiredFields((DevExpress.Web.ASPxGridView)sender, e, new string[] { "Name" }, "Campo obrigatório");
		}

        protected void ASPxButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads IdCity from each checked row. With none checked, a warning is shown and
                // nothing is deleted.
                List<object> keys = ASPxGridView1.GetSelectedFieldValues(new string[] { "IdCity" });
                if (keys.Count == 0)
                {
                    ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                    return;
                }

                foreach (object key in keys)
                {
                    Guid idToDelete = Guid.Parse(key.ToString());

                    // The Oids.idCity row is never removed by this button, even when it is
                    // checked. It is passed over without any message.
                    if (idToDelete == Oids.idCity)
                    {
                        continue;
                    }

                    // Ids missing from the shared list are skipped. A key checked twice is removed
                    // once, because the second lookup finds nothing.
                    var itemToRemove = TimeTrackLogic.Logic.AuxiliarTables.Cities.FirstOrDefault(x => x.IdCity == idToDelete);
                    if (itemToRemove != null)
                    {
                        TimeTrackLogic.Logic.Database.DeleteCityDto(idToDelete);
                        TimeTrackLogic.Logic.AuxiliarTables.Cities.Remove(itemToRemove);
                    }
                }

                // The success message appears whenever the loop finishes, even if every checked id
                // was skipped.
                ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.CityOfWork), "Success", "");
                BindGridView();
            }
            catch(Exception ex)
            {
                // If a delete fails partway, cities handled before the failure stay deleted; the
                // error is only logged and no message is shown.
                Shared.Log.Error("Error delete city! ", ex);
            }
        }

        protected void ASPxGridView1_HtmlRowPrepared(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
        {
            // Only data rows are checked. Header, filter and other row types carry no key to
            // compare.
            if (e.RowType == DevExpress.Web.GridViewRowType.Data)
            {
                // The key is parsed as a Guid before comparing, so a key that isn't a Guid throws
                // here.
                Guid idLine = Guid.Parse(e.KeyValue.ToString());
                if (idLine == Oids.idCity)
                {
                    // The row is hidden both by style and by Visible = false, so the Oids.idCity
                    // row never shows up in the rendered grid.
                    e.Row.Style["display"] = "none";
                    e.Row.Visible = false;
                }
            }
        }
    }
}
