/*
 * Fills an About page with licence limits, SMS usage, module activation, version, hardware ID and
 * external links. Page_Load checks access through ValidateUserAccess first and returns without
 * filling anything if that check fails. Otherwise loadLanguageResources reads values from
 * TimeTrackLogic and its licence object into the declared controls. Module labels are looked up by
 * id with FindControl and handed to ApplyModuleStatus, which sets their text and CSS class from a
 * licence flag.
 */
using System;
using System.Web;
using System.Web.UI;
using DevExpress.Web;
using time.track.framework;

namespace time.track_portal.Common
{
    public class About : BasePageExtended
    {
        /// <summary>
        /// ASP.NET binds these protected fields to the page's server controls whose ids match the
        /// field names.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl aboutTitleText;
        protected ASPxLabel ASPxLabelUsers;
        protected ASPxLabel ASPxLabelLogins;
        protected ASPxLabel ASPxLabelTerminals;
        protected ASPxLabel ASPxLabelSMSAcquired;
        protected ASPxLabel ASPxLabelSMSSent;
        protected ASPxLabel ASPxLabelSMSAvailable;
        protected ASPxLabel modulo_cloudservice;
        protected ASPxLabel modulo_dashboardbi;
        protected ASPxLabel modulo_teletrabalho;
        protected ASPxLabel modulo_gestao_tarefas;
        protected ASPxLabel modulo_api;
        protected System.Web.UI.HtmlControls.HtmlAnchor companyUrl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl companyUrlText;
        protected System.Web.UI.HtmlControls.HtmlAnchor siteUrl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl siteUrlText;
        protected System.Web.UI.HtmlControls.HtmlAnchor helpdeskUrl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl helpdeskUrlText;
        protected ASPxLabel ASPxLabelVersion;
        protected ASPxLabel ASPxLabelHardwareID;
        protected ASPxLabel ASPxLabelCopyright;
        protected System.Web.UI.HtmlControls.HtmlAnchor appStoreUrl;
        protected System.Web.UI.HtmlControls.HtmlAnchor googlePlayUrl;

        protected void Page_Load(object sender, EventArgs e)
        {
            // When access validation fails, every label and link keeps whatever the markup gives
            // it.
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();
        }

        private void loadLanguageResources()
        {
            ASPxLabelUsers.Text = TimeTrackLogic.fLicence.UsersLimit.ToString();
            ASPxLabelLogins.Text = TimeTrackLogic.fLicence.NumberLoginsCloud.ToString();
            ASPxLabelTerminals.Text = TimeTrackLogic.fLicence.DevicesLimit.ToString();
            ASPxLabelVersion.Text = TimeTrackLogic.fLicence.Version + ": v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // The year comes from the server clock at request time.
            ASPxLabelCopyright.Text = DateTime.Now.Year.ToString() + " Copyright © " + TimeTrackLogic.TitleApplication + " ";
            ASPxLabelHardwareID.Text = Licence.GetHardwareID();

            int SMSSended = TimeTrackLogic.Logic.DbMethods.GetTotalOfSMSSended();
            // The SMS count depends on UseCloud: NumberSMSCloud when it is true, otherwise
            // NumberSms.
            int SMSAcquired = TimeTrackLogic.UseCloud ? TimeTrackLogic.fLicence.NumberSMSCloud : TimeTrackLogic.fLicence.NumberSms;
            ASPxLabelSMSAcquired.Text = SMSAcquired.ToString();
            ASPxLabelSMSSent.Text = SMSSended.ToString();
            // There is no clamping, so 100 acquired and 120 sent shows -20 available.
            ASPxLabelSMSAvailable.Text = (SMSAcquired - SMSSended).ToString();

            // Modules status
            ApplyModuleStatus(FindControl("modulo_teletrabalho"), TimeTrackLogic.fLicence.ModuleTelework);
            // The id strings must match the markup, because a control that is not found gives null
            // and ApplyModuleStatus then leaves it unchanged.
            ApplyModuleStatus(FindControl("modulo_gestao_tarefas"), TimeTrackLogic.fLicence.ModuleTaskManagement);
            ApplyModuleStatus(FindControl("modulo_cloudservice"), TimeTrackLogic.fLicence.AccessCloud);
            ApplyModuleStatus(FindControl("modulo_api"), TimeTrackLogic.fLicence.ModuleWS);
            ApplyModuleStatus(FindControl("modulo_dashboardbi"), TimeTrackLogic.fLicence.ModuleDashboardBI);

            appStoreUrl.HRef = TimeTrackLogic.AppStoreUrl;
            googlePlayUrl.HRef = TimeTrackLogic.GooglePlayUrl;

            // Solutions urls
            companyUrl.HRef = TimeTrackLogic.CompanySite;
            helpdeskUrl.HRef = TimeTrackLogic.HelpdeskSite;
            siteUrl.HRef = TimeTrackLogic.SolutionSite;

            // Urls
            companyUrlText.InnerText = TimeTrackLogic.CompanySite.Replace("https://", "");
            helpdeskUrlText.InnerText = TimeTrackLogic.HelpdeskSite.Replace("https://", "");
            siteUrlText.InnerText = TimeTrackLogic.SolutionSite.Replace("https://", "");

            // Titulos
            aboutTitleText.InnerText = TimeTrackLogic.FooterApplication + " CloudService";
        }

        /// <summary>
        /// Does nothing if the control is null or is not an ASPxLabel. Both CSS class strings share
        /// about_module_status, and the second class switches between the active and inactive
        /// styles.
        /// </summary>
        private void ApplyModuleStatus(System.Web.UI.Control statusElement, bool isActive)
        {
            if (statusElement != null)
            {
                var statusLabel = statusElement as ASPxLabel;
                if (statusLabel != null)
                {
                    if (isActive)
                    {
                        statusLabel.CssClass = "about_module_status about_status_active";
                        statusLabel.Text = "ativo";
                    }
                    else
                    {
                        statusLabel.CssClass = "about_module_status about_status_inactive";
                        statusLabel.Text = "inativo";
                    }
                }
            }
        }
    }
}
