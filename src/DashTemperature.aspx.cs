/*
 * Serves a temperature dashboard page. After a licence-gated access check, every request localizes
 * the breadcrumb, header, refresh captions and filter labels. On the first load only, it records a
 * view audit, restores the saved filter choice and shows today's counts of normal and elevated
 * records. Changing the filter stores the new value and asks the browser to run
 * LoadDataUpdateCharts once the response arrives.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;

public partial class Common_DashTemperature : BasePageExtended
{
    /// <summary>
    /// These are defaults only; loadLanguageResources overwrites each of them with localized text
    /// on every request that passes the access check.
    /// </summary>
    protected string textMore = "Mais";
    protected string textNoData = "Sem dados";
    protected string textLoading = "A carregar";
    protected string textRelease = "Solte para atualizar";
    protected string textPull = "Puxe para atualizar";
    protected string textRefresh = "A atualizar";

    protected void Page_Load(object sender, EventArgs e)
    {
        // When access is refused the method stops here, so neither localization nor the first-load
        // setup runs.
        if (!ValidateUserAccess(null, this.TimeTrackLogic?.fLicence?.ModuleTemperature)) { return; }

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("DashboardPreferences");
            ASPxRadioButtonList.Value = radioButtonTemperatureFilterSelected.ToString();
            // The range runs from midnight to one second before the next midnight, e.g. 00:00:00
            // to 23:59:59 today. The shown count is the row total of the returned table, with 2
            // queried for the normal label and 1 for the elevated one, as in the radio item
            // labels.
            divOnlineTemperatureNormal.InnerText = Resx.NormalTemperature + ": " + TimeTrackLogic.Logic.DbMethods.GetTemperatureRecord(2, DateTime.Now.Date, DateTime.Now.Date.AddDays(1).AddSeconds(-1)).Rows.Count;
            divOnlineTemperatureElevated.InnerText = Resx.ElevatedTemperature + ": " + TimeTrackLogic.Logic.DbMethods.GetTemperatureRecord(1, DateTime.Now.Date, DateTime.Now.Date.AddDays(1).AddSeconds(-1)).Rows.Count;
        }


    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Temperature, Resx.TemperatureDashboard);
        SetActiveMenuItems("ParentTemperature", "TemperatureDashboard");

        PageHeaderLabel.Text = Resx.TemperatureDashboard;

        textMore = Resx.More;
        textNoData = Resx.NoData;
        textLoading = Resx.Loading;
        textRelease = Resx.ReleaseToRefresh;
        textPull = Resx.PullToRefresh;
        textRefresh = Resx.Updating;

        ASPxLabel1.Text = Resx.Filter + ":";
        for (int i = 0; i < ASPxRadioButtonList.Items.Count; i++)
        {
            if (ASPxRadioButtonList.Items[i].Value.Equals("0"))
            {
                ASPxRadioButtonList.Items[i].Text = Resx.AllM;
                continue;
            }
            if (ASPxRadioButtonList.Items[i].Value.Equals("1"))
            {
                ASPxRadioButtonList.Items[i].Text = Resx.ElevatedTemperature;
                continue;
            }
            if (ASPxRadioButtonList.Items[i].Value.Equals("2"))
            {
                ASPxRadioButtonList.Items[i].Text = Resx.NormalTemperature;
                continue;
            }
        }
    }

    protected void ASPxDateEditDateDashTemperature_DateChanged(object sender, EventArgs e)
    {

    }

    protected void ASPxRadioButtonList_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The same field is read on the first load to preselect the list.
        radioButtonTemperatureFilterSelected = Convert.ToInt32(ASPxRadioButtonList.Value);
        // As a startup script, the call runs in the browser after this postback's response has
        // loaded.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "CallLoadDataUpdateCharts", "LoadDataUpdateCharts();", true);
    }
}
