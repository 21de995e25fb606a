/*
 * Lists every alert in a grid and keeps the list in the session, so postbacks and callbacks rebind
 * without querying again. The first load fills that list and hides the New button from users
 * without create rights. Deleting a row removes it from the database and reloads the list. The two
 * buttons redirect to the alert details page and the email export page.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic.Resources.Localization;
using time.track.logic.Dtos;
using Shared = time.track.utils.Shared;
using time.track.logic;

namespace time.track.portal
{
    public partial class AlertList : BasePageExtended
    {
        /// <summary>
        /// The getter returns null until LoadInitData has stored a list. The setter replaces any
        /// earlier value under the same key.
        /// </summary>
        public List<AlertDto> AlertDtoList
        {
            get { return (List<AlertDto>)Session["AlertDtoList"]; }
            set { Session.Add("AlertDtoList", value); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                //Check user access read
                if (!this.ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAlertsRead))
                    return;

                loadLanguageResources();
                if (!IsCallback && !IsPostBack)
                {
                    AddViewPageAudit("Alerts");
                    LoadInitData();
                    if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAlertsCreate))
                    {
                        ButtonNew.Visible = false;
                    }
                }
                else
                {
                    // Postbacks and callbacks rebind from the session list and do not reload from
                    // the database.
                    BindGridView();
                }


                // Set on every request so the client-side grid script always has the edit page
                // URL, which ends in the idAlerts query parameter and is waiting for a key.
                ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "AlertDetails.aspx?idAlerts=";
            }
            catch (Exception ex)
            {
                Shared.Log.Error(string.Empty, ex);
            }
        }

        private void BindGridView()
        {
            ASPxGridView1.DataSource = AlertDtoList;
            ASPxGridView1.DataBind();
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Settings, Resx.Alerts);
            SetActiveMenuItems("ParentSettings", "Alerts");

            ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAlertsUpdate, Oids.idFunctionstimetrackPortalConfigurationsAlertsDelete);

            PageHeaderLabel.Text = Resx.Alerts;
            ButtonNew.Text = Resx.New;
        }
        private void LoadInitData()
        {
            AlertDtoList = TimeTrackLogic.Logic.Database.GetAllAlertDto();
            BindGridView();
        }

        protected void ButtonNew_Click(object sender, EventArgs e)
        {
            Page.Response.Redirect("~/Alerts/AlertDetails.aspx");
        }

        protected void ButtonExportAlertsEmails_Click(object sender, EventArgs e)
        {
			Page.Response.Redirect("~/Alerts/AlertExportEmails.aspx");
		}

		protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
		{
            // Cancelling first stops the grid from trying its own delete on the bound list;
            // removal goes through the database call below.
            e.Cancel = true;
            Guid idAlert;
			// A key that isn't a valid Guid does nothing and shows no message.
			if (Guid.TryParse(e.Keys["IdAlerts"].ToString(), out idAlert)) {
				if (TimeTrackLogic.Logic.Database.DeleteAlertDto(idAlert)) {

					ShowAlertBox(Resx.AlertDeletedSuccessfully, "Success", "");
					// Reloading refreshes the session list so the deleted alert drops out of the
					// grid.
					LoadInitData();

				} else {
					ShowAlertBox(Resx.ErrorDeletingAlert, "Error", "");
				}
			}
		}
	}
}
