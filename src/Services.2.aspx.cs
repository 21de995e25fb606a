/*
 * Shows the user's scale services in a grid and lets them start a new service or delete one.
 * Access is checked first, then texts are loaded from resources. On the first request the rows
 * come from the database and are kept in session. Postbacks and callbacks rebind the grid from
 * that session table. A delete removes the row through DelScalesServices and then reloads the
 * data.
 */
using System;
using DevExpress.Web;
using System.Data;
using time.track.logic.Resources.Localization;
using time.track.utils;

public partial class ServiceScales_Services : BasePageExtended
{
    /// <summary>
    /// Kept in session so postbacks can rebind without a new query; it reads null until
    /// LoadInitData sets it.
    /// </summary>
    public DataTable sessionDataTableServices { get { return (DataTable)Session["ServiceScales_sessionDataTableServices"]; } set { Session.Add("ServiceScales_sessionDataTableServices", value); } }

    public string delete;
    public string yes;
    public string no;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Cloud installs always get access; otherwise the licence's ModuleScalesServices flag
        // decides, and a missing logic or licence object yields false.
        bool? userHasAccess = (TimeTrackLogic?.IsCloud() ?? false) ? true : (TimeTrackLogic?.fLicence?.ModuleScalesServices ?? false);
        // Returning here skips resources and binding entirely.
        if (!ValidateUserAccess(null, userHasAccess))
            return;

        loadLanguageResources();

        // Only the first plain GET queries the database; later requests reuse the cached table so
        // paging and callbacks see the same rows.
        if (!IsCallback && !IsPostBack)
        {
            LoadInitData();
        }
        else
        {
            if (sessionDataTableServices != null ) {
                ASPxGridView1.DataSource = sessionDataTableServices;
                ASPxGridView1.DataBind();
            }
        }
        ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "AddServices.aspx?idService=";
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Schedules, Resx.Services);
        SetActiveMenuItems("ParentSchedules", "Services");

        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = Resx.Services;
        ASPxButtonNew.Text = Resx.New;
        delete = Resx.DeleteQuestion;
        yes = Resx.Confirm;
        no = Resx.Cancel;
    }

    private void LoadInitData()
    {
        // Users with all scales available see every service; others get only the scales tied to
        // their user id.
        if (TimeTrackLogic.Logic.EmployeeDetails.User.AllScalesAvailable)
        {
            sessionDataTableServices = TimeTrackLogic.Logic.DbMethods.GetAllscalesServices();
        }
        else
        {
            sessionDataTableServices = TimeTrackLogic.Logic.DbMethods.GetUsersScales(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
        }

        // A null result leaves the grid unbound; an empty result is bound so no stale rows remain.
        if (sessionDataTableServices != null)
        {
            ASPxGridView1.DataSource = sessionDataTableServices;
            ASPxGridView1.DataBind();
        }
    }

    protected void ASPxButtonNew_Click(object sender, EventArgs e)
    {
       
        Page.Response.Redirect("~/ServiceScales/AddServices.aspx");
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // The grid's built-in delete is cancelled because removal goes through DelScalesServices
        // and rebinding is done by hand.
        e.Cancel = true;
        var keyValue = e.Keys["id_ScalesServices"].ToString();
        try
        {
            // Get service name before deletion for error message
            string serviceName = "";
            // The name is read before deleting, while the row is still bound; it stays empty if no
            // row matches the key.
            var dataSource = ASPxGridView1.DataSource as DataTable;
            if (dataSource != null)
            {
                foreach (DataRow row in dataSource.Rows)
                {
                    if (row["id_ScalesServices"].ToString() == keyValue)
                    {
                        serviceName = row["name"].ToString();
                        break;
                    }
                }
            }

            var result = TimeTrackLogic.Logic.DbMethods.DelScalesServices(keyValue);
            // Zero means success; any other value is reported as a failed delete.
            if (result == 0)
            {
                // Reloading refreshes both the session table and the grid.
                LoadInitData();
                ShowAlertBox(Resx.ChangeWasSuccessful, "Success", "");
            }
            else
            {
                ShowAlertBox(Resx.Country + " " + serviceName + " " + Resx.NotBeenDeleted, "Error", "");
            }
        }
        catch (Exception ex)
        {
            // The failing key is logged, and the user gets only a generic error.
            Shared.Log.Error("Error delete service: " + keyValue, ex);
            ShowAlertBox(Resx.ErrorDeleting, "Error", "");
        }
    }
}
