/*
 * Lists break types in a DevExpress grid and handles creating, editing, deleting and bulk-deleting
 * them behind permission checks. Each row handler writes through TimeTrackLogic.Logic.Database and
 * then applies the same change to the in-memory list AuxiliarTables.BreakTypes, which is also the
 * grid's data source, so the two must always change together. Every handler cancels the grid's own
 * data operation and rebinds from that list. Four built-in break types are refused on delete, and
 * one of them is also hidden from the grid.
 */
using DevExpress.Web;
using time.track.logic.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic.Resources.Localization;
using time.track.logic;
using static time.track.utils.Shared;

public partial class BreakTypeList : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // When access fails, the rest of the load, binding included, is skipped.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsBreakTypeRead))
                return;

            loadLanguageResources();

            // The audit entry and the delete-button check run only on the first plain request, not
            // on postbacks or callbacks.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("AptitudeExams");
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsBreakTypeDelete))
                {
                    this.ASPxButtonDelete.Visible = false;
                }
            }
            // Binding runs on every request, callbacks included, so the grid has its data source
            // before the row event handlers run later in the page cycle.
            BindGridView();
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so the page still renders.
            Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.BreakTypes);
        SetActiveMenuItems("ParentSettings", "BreakTypes");

        this.PageHeaderLabel.Text = Resx.BreakTypes;

        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsBreakTypeUpdate, Oids.idFunctionstimetrackPortalConfigurationsBreakTypeDelete, Oids.idFunctionstimetrackPortalConfigurationsBreakTypeCreate);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.BreakTypes;
        ASPxGridView1.DataBind();
    }
    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // Name is read with ToString and no null check; RowValidating marks Name and
        // DefaultDuration as required, which is what keeps a missing Name from reaching this line.
        // A null Description becomes an empty string.
        var surfacerequest = new BreakTypeDto()
        {
            Name = e.NewValues["Name"].ToString(),
            Description = e.NewValues["Description"] != null ? e.NewValues["Description"].ToString() : string.Empty,
            DefaultDuration = SharedUtils.GetDateTime(e.NewValues["DefaultDuration"]),
        };

        // The database write comes first, so the cached list gains the row only if that call did
        // not throw.
        TimeTrackLogic.Logic.Database.AddBreakTypeDto(surfacerequest);
        TimeTrackLogic.Logic.AuxiliarTables.BreakTypes.Add(surfacerequest);

        // Cancelling stops the grid from attempting its own insert on the list-bound source;
        // CancelEdit closes the edit form and the rebind shows the new row.
        e.Cancel = true;

        ASPxGridView1.CancelEdit();

        BindGridView();
    }

    /// <summary>
    /// The single-row delete excludes the same built-in break types that the bulk delete
    /// protects.
    /// </summary>
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        var idToDelete = (Guid)e.Keys["IdBreakType"];
        BreakTypeDto surfaceRequest = TimeTrackLogic.Logic.AuxiliarTables.BreakTypes.FirstOrDefault(x => x.IdBreakType == idToDelete);
        // A row that is not in the list, or one of the protected ids, makes this a silent no-op;
        // the event is still cancelled and the grid rebound.
        if (surfaceRequest != null &&
            idToDelete != Oids.idBreakType &&
            idToDelete != Oids.idBreakTypeDinner &&
            idToDelete != Oids.idBreakTypeLunch &&
            idToDelete != Oids.idBreakTypeSnack)
        {
            TimeTrackLogic.Logic.Database.DeleteBreakTypeDto(idToDelete);
            TimeTrackLogic.Logic.AuxiliarTables.BreakTypes.Remove(surfaceRequest);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["IdBreakType"];
        // The cached object is changed in place before the database update; an id not in the list
        // writes nothing, yet the form still closes.
        var surfaceRequest = TimeTrackLogic.Logic.AuxiliarTables.BreakTypes.FirstOrDefault(x => x.IdBreakType == id);

        if (surfaceRequest != null)
        {
            surfaceRequest.Name = e.NewValues["Name"].ToString();
            surfaceRequest.Description = e.NewValues["Description"] != null ? e.NewValues["Description"].ToString() : string.Empty;
            surfaceRequest.DefaultDuration = SharedUtils.GetDateTime(e.NewValues["DefaultDuration"]);

            TimeTrackLogic.Logic.Database.UpdateBreakTypeDto(surfaceRequest);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        BasePageExtended.ValidateRequiredFields((ASPxGridView)sender, e, new string[] { "Name", "DefaultDuration" });
    }


    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            var listSelectedID = ASPxGridView1.GetSelectedFieldValues("IdBreakType");

            if (listSelectedID.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
            }
            else
            {
                foreach (var item in listSelectedID)
                {
                    // Each key goes through ToString and Guid.Parse, so any value whose text is a
                    // Guid is accepted.
                    var id = item.ToString();

                    Guid idToDelete = Guid.Parse(id);
                    // Protected ids are skipped without notice, and the success alert below
                    // appears even if every selected row was skipped.
                    if (idToDelete != Oids.idBreakType &&
                        idToDelete != Oids.idBreakTypeDinner &&
                        idToDelete != Oids.idBreakTypeLunch &&
                        idToDelete != Oids.idBreakTypeSnack)
                    {
                        BreakTypeDto breakTypeDto = TimeTrackLogic.Logic.AuxiliarTables.BreakTypes.FirstOrDefault(x => x.IdBreakType == idToDelete);
                        if (breakTypeDto != null)
                        {
                            TimeTrackLogic.Logic.Database.DeleteBreakTypeDto(idToDelete);
                            TimeTrackLogic.Logic.AuxiliarTables.BreakTypes.Remove(breakTypeDto);
                        }
                    }
                }

                ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.BreakTypes), "Success");
                BindGridView();
            }
        }
        catch (Exception ex)
        {
            // An exception stops the loop: rows already deleted stay deleted, and neither the
            // alert nor the rebind happens.
            Shared.Log.Error("Error delete! ", ex);
        }
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType == GridViewRowType.Data)
        {
            // Only the generic built-in type is hidden; the other three protected types stay
            // visible. The key must be Guid text or Guid.Parse throws.
            if (Guid.Parse(e.KeyValue.ToString()) == Oids.idBreakType)
            {
                e.Row.Style["display"] = "none";
                e.Row.Visible = false;
            }
        }
    }
}
