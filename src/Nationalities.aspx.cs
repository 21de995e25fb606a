/*
 * Lets users list, add, rename and delete nationalities in a DevExpress grid, passing view,
 * create, update and delete function ids from Oids to the base page helpers. Changes are written
 * through TimeTrackLogic.Logic.Database and then applied to the in-memory
 * TimeTrackLogic.Logic.AuxiliarTables.Nationalities list that the grid is bound to. The record
 * whose key equals Oids.idNationality is treated apart: HtmlRowPrepared hides its row and the bulk
 * delete button skips it.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class AuxiliaryTables_Nationalities : BasePageExtended
{
    /// <summary>
    /// The delete button is hidden when TimeTrackLogic.Logic.FunctionExists returns false for the
    /// delete function id. This is set only on the first GET, and the control's Visible value then
    /// carries over postbacks through view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesNationalities))
                return;

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Nationalities");
                loadLanguageResources();
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesNationalitiesDelete))
                    ASPxButtonDelete.Visible = false;
            }
            BindGridView();
        }
        catch (Exception exception)
        {
            Log.Error(exception.Message, exception);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.Nationalities);
        SetActiveMenuItems("ParentAuxiliaryTables", "Nationalities");

        PageHeaderLabel.Text = Resx.Nationalities;
        ConfigureGridResources(ASPxGridView1, 
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesNationalitiesUpdate,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesNationalitiesDelete,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesNationalitiesCreate);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Nationalities;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {

        // Name is read from the edit form without a null check; RowValidating marks it required
        // and runs before this handler.
        var nationality = new NationalityDto
        {
            Name = e.NewValues["Name"].ToString()
        };

        TimeTrackLogic.Logic.Database.AddNationalityDto(nationality);
        TimeTrackLogic.Logic.AuxiliarTables.Nationalities.Add(nationality);

        // Cancel tells the grid the insert was handled here, so it does not try to insert into its
        // data source.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Deletes only when the Guid key is present in the list. The database row and the list
        // entry are removed together so the rebind matches storage.
        var id = (Guid)e.Keys["IdNationality"];
        var nationality = TimeTrackLogic.Logic.AuxiliarTables.Nationalities.FirstOrDefault(x => x.IdNationality == id);
        if (nationality != null)
        {
            TimeTrackLogic.Logic.Database.DeleteNationalityDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.Nationalities.Remove(nationality);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["IdNationality"];
        var nationality = TimeTrackLogic.Logic.AuxiliarTables.Nationalities.FirstOrDefault(x => x.IdNationality == id);

        if (nationality != null)
        {
            // Changing the listed DTO's Name in place updates what the grid shows; the same object
            // is then saved.
            nationality.Name = e.NewValues["Name"].ToString();
            TimeTrackLogic.Logic.Database.UpdateNationalityDto(nationality);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        ValidateRequiredFields((DevExpress.Web.ASPxGridView)sender, e, new[] { "Name" }, "Campo obrigatório");
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            List<object> keys = ASPxGridView1.GetSelectedFieldValues("IdNationality");
            if (keys.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }
            foreach (var key in keys)
            {
                var idToDelete = Guid.Parse(key.ToString());
                // Keys equal to Oids.idNationality are skipped, so that record is never deleted by
                // this button.
                if (idToDelete == Oids.idNationality) continue;
                var nationality = TimeTrackLogic.Logic.AuxiliarTables.Nationalities.FirstOrDefault(x => x.IdNationality == idToDelete);
                if (nationality != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteNationalityDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.Nationalities.Remove(nationality);
                }
            }

            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.Nationality), "Success");
            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error("Error delete! ", ex);
        }
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType == DevExpress.Web.GridViewRowType.Data)
        {
            // Other row types, such as headers, are passed over, so only record rows have their
            // key parsed as a Guid.
            var idvalue = Guid.Parse(e.KeyValue.ToString());
            if (idvalue == Oids.idNationality)
            {
                // Setting Visible to false keeps the row out of the rendered markup, and
                // display:none hides it as well; the record itself stays in the bound list.
                e.Row.Style["display"] = "none";
                e.Row.Visible = false;
            }
        }
    }

}
