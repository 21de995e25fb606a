/*
 * Edits one zone: its name, its hour window, its responsible employee, its linked tasks and its
 * map areas (polygons and circles). On the first load of the page, the session list "ZonePolygons"
 * is reset. For an existing zone, that list is then filled from the stored geofence rows and
 * serialized into poligonosJson for the client script updateCoordinates. Map edits in the browser
 * call the static web methods AddPolygons and DeletePolygons, which change that same session list
 * between requests. Saving writes the zone, then compares the session list with the stored
 * geofence rows and the task tree with the stored links, adding and deleting rows. ZoneConsult
 * serializes the areas of every active zone for a separate map page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class ZoneDetails : BasePageExtended
{
    /// <summary>
    /// Raw query-string value, or "-1" when absent; it is set again on every request, postbacks
    /// included.
    /// </summary>
    public string idZones = "-1";
    /// <summary>
    /// Default text that loadLanguageResources replaces with Resx.CoordinatesNotValid on every
    /// request that passes the access check.
    /// </summary>
    protected string textWarning = "As coordenadas introduzidas não são válidas! Verique se estas se encontram em formato decimal!";
    /// <summary>
    /// JSON array of the session polygons; it is filled only when BindDetails finds an existing
    /// zone, and stays empty otherwise.
    /// </summary>
    protected string poligonosJson = "";
    /// <summary>
    /// Stored "lat, lng" string of the zone's first geofence row; it stays empty for a new zone or
    /// a zone with no areas.
    /// </summary>
    protected string firstPolygonCoordinates = "";
    public Polygons[] PolignosData;
    /// <summary>
    /// Backed by the session under the key "ZonePolygons", which the static web methods also read.
    /// Each session holds a single list, so opening this page again in the same session replaces
    /// it.
    /// </summary>
    public List<Polygons> ZonePolygons
    {
        get { return (List<Polygons>)Session["ZonePolygons"]; }
        set { Session.Add("ZonePolygons", value); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // When the access check fails, nothing else runs, not even the localized labels.
            if (!ValidateUserAccess(null))
                return;
            loadLanguageResources();
            idZones = (Request.QueryString["idZones"] ?? "-1");
            // The rights check, audit, default hours and session reset run only on the first GET;
            // postbacks keep the session list the browser has been editing.
            if (!IsCallback && !IsPostBack)
            {
                // A present but non-Guid idZones counts as an edit, so it needs the Update right,
                // yet it binds nothing.
                var create = Request.QueryString["idZones"] == null;
                // Creating needs the Create right and editing needs the Update right; a user
                // holding only Update who opens the page without idZones gets the alert and the
                // home redirect.
                if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalZonesCreate) && create) ||
                    (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalZonesUpdate) && !create))
                {
                    ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage ,"Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                    return;
                }
                AddViewPageAudit("Zones");

                // para inciar sempre as 00:00:00
                ASPxTimeEditStartHour.DateTime = SharedUtils.GetMinimunDate();
                // para inciar sempre as 23:59:59
                ASPxTimeEditEndHour.DateTime = SharedUtils.GetMinimunDateEndDay();

                // Cleared before binding, so areas from a zone opened earlier in this session do
                // not flow into this zone's save.
                ZonePolygons = new List<Polygons>();
                if (!create && Guid.TryParse(Request.QueryString["idZones"], out Guid idParsed))
                    BindDetails(idParsed);
            }
        }
        catch (Exception exception)
        {
            // Any exception is logged and the page still renders with whatever was set before it.
            Shared.Log.Error(exception.Message, exception);
        }
    }

    private void BindDetails(Guid idZones)
    {

        // When the zone is not found, the form keeps its defaults and the session list stays
        // empty.
        var auxZone = TimeTrackLogic.Logic.Database.GetZoneDto(idZones);

        // Verificar se é não execulta se for nulo
        if (auxZone != null)
        {
            // Edit 
            ASPxTextBoxName.Text = auxZone.Name;
            ASPxTimeEditStartHour.DateTime = auxZone.StartHour;
            ASPxTimeEditEndHour.DateTime = auxZone.EndHour;
            ASPxCheckBoxActive.Checked = auxZone.Active;
            if (auxZone.IdEmployees != null)
            {
                // ButtonAdd_Click reads this focused node back as the zone's responsible employee.
                SelectionTree1.SetFocusedNode(auxZone.IdEmployees);
            }

            var liaux = TimeTrackLogic.Logic.Database.GetZoneTaskManagementListDtoByZone(idZones);
            // Verificar se é não execulta se for nulo
            if (liaux != null)
            {
                // Marks the tasks already linked, so GetSelectedNodes at save time starts from the
                // stored links.
                SelectionTree.SetTreeFromZoneTaskManagement(liaux);
            }

            var zoneGeofences = TimeTrackLogic.Logic.Database.GetZoneGeofenceListDtoByZone(auxZone.IdZones);
            // Verificar se é não execulta se for nulo
            if (zoneGeofences != null)
            {
                // Primeiro poligono da zona para centrar o mapa
                if (zoneGeofences.Count > 0)
                {
                    firstPolygonCoordinates = zoneGeofences.FirstOrDefault().Coordinates;
                }

                // Each row carries one point, and rows are grouped by IdPolygons in the order
                // returned. Rows A, A, B give two entries: A with two points and B with one.
                foreach (var zoneGeofence in zoneGeofences)
                {
                    if (!ZonePolygons.Any(x => x.idPolygons == zoneGeofence.IdPolygons))
                    {
                        ZonePolygons.Add(new Polygons
                        {
                            idPolygons = zoneGeofence.IdPolygons,
                            idZones = zoneGeofence.IdZones,
                            type = zoneGeofence.Type,
                            coordinates = new List<Coordinates>(),
                            radius = zoneGeofence.Radius
                        });
                        ZonePolygons.Last().coordinates.Add(new Coordinates
                        {
                            coordinates = zoneGeofence.Coordinates
                        });
                    }
                    else if (ZonePolygons.Any(x => x.idPolygons == zoneGeofence.IdPolygons))
                    {
                        ZonePolygons.Where(x => x.idPolygons == zoneGeofence.IdPolygons).FirstOrDefault().coordinates.Add(new Coordinates
                        {
                            coordinates = zoneGeofence.Coordinates
                        });
                    }
                }

                // envia o objeto serializado para js
                var javaScriptSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // Serialized only after grouping, so each polygon appears once with all its
                // points.
                poligonosJson = javaScriptSerializer.Serialize(ZonePolygons);



                // Asks the browser to run updateCoordinates() after load; this is registered only
                // when the geofence query returned a list.
                ScriptManager.RegisterStartupScript(
                                this,
                                GetType(),
                                "updateCoordinates",
                                "updateCoordinates();",
                                true
                            );

            }
        }
    }

    /// <summary>
    /// Runs on every request, postbacks included, so the labels are set again after each round
    /// trip.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Zones);
        SetActiveMenuItems("ParentSettings", "Zones");

        PageHeaderLabel.Text = Resx.Zones;
        // The asterisk marks the name as required, matching the check in ButtonAdd_Click.
        ASPxLabelName.Text = $"*{Resx.Name}";
        ASPxLabelDirector.Text = Resx.Director;
        ASPxLabelDep.Text = Resx.Tasks;
        ASPxCheckBoxActive.Text = Resx.ActiveF;
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Return;

        textWarning = Resx.CoordinatesNotValid;

        ASPxLabelStartHour.Text = Resx.StartTime;
        ASPxLabelEndHour.Text = Resx.EndTime;


    }

    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        // Only an exactly empty name is rejected; a name of spaces passes.
        if (ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
            return;
        }

        // Repeats the create-or-update rights rule of Page_Load at save time.
        bool newZone = Request.QueryString["idZones"] == null;

        if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalZonesCreate) && newZone) ||
            (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalZonesUpdate) && !newZone))
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage ,"Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // verificar se a zona tem um responsavel
        TreeDto selectionDto = SelectionTree1.GetFocusedNode();

        // An edit reloads the stored zone and overwrites only the fields set below, so every other
        // field keeps its stored value.
        ZoneDto zoneDto = newZone ? new ZoneDto()
            : TimeTrackLogic.Logic.Database.GetZoneDto(Guid.Parse(Request.QueryString["idZones"]));
        zoneDto.Name = ASPxTextBoxName.Text;
        zoneDto.StartHour = ASPxTimeEditStartHour.DateTime;
        zoneDto.EndHour = ASPxTimeEditEndHour.DateTime;
        if (selectionDto != null)
            zoneDto.IdEmployees = selectionDto.Id;

        bool success = newZone ? TimeTrackLogic.Logic.Database.AddZoneDto(zoneDto) : TimeTrackLogic.Logic.Database.UpdateZoneDto(zoneDto);
        if (success)
        {
            // poligonos
            var existingData = TimeTrackLogic.Logic.Database.GetZoneGeofenceListDtoByZone(zoneDto.IdZones) ?? new List<ZoneGeofenceDto>();
            // Flattens each session polygon into one row per coordinate point, all sharing the
            // polygon's IdPolygons, type and radius. A polygon with five points gives five rows; a
            // circle gives one. A session that never loaded this page (one signed in anew since it
            // was opened) holds no list, and then the zone's stored areas are kept as they are.
            var parsedData = ZonePolygons == null ? existingData : ZonePolygons.SelectMany(polygon => polygon.coordinates.Select(coord => new ZoneGeofenceDto
            {
                IdPolygons = polygon.idPolygons,
                IdZones = zoneDto.IdZones,
                Type = polygon.type,
                Radius = polygon.radius,
                Coordinates = coord.coordinates
            })).ToList();
            // Identity of a geofence row for the comparison: polygon id, type, radius in invariant
            // form or "null", and the point, for example "…|polygon|null|38.7, -9.1". A row with a
            // matching key on both sides is left untouched.
            string Key(ZoneGeofenceDto x) => $"{x.IdPolygons}|{x.Type}|{x.Radius?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "null"}|{x.Coordinates}";

            // Moving one point of a stored polygon changes one key, so the save inserts the new
            // point and deletes the old row.
            var existingKeys = new HashSet<string>(existingData.Select(Key));
            var targetKeys = new HashSet<string>(parsedData.Select(Key));

            // torna a injetar no BD os poligonos
            foreach (var item in parsedData.Where(x => !existingKeys.Contains(Key(x))))
            {
                // Rows are inserted in parsedData order, each stamped just before its own insert.
                item.CreatedAt = DateTime.Now;
                TimeTrackLogic.Logic.Database.AddZoneGeofenceDto(item);
                // The 10 ms pause per insert means a new 20-point polygon adds about 200 ms to the
                // save.
                System.Threading.Thread.Sleep(10);
            }

            // Apaga os poligonos caso exista algum que não pertença mais á zona em questão
            foreach (var item in existingData.Where(x => !targetKeys.Contains(Key(x))))
            {
                // Deletes by the stored row's Id, so only rows whose key is absent from the
                // session list go.
                TimeTrackLogic.Logic.Database.DeleteZoneGeofenceDto(item.Id);
            }

            // Tarefas
            // Ids selecionados
            var selectedIds = SelectionTree.GetSelectedNodes();


            // Zonas existentes
            var existingTaskZoneData = newZone
                ? new List<ZoneTaskManagementDto>()
                : TimeTrackLogic.Logic.Database.GetZoneTaskManagementListDtoByZone(zoneDto.IdZones);

            // Tasks para adicionar 
            var selectedSet = new HashSet<Guid>(selectedIds);
            // With selected {T1, T2} and stored {T2, T3}, T1 is added, the link to T3 is deleted
            // and T2 is left alone.
            var existingIds = newZone
                ? Enumerable.Empty<Guid>()
                : new HashSet<Guid>(existingTaskZoneData.Select(x => x.IdTaskManagement));
            // Add      
            foreach (var id in selectedSet.Except(existingIds))
            {
                TimeTrackLogic.Logic.Database.AddZoneTaskManagementDto(new ZoneTaskManagementDto
                {
                    IdZones = zoneDto.IdZones,
                    IdTaskManagement = id
                });
            }

            // Delete
            foreach (var id in existingTaskZoneData.Where(x => !selectedSet.Contains(x.IdTaskManagement)).Select(d => d.IdZonesTaskManagement).ToList())
            {
                TimeTrackLogic.Logic.Database.DeleteZoneTaskManagementDto(id);
            }



            // On success, the alert leads back to the zone list; on failure, the alert has no
            // target and the user stays on the form.
            if (newZone)
                ShowAlertBox(Resx.ZonesAddingSuccess, "Success", "ZoneList.aspx");
            else
                ShowAlertBox(Resx.ZonesUpdatingSuccess, "Success", "ZoneList.aspx");
        }
        else
            if (newZone)
            ShowAlertBox(Resx.ZonesAddingError, "Error", "");
        else
            ShowAlertBox(Resx.ZonesUpdatingError, "Error", "");
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect($"~/Zones/ZoneList.aspx");
    }

    /// <summary>
    /// A static page method has no page instance, so it reads the session list directly; Page_Load
    /// must have created that list first. Any failure, a missing list included, is caught and
    /// returns the same empty string as success.
    /// </summary>
    [WebMethod]
    public static string AddPolygons(object coords, object latLong, object radius)
    {
        try
        {
            var polignosData = (List<Polygons>)HttpContext.Current.Session["ZonePolygons"];
            // The new entry is appended first and then filled through Last(), so each call yields
            // exactly one entry.
            polignosData.Add(new Polygons
            {
                idPolygons = Guid.NewGuid(),
                coordinates = new List<Coordinates>()
            });
            // adiciona os poligonos á lista
            if (coords != null)
            {
                // A non-null coords means a polygon; otherwise the call describes a circle from
                // latLong and radius.
                polignosData.Last().type = "polygon";
                // The polygon arrives as an array of rings; only the first ring is read, and each
                // point becomes one "lat, lng" string.
                // A JSON array arrives as object[] on .NET and as an ArrayList on Mono: read as a list.
                foreach (Dictionary<string, object> obj in (System.Collections.IList)((System.Collections.IList)coords)[0])
                {
                    // Commas become points so a culture that prints 38,7 still stores "38.7"; lat
                    // 38.7 and lng -9.1 give "38.7, -9.1".
                    object lat, lng;
                    obj.TryGetValue("lat", out lat);
                    obj.TryGetValue("lng", out lng);
                    polignosData.Last().coordinates.Add(new Coordinates
                    {
                        coordinates = lat.ToString().Replace(",", ".") + ", " + lng.ToString().Replace(",", ".")
                    });
                }
            }
            else
            {
                polignosData.Last().type = "circle";
                // The radius is kept as the string form of whatever the client sent.
                polignosData.Last().radius = radius.ToString();
                // A circle keeps a single point: its centre.
                Dictionary<string, object> dict = (Dictionary<string, object>)latLong;
                object lat, lng;
                dict.TryGetValue("lat", out lat);
                dict.TryGetValue("lng", out lng);

                polignosData.Last().coordinates.Add(new Coordinates
                {
                    coordinates = lat.ToString().Replace(",", ".") + ", " + lng.ToString().Replace(",", ".")
                });
            }
            return "";
        }
        catch
        {
            return "";
        }

    }
    /// <summary>
    /// Works in three modes: a non-empty radius removes a circle by its centre, coords removes a
    /// polygon by its points, and no arguments clears the whole list.
    /// </summary>
    [WebMethod]
    public static string DeletePolygons(object coords, object radius)
    {
        // Recupera a sessão
        var polignosData = (List<Polygons>)HttpContext.Current.Session["ZonePolygons"];

        // elimina coordenadas no mapa do circulo
        if (radius != null && !string.IsNullOrEmpty(radius.ToString()))
        {
            Dictionary<string, object> dict = (Dictionary<string, object>)coords;
            object lat, lng;
            dict.TryGetValue("lat", out lat);
            dict.TryGetValue("lng", out lng);

            // Built the same way as in AddPolygons, so a centre added there produces the same
            // string here.
            var sCoords = lat.ToString().Replace(",", ".") + ", " + lng.ToString().Replace(",", ".");
            // Matches the first entry of any type whose first stored point contains that string;
            // when nothing matches, Remove(null) leaves the list unchanged.
            var pol = polignosData.Where(x => x.coordinates[0].coordinates.Contains(sCoords)).FirstOrDefault();

            polignosData.Remove(pol);
        }
        // Elimina coordenadas no mapa dos poligonos
        else if (coords != null)
        {
            var polignosData1 = polignosData;
            // For each point of the deleted polygon, the first polygon-type entry holding that
            // exact point is removed.
            // A JSON array arrives as object[] on .NET and as an ArrayList on Mono: read as a list.
            foreach (Dictionary<string, object> obj in (System.Collections.IList)((System.Collections.IList)coords)[0])
            {
                object lat, lng;
                obj.TryGetValue("lat", out lat);
                obj.TryGetValue("lng", out lng);

                // After the target entry is gone, its remaining points match nothing unless
                // another polygon holds them, and a miss removes nothing.
                var d = polignosData1.Where(x => x.type == "polygon" && x.coordinates.Where(y => y.coordinates.Equals((lat.ToString().Replace(",", ".") + ", " + lng.ToString().Replace(",", ".")))).Any()).FirstOrDefault();
                polignosData.Remove(d);
            }
        }
        // Elimina todos os poligonos da sessão
        else
        {
            // Reached when neither radius nor coords is given.
            polignosData.Clear();
        }
        return "";

    }
}

/// <summary>
/// Read-only map page that shows the areas of every active zone together; it declares its own
/// controls.
/// </summary>
public class ZoneConsult : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ButtonBack;
    protected string poligonosJson = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The access check is passed the Create function id, unlike ZoneDetails, which passes
            // null.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalZonesCreate))
                return;
            loadLanguageResources();
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Zones");
                GetPolygons();
            }
        }
        catch (Exception exception)
        {
            Shared.Log.Error(exception.Message, exception);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Zones);
        SetActiveMenuItems("ParentSettings", "Zones");

        PageHeaderLabel.Text = Resx.Zones;
    }
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect($"~/Zones/ZoneList.aspx");
    }

    // Recupera todos os poligonos das zonas ativas e serializa-os para a página
    public void GetPolygons()
    {
        // A null result from the query passes through ?. and gives "[]", the same as no active
        // zones.
        var allZones = TimeTrackLogic.Logic.Database.GetAllZoneDto()
        ?.Where(x => x.Active)
        .ToList();

        if (allZones == null || allZones.Count == 0)
        {
            poligonosJson = "[]";
            return;
        }

        // The first row of a polygon creates its entry and later rows append points; if one
        // IdPolygons appeared under two zones, the first zone's name and id would be kept.
        var polygonsByKey = new Dictionary<Guid, Polygons>(); // key = IdPolygons

        foreach (var z in allZones)
        {
            var geofences = TimeTrackLogic.Logic.Database.GetZoneGeofenceListDtoByZone(z.IdZones);
            if (geofences == null || geofences.Count == 0) continue;

            // Double quotes in the zone name become spaces: a zone named Zone "A" is shown as Zone
            // A .
            var zoneName = (z?.Name ?? string.Empty).Replace('"', ' ');

            foreach (var g in geofences)
            {
                if (!polygonsByKey.TryGetValue(g.IdPolygons, out var poly))
                {
                    poly = new Polygons
                    {
                        zoneName = zoneName,
                        idPolygons = g.IdPolygons,
                        idZones = z.IdZones,
                        type = g.Type,
                        coordinates = new List<Coordinates>(),
                        radius = g.Radius
                    };
                    polygonsByKey.Add(g.IdPolygons, poly);
                }

                poly.coordinates.Add(new Coordinates { coordinates = g.Coordinates });
            }
        }

        // Build the final list from the dictionary’s Value collection
        var polignosData = polygonsByKey.Values.ToList();

        var javaScriptSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
        // Serialized only on the first GET; postbacks keep the empty default.
        poligonosJson = javaScriptSerializer.Serialize(polignosData);
    }
}
