/*
 * Shows the telework dashboard once the licence and access check for the telework module passes.
 * On every request that passes, it sets the breadcrumb, active menu items, header and six
 * localized list and refresh texts. Only on the first load does it set the date picker to the
 * current time and write the number of online telework users into a page element.
 */
using DevExpress.Web;
using System;
using System.Web.UI.HtmlControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public class Common_DashTelework : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxDateEdit ASPxDateEditDatedashboard;
    protected HtmlGenericControl divOnlineTelework;

    /// <summary>
    /// Portuguese defaults for the client-side paging and pull-to-refresh texts. They are protected
    /// so the page markup can read them, and loadLanguageResources replaces all six with localized
    /// resources on every request that passes the access check.
    /// </summary>
    protected string textMore = "Mais";
    protected string textNoData = "Sem dados";
    protected string textLoading = "A carregar";
    protected string textRelease = "Solte para atualizar";
    protected string textPull = "Puxe para atualizar";
    protected string textRefresh = "A atualizar";

    protected void Page_Load(object sender, EventArgs e)
    {
        bool? teleworkValidation = TimeTrackLogic?.fLicence?.ModuleTelework;

        if(!ValidateUserAccess(null, teleworkValidation))
        {
            return;
        }

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("DashboardPreferences");
            try
            {
                // Converts the current UTC time into the time zone whose id is stored in the
                // parameters. If that id is unknown or the conversion throws, the catch logs the
                // error and falls back to the server's local time.
                ASPxDateEditDatedashboard.Date = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, TimeTrackLogic.Logic.Parameters.ParametersDto.GmtTime);
            }
            catch (Exception exc)
            {
                ASPxDateEditDatedashboard.Date = DateTime.Now;
                Log.Error("", exc);
            }

            divOnlineTelework.InnerText = string.Format(Resx.TeleworkUsersOnline, TimeTrackLogic.Logic.DbMethods.GetTelewrokUsersOnline());
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Telework, "Dashboard " + Resx.Telework);
        SetActiveMenuItems("ParentTelework", "DashboardTelework");

        PageHeaderLabel.Text = "Dashboard " + Resx.Telework;

        textMore = Resx.More;
        textNoData = Resx.NoData;
        textLoading = Resx.Loading;
        textRelease = Resx.ReleaseToRefresh;
        textPull = Resx.PullToRefresh;
        textRefresh = Resx.Updating;
    }

    protected void ASPxDateEditDateDashTelework_DateChanged(object sender, EventArgs e)
    {
    }
}
