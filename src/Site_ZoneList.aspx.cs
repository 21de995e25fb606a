/*
 * Lists zones in a DevExpress grid whose rows live in session state. The first GET request that
 * passes the read-access check loads every zone from the database into ZoneDtoList and binds it.
 * Later postbacks and callbacks rebind from that session copy without querying again. Insert,
 * update and delete events write through the database layer, cancel the grid's own data operation,
 * then reload the list so the session copy matches the database.
 */
using System;
using System.Data;
using System.Web.UI;
using DevExpress.Web;
using DevExpress.Web.Data;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils;
using logic = time.track.logic;
using Shared = time.track.logic.Shared;

public class ZoneList : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonConsult;
    protected ASPxButton ButtonNew;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton seeButton;
    protected GridViewCommandColumnCustomButton gridEditButton;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected GenericExport btnExport;

    /// <summary>
    /// Session-cached zone list under a fixed key. It is null until LoadData has run in this
    /// session, and every grid bind reads it.
    /// </summary>
    public System.Collections.Generic.List<ZoneDto> ZoneDtoList
    {
        get { return (System.Collections.Generic.List<ZoneDto>)Session["ZoneDtoList"]; }
        set { Session.Add("ZoneDtoList", value); }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The access check comes first. When it fails, the method returns before loading
            // resources or binding anything.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalZonesRead)) return;
            
            loadLanguageResources();

            // Only the first GET reads the database. Callbacks and postbacks rebind the session
            // list so the grid has its rows again on every round trip before its edit and delete
            // events run.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Zone");
                LoadData();
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalZonesCreate))
                {
                    // The New button shows only when the create function exists for the current
                    // user.
                    ButtonNew.Visible = false;
                }
            }
            else
            {
                BindGridView();
            }
        }
        catch (System.Exception ex)
        {
            // Exceptions are logged and swallowed, so the page still renders instead of failing
            // the request.
            Shared.Log.Error(ex.Message, ex);
        }
    }
    
    private void loadLanguageResources()
    {
        // The prefix ends with the query key and "=", so the client side can append a row id
        // directly after it.
        ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "ZoneDetails.aspx?idZones=";

        UpdateBreadcrumbText(logic.Resources.Localization.Resx.Settings, logic.Resources.Localization.Resx.Zones);
        SetActiveMenuItems("ParentSettings", "Zones");
        PageHeaderLabel.Text = logic.Resources.Localization.Resx.Zones;
        ButtonNew.Text = logic.Resources.Localization.Resx.New;
        ASPxButtonConsult.Text = logic.Resources.Localization.Resx.Consult;
        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalZonesUpdate, Oids.idFunctionstimetrackPortalZonesDelete);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = ZoneDtoList;
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Replaces the session list with a fresh database read and rebinds. Inserts, updates and
    /// successful deletes all finish here.
    /// </summary>
    private void LoadData()
    {
        ZoneDtoList = TimeTrackLogic.Logic.Database.GetAllZoneDto();
        BindGridView();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Zones/ZoneDetails.aspx");
    }
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Zones/ZoneConsult.aspx");
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Cancel is set first so the grid never deletes from its own data source. The removal is
        // done only through the database calls below.
        e.Cancel = true;
        Guid id;
        // If the key does not parse as a Guid, nothing is deleted, no alert is shown and the list
        // is not reloaded.
        if (Guid.TryParse(e.Keys["IdZones"].ToString(), out id))
        {
            // The zone's geofences are removed before the zone itself. If the zone delete then
            // fails, the geofence removal has already happened and only an error alert is shown.
            TimeTrackLogic.Logic.Database.DeleteZoneGeofenceByZone(id);
            if(TimeTrackLogic.Logic.Database.DeleteZoneDto(id))
            {
                ShowAlertBox(logic.Resources.Localization.Resx.ZonesDeleteSuccess, "Success", "");
                LoadData();
            }
            else
            {
                ShowAlertBox(logic.Resources.Localization.Resx.ZonesDeleteError, "Error", "");
            }
        }
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        // The key is cast directly, so it must already arrive as a boxed Guid. Any other type
        // throws here.
        var idZones = (Guid)e.Keys["IdZones"];
        var zone = TimeTrackLogic.Logic.Database.GetZoneDto(idZones);
        // If the zone is no longer found, nothing is saved, but the edit form is still closed and
        // the list reloaded.
        if (zone != null)
        {
            // RowValidating requires Name, so its value is expected to be non-null by this point.
            zone.Name = e.NewValues["Name"].ToString();
            if (e.NewValues["StartHour"] != null)
            {
                DateTime date;
                // The start hour is taken only when its text parses as a date. Otherwise the
                // stored start hour is kept.
                if (DateTime.TryParse(e.NewValues["StartHour"].ToString(), out date))
                {
                    zone.StartHour = SharedUtils.GetDateTime(e.NewValues["StartHour"], false);
                }
            }
            if (e.NewValues["EndHour"] != null)
            {
                zone.EndHour = SharedUtils.GetDateTime(e.NewValues["EndHour"], SharedUtils.GetEndDay(DateTime.Now), false);
            }
            if (e.NewValues["Active"] != null)
            {
                zone.Active = SharedUtils.GetBool(e.NewValues["Active"], true);
            }
            
            TimeTrackLogic.Logic.Database.UpdateZoneDto(zone);
        }
        // Cancel plus CancelEdit close the edit form without the grid attempting its own update.
        // The reload then shows what was saved.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        LoadData();
    }

    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        ValidateRequiredFields((ASPxGridView)sender, e, new[] { "Name" }, "Campo obrigatório");
    }
   
    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        // Fields left null in the form keep ZoneDto's defaults. Unlike the update path, the start
        // hour is converted without a parse check first.
        var zone = new ZoneDto()
        {
            Name = e.NewValues["Name"].ToString()
        };
        if (e.NewValues["StartHour"] != null)
        {
            zone.StartHour = SharedUtils.GetDateTime(e.NewValues["StartHour"], false);
        }
        if (e.NewValues["EndHour"] != null)
        {
            zone.EndHour = SharedUtils.GetDateTime(e.NewValues["EndHour"], SharedUtils.GetEndDay(DateTime.Now), false);
        }
        if (e.NewValues["Active"] != null)
        {
            zone.Active = SharedUtils.GetBool(e.NewValues["Active"], true);
        }

        TimeTrackLogic.Logic.Database.AddZoneDto(zone);
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        LoadData();
    }

    /// <summary>
    /// New rows start active and with the day-boundary defaults from SharedUtils, so inserts
    /// normally carry non-null hour values.
    /// </summary>
    protected void ASPxGridView1_InitNewRow(object sender, ASPxDataInitNewRowEventArgs e)
    {
        e.NewValues["Active"] = true;
        e.NewValues["StartHour"] = SharedUtils.GetMinimunDate();
        e.NewValues["EndHour"] = SharedUtils.GetMinimunDateEndDay();
    }
}
