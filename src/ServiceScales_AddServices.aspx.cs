/*
 * Page that creates or renames a scale service. Page_Load checks module access first. On the first
 * request it labels the page and, when an idService query value is present, shows that service's
 * name. ButtonSave_Click reuses the same query value to choose between adding a new service and
 * updating the stored one.
 */
using System;
using DevExpress.Web;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

/// <summary>
/// A scale service, new or (?idService=) edited; reached from ServiceScales/Services, behind the
/// same scales-services module check.
/// </summary>
public partial class ServiceScales_AddServices : BasePageExtended
{
    protected ASPxLabel PageHeaderLabel;
    protected ASPxLabel ASPxLabelName;
    protected ASPxTextBox ASPxTextBoxName;
    protected ASPxButton ButtonSave;
    protected ASPxButton ButtonBack;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Cloud installations are given access; otherwise the licence's scales-services module
        // decides, and a missing logic or licence counts as no access.
        bool? userHasAccess = (TimeTrackLogic?.IsCloud() ?? false) ? true : (TimeTrackLogic?.fLicence?.ModuleScalesServices ?? false);
        if (!ValidateUserAccess(null, userHasAccess))
            return;

        if (!IsCallback && !IsPostBack)
        {
            UpdateBreadcrumbText(Resx.Schedules, Resx.Services);
            SetActiveMenuItems("ParentSchedules", "Services");
            PageHeaderLabel.Text = Resx.Services;
            ASPxLabelName.Text = "*" + Resx.Name + ":";
            ButtonSave.Text = Resx.Save;
            ButtonBack.Text = Resx.Return;

            if (Request.QueryString["idService"] != null)
                ASPxTextBoxName.Text = TimeTrackLogic.Logic.Database.GetScaleServiceDto(Guid.Parse(Request.QueryString["idService"])).Name;
        }
    }

    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        // A blank or whitespace-only name stops the save before any database call.
        if (ASPxTextBoxName.Text.Trim() == string.Empty)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName);
            return;
        }

        var newRecord = Request.QueryString["idService"] == null;
        // An existing service is read again from the database, and only its name is changed before
        // the update.
        var service = newRecord ? new ScaleServiceDto() : TimeTrackLogic.Logic.Database.GetScaleServiceDto(Guid.Parse(Request.QueryString["idService"]));
        service.Name = ASPxTextBoxName.Text.Trim();

        // The add or update result picks the alert; only on success does the alert get the
        // Services list page as well.
        if (newRecord ? TimeTrackLogic.Logic.Database.AddScaleServiceDto(service) : TimeTrackLogic.Logic.Database.UpdateScaleServiceDto(service))
        {
            ShowAlertBox(Resx.DataSavedSuccessfully, "Success", "Services.aspx");
        }
        else
        {
            ShowAlertBox(Resx.ErrorSavingData, "Error");
        }
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/ServiceScales/Services.aspx");
    }
}
