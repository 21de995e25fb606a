/*
 * Shows, for users with alerts read access, the alert emails sent to chosen employees within a
 * date range. Page_Load sets labels on every request and, on first load, fills the date editors
 * from the employee's stored filter dates. ASPxButtonConsult_Click saves the chosen dates back to
 * those filters, queries the emails and binds them. Later postbacks and callbacks rebind whatever
 * dtExportAlertsEmails holds.
 */
using System;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic.Resources.Localization;
using Shared = time.track.utils.Shared;

namespace time.track.portal
{
    public partial class AlertExportEmails : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception, including one from the access check, is logged with an empty message
            // and the page renders as it stands.
            try
            {
                //Check user access read
                if (!this.ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalConfigurationsAlertsRead))
                    return;

                loadLanguageResources();
                if (!IsCallback && !IsPostBack)
                {
                    AddViewPageAudit("Alerts");
                    // When the role's OnlyIsDataBool flag is set, the department tree and its
                    // label are hidden.
                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                    {
                        SelectionTree.DdNodes.Visible = false;
                        ASPxLabelDepartamento.Visible = false;
                    }
                    ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                    ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                }

                // When dtExportAlertsEmails is null the grid is left unbound.
                if (IsCallback || IsPostBack) {
                    if(dtExportAlertsEmails != null)
                    {
                        ASPxGridView1.DataSource = dtExportAlertsEmails;
                        ASPxGridView1.DataBind();
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error(string.Empty, ex);
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Settings, Resx.Alerts);
            SetActiveMenuItems("ParentSettings", "Alerts");

            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = Resx.Alerts;
        }
       
        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEditStartDate.Date;

            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEditEndDate.Date;

            var listEmployees = SelectionTree.GetSelectedIdEmployeesList();
            // The range runs from midnight of the start date to one second before midnight after
            // the end date, so an end date of day D covers all of D up to 23:59:59.
            dtExportAlertsEmails = TimeTrackLogic.Logic.DbMethods.GetEmailsSentByEmployeesAndDate(listEmployees, ASPxDateEditStartDate.Date.Date, ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1));
            ASPxGridView1.DataSource = dtExportAlertsEmails;
            ASPxGridView1.DataBind();
        }
    }
}
