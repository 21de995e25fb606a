/*
 * Lists services in a grid bound to dtService, a table loaded through DbMethods.getAllService and
 * reshaped for display. On the first GET, text columns are added for the active, repeat and
 * repeat-time flags, and the day digits in daysToRepeat become localized day names. Later requests
 * rebind the table that was already prepared. Access depends on a cloud or licence condition
 * rather than a function id. Deletion calls DbMethods.deleteService and then reloads everything.
 */
using System;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic.Resources.Localization;
using time.track.utils;
using time.track.logic;
using Shared = time.track.logic.Shared;

public partial class Service : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ButtonNew;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton editButton;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected GenericExport btnExport;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Access is granted when running in the cloud or when the licence enables the service
            // module. The null-conditional operators turn a missing logic object or licence into
            // false instead of throwing.
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleService == true))
            {
                return;
            }

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Services");
                LoadInitData();
            }
            else if(dtService != null)
            {
                this.ASPxGridView1.DataSource = dtService;
                this.ASPxGridView1.DataBind();
            }

            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "AddService.aspx?idService=";
        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }
    }


    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Service);
        SetActiveMenuItems("ParentSettings", "Service");
        ConfigureGridResources(ASPxGridView1);
        this.PageHeaderLabel.Text = Resx.Service;
        this.ButtonNew.Text = Resx.New;
    }

    private void LoadInitData()
    {
        dtService = TimeTrackLogic.Logic.DbMethods.getAllService();

        // These extra columns hold display text, and the raw flag columns stay in the table.
        dtService.Columns.Add("activeText",typeof(string));
        dtService.Columns.Add("repeatText",typeof(string));
        dtService.Columns.Add("repeatTimeText",typeof(string));

        for (int i = 0; i < dtService.Rows.Count; i++)
        {
            // Each digit 1 to 7 is replaced in turn by a day name, with 1 as Sunday. For example,
            // a value such as "2,4" becomes the Monday and Wednesday resource texts, with the
            // separator kept.
            dtService.Rows[i]["daysToRepeat"] = dtService.Rows[i]["daysToRepeat"].ToString().Replace("1", Resx.Sunday);
            dtService.Rows[i]["daysToRepeat"] = dtService.Rows[i]["daysToRepeat"].ToString().Replace("2", Resx.Monday);
            dtService.Rows[i]["daysToRepeat"] = dtService.Rows[i]["daysToRepeat"].ToString().Replace("3", Resx.Tuesday);
            dtService.Rows[i]["daysToRepeat"] = dtService.Rows[i]["daysToRepeat"].ToString().Replace("4", Resx.Wednesday);
            dtService.Rows[i]["daysToRepeat"] = dtService.Rows[i]["daysToRepeat"].ToString().Replace("5", Resx.Thursday);
            dtService.Rows[i]["daysToRepeat"] = dtService.Rows[i]["daysToRepeat"].ToString().Replace("6", Resx.Friday);
            dtService.Rows[i]["daysToRepeat"] = dtService.Rows[i]["daysToRepeat"].ToString().Replace("7", Resx.Saturday);

            // The flags are compared as the string "1", so any other value, DBNull included, gets
            // the negative label. The labels are fixed strings, not Resx resources.
            if (dtService.Rows[i]["active"].ToString() == "1" )
            { 
                dtService.Rows[i]["activeText"] = "Sim";
            }
            else
            {
                dtService.Rows[i]["activeText"] = "Não";
            }

            if (dtService.Rows[i]["repeat"].ToString() == "1")
            {
                dtService.Rows[i]["repeatText"] = "Sim";
            }
            else
            {
                dtService.Rows[i]["repeatText"] = "Não";
                // Days are cleared for services that do not repeat, so no schedule is shown for
                // them.
                dtService.Rows[i]["daysToRepeat"] = "";
            }

            // Unlike the two flags above, repeatTime is converted with Convert.ToBoolean instead
            // of being compared to "1".
            if (Convert.ToBoolean(dtService.Rows[i]["repeatTime"]) == true)
            {
                dtService.Rows[i]["repeatTimeText"] = "Sim";
            }
            else
            {
                dtService.Rows[i]["repeatTimeText"] = "Não";
            }

        }

        this.ASPxGridView1.DataSource = dtService;
        this.ASPxGridView1.DataBind();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/Configurations/AddService.aspx");
    }

    
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {

        // The built-in delete is cancelled. Any non-negative result from deleteService, zero
        // included, counts as success and triggers a full reload and reformat.
        e.Cancel = true;
        var idCloudService = e.Keys["idCloudService"].ToString();
        try
        {
            
            if (TimeTrackLogic.Logic.DbMethods.deleteService(idCloudService) >= 0)
            {
                ShowAlertBox(Resx.SuccessfullyDeleteService, "Success");
                LoadInitData();
            }
            else
            {
                ShowAlertBox(Resx.ErrorDeleteService, "Error");
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged, and no alert is shown to the user.
            Shared.Log.Error("Error delete service: " + idCloudService, ex);
        }
    }

}
