/*
 * Shows and saves one scheduled service record. Page_Load checks access against the cloud flag or
 * the service module. On the first request only, it sets the texts, adds the seven day choices and
 * loads either a new DTO or, when idService is in the query string, the stored service.
 * ButtonSave_Click reads idService again to decide between add and update, reloads the record,
 * copies the controls into it and reports the outcome through the alert box.
 */
using System;
using System.Linq;
using DevExpress.Web;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

/// <summary>
/// A scheduled service, new or (?idService=) edited; reached from the Services list, behind the same
/// cloud or service module check.
/// </summary>
public partial class AddService : BasePageExtended
{
    protected ASPxLabel PageHeaderLabel;
    protected ASPxLabel ASPxLabelName;
    protected ASPxTextBox ASPxTextBoxName;
    protected ASPxCheckBox ASPxCheckBoxActive;
    protected ASPxCheckBox ASPxCheckBoxRepeat;
    protected ASPxLabel ASPxLabelDaysToRepeat;
    protected ASPxCheckBoxList ASPxCheckBoxListDaysToRepeat;
    protected ASPxCheckBox ASPxCheckBoxRepeatTime;
    protected ASPxButton ButtonSave;
    protected ASPxButton ButtonBack;

    protected void Page_Load(object sender, EventArgs e)
    {
        // With a null function id, only the module flag decides. TimeTrackLogic may be null, and
        // the ?. chains turn that into false rather than an exception.
        if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleService == true))
        {
            return;
        }

        if (!IsCallback && !IsPostBack)
        {
            UpdateBreadcrumbText(Resx.Settings, Resx.Service);
            SetActiveMenuItems("ParentSettings", "Service");
            PageHeaderLabel.Text = Resx.Service;
            ASPxLabelName.Text = "*" + Resx.Name + ":";
            ASPxCheckBoxActive.Text = Resx.Active;
            ASPxCheckBoxRepeat.Text = Resx.Repeat;
            ASPxLabelDaysToRepeat.Text = Resx.DaysToRepeat + ":";
            ASPxCheckBoxRepeatTime.Text = Resx.RepeatTime;
            ButtonSave.Text = Resx.Save;
            ButtonBack.Text = Resx.Return;

            // Days "1" (Sunday) to "7", as the list shows them.
            foreach (var day in new[] { Resx.Sunday, Resx.Monday, Resx.Tuesday, Resx.Wednesday, Resx.Thursday, Resx.Friday, Resx.Saturday })
                ASPxCheckBoxListDaysToRepeat.Items.Add(day, (ASPxCheckBoxListDaysToRepeat.Items.Count + 1).ToString());

            // A missing idService means a new, empty DTO; a present value that is not a GUID makes
            // Guid.Parse throw.
            var service = Request.QueryString["idService"] == null
                ? new CloudServiceDto()
                : TimeTrackLogic.Logic.Database.GetCloudServiceDto(Guid.Parse(Request.QueryString["idService"]));
            ASPxTextBoxName.Text = service.Name;
            ASPxCheckBoxActive.Checked = service.Active;
            ASPxCheckBoxRepeat.Checked = service.Repeat;
            // DaysToRepeat is a comma-separated list of the day values added above. Parts with no
            // matching item are skipped, so for "2,6" only Monday and Friday are ticked.
            foreach (var day in service.DaysToRepeat.Split(','))
                if (ASPxCheckBoxListDaysToRepeat.Items.FindByValue(day) is ListEditItem item) item.Selected = true;
            ASPxCheckBoxRepeatTime.Checked = service.RepeatTime;
        }
    }

    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        // A name of only spaces counts as empty, and the click ends before anything is loaded or
        // saved.
        if (ASPxTextBoxName.Text.Trim() == string.Empty)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName);
            return;
        }

        var newRecord = Request.QueryString["idService"] == null;
        // Edits start from the stored record, so any field this page does not set keeps its stored
        // value on update.
        var service = newRecord ? new CloudServiceDto() : TimeTrackLogic.Logic.Database.GetCloudServiceDto(Guid.Parse(Request.QueryString["idService"]));
        service.Name = ASPxTextBoxName.Text.Trim();
        service.Active = ASPxCheckBoxActive.Checked;
        service.Repeat = ASPxCheckBoxRepeat.Checked;
        // The selected values are joined with commas, e.g. Monday and Friday give "2,6", the same
        // form Page_Load splits on the next visit.
        service.DaysToRepeat = string.Join(",", ASPxCheckBoxListDaysToRepeat.SelectedValues);
        service.RepeatTime = ASPxCheckBoxRepeatTime.Checked;

        // The success alert is given Services.aspx as its third argument, while the error alert is
        // not and leaves the entered values on the page.
        if (newRecord ? TimeTrackLogic.Logic.Database.AddCloudServiceDto(service) : TimeTrackLogic.Logic.Database.UpdateCloudServiceDto(service))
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
        Page.Response.Redirect("~/Configurations/Services.aspx");
    }
}
