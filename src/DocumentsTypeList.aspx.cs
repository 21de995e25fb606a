/*
 * Maintains document types in a grid with inline insert, update and delete, plus a bulk delete of
 * checked rows. Page_Load checks access, and on the first non-callback request records an audit
 * entry and localizes the page; the grid is rebound on every request. Each edit handler writes to
 * the database, applies the same change to the shared AuxiliarTables.DocumentTypes cache, cancels
 * the grid's own operation and rebinds from the cache. Unlike the country page, no row is hidden
 * or protected from deletion.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using static time.track.utils.Shared;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using DevExpress.Data;

public partial class AuxiliaryTables_DocumentsTypeList : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesDocumentsTypeList)) return;
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("TypeOfDocuments");
                loadLanguageResources();
            }
            BindGridView();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.TypeOfDocuments);
        SetActiveMenuItems("ParentAuxiliaryTables", "TypeOfDocuments");
        PageHeaderLabel.Text = Resx.TypeOfDocuments;
        // Called without function ids, unlike the pages that pass update, delete and create
        // permissions.
        ConfigureGridResources(ASPxGridView1);
    }

    private void BindGridView()
    {
        // The grid binds straight to the shared cache, so changes made to that list show up at the
        // next bind.
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.DocumentTypes;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        var item = new DocumentTypeDto
        {
            Name = e.NewValues["Name"].ToString()
        };        
        TimeTrackLogic.Logic.Database.AddDocumentTypeDto(item);
        TimeTrackLogic.Logic.AuxiliarTables.DocumentTypes.Add(item);
        // Cancel stops the grid's built-in insert; CancelEdit closes the edit form so the rebound
        // grid shows the new row.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        var id = (Guid)e.Keys["Id"];
        var selected = TimeTrackLogic.Logic.AuxiliarTables.DocumentTypes.FirstOrDefault(x => x.Id == id);
        // A key with no cached entry is skipped, and the database is not touched.
        if (selected != null)
        {
            TimeTrackLogic.Logic.Database.DeleteDocumentTypeDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.DocumentTypes.Remove(selected);
        }
        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["Id"];
        var selected = TimeTrackLogic.Logic.AuxiliarTables.DocumentTypes.FirstOrDefault(x => x.Id == id);
        if (selected != null)
        {
            // The cached DTO is changed first, then the same object is passed to the database
            // update.
            selected.Name = e.NewValues["Name"].ToString();
            TimeTrackLogic.Logic.Database.UpdateDocumentTypeDto(selected);
        }
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        ValidateRequiredFields((ASPxGridView)sender, e, new string[] { "Name"}, "Campo obrigatório");
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // Keys of all checked rows; an empty list triggers the warning below.
            List<object> selectedValues = ASPxGridView1.GetSelectedFieldValues("Id");
            if (selectedValues.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                return;
            }

            foreach (object selectedValue in selectedValues)
            {
                Guid idToDelete = Guid.Parse(selectedValue.ToString());
                var selected = TimeTrackLogic.Logic.AuxiliarTables.DocumentTypes.FirstOrDefault(x => x.Id == idToDelete);
                // Ids already missing from the cache, such as rows removed by another request, are
                // passed over silently.
                if (selected != null)                
                {
                    TimeTrackLogic.Logic.Database.DeleteDocumentTypeDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.DocumentTypes.Remove(selected);
                }  
            }
            ShowAlertBox(Resx.SuccessfullyDeleted, "Success", "");
            BindGridView();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error delete DocumentTypes! ",ex);
        }
    }
}
