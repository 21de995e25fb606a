/*
 * Lets users list, add, rename and delete movement reasons in a DevExpress grid. Each change is
 * written to the database through TimeTrackLogic.Logic.Database. It is then mirrored in the
 * in-memory TimeTrackLogic.Logic.AuxiliarTables.MovimentReasons list that BindGridView binds to,
 * so the grid reflects the change without reloading from the database. The grid handlers cancel
 * the grid's own data operation and rebind. A separate button deletes every selected row in one
 * pass.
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

public partial class AuxiliaryTables_MovimentsReasons : BasePageExtended
{
    /// <summary>
    /// Access is checked first. The audit entry and captions run only on the first GET, but the
    /// grid is bound on every request, callbacks included, because it is bound to a plain list and
    /// needs its data each time. Exceptions are logged and swallowed.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess())
                return;

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("MovimentsReasons");
                loadLanguageResources();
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
        UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.ReasonsOfMovements);
        SetActiveMenuItems("ParentAuxiliaryTables", "MovimentsReasons");

        PageHeaderLabel.Text = Resx.ReasonsOfMovements;
        ConfigureGridResources(ASPxGridView1);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.MovimentReasons;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {

        var movimentReason = new MovimentReasonDto
        {
            Name = e.NewValues["Name"].ToString()
        };

        TimeTrackLogic.Logic.Database.AddMovimentReasonDto(movimentReason);
        TimeTrackLogic.Logic.AuxiliarTables.MovimentReasons.Add(movimentReason);

        // The row is already saved and listed, so Cancel keeps the grid from inserting it into its
        // data source itself; CancelEdit closes the edit form before the rebind.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // The key must be a Guid; when no list entry matches, nothing is deleted and the grid only
        // rebinds.
        var id = (Guid)e.Keys["IdMovimentsReasons"];
        var movimentReason = TimeTrackLogic.Logic.AuxiliarTables.MovimentReasons.FirstOrDefault(x => x.IdMovimentsReasons == id);
        if (movimentReason != null)
        {
            TimeTrackLogic.Logic.Database.DeleteMovimentReasonDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.MovimentReasons.Remove(movimentReason);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["IdMovimentsReasons"];
        var movimentReason = TimeTrackLogic.Logic.AuxiliarTables.MovimentReasons.FirstOrDefault(x => x.IdMovimentsReasons == id);

        if (movimentReason != null)
        {
            // The list entry is edited in place, so the list shows the new name without being
            // re-added.
            movimentReason.Name = e.NewValues["Name"].ToString();
            TimeTrackLogic.Logic.Database.UpdateMovimentReasonDto(movimentReason);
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
            // Keys pass through ToString and Guid.Parse. A parse failure jumps to the catch, which
            // leaves earlier deletions done and shows no alert. Success is reported even if no key
            // matched.
            List<object> keys = ASPxGridView1.GetSelectedFieldValues("IdMovimentsReasons");
            if (keys.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }
            foreach (var key in keys)
            {
                var idToDelete = Guid.Parse(key.ToString());
                var movimentReason = TimeTrackLogic.Logic.AuxiliarTables.MovimentReasons.FirstOrDefault(x => x.IdMovimentsReasons == idToDelete);
                if (movimentReason != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteMovimentReasonDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.MovimentReasons.Remove(movimentReason);
                }
            }

            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.ReasonsOfMovements), "Success");
            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error("Error delete! ", ex);
        }
    }

}
