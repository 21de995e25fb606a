/*
 * Lists every canteen menu in a grid and lets the user start a new menu, edit one, or delete one.
 * On the first request, LoadInitData fetches all menus, fills a localized weekday name for each
 * row, and binds the grid. Later postbacks and callbacks rebind the grid from dtCanteenMenu.
 * Deleting a row calls DeleteCanteenMenu and then reloads the list.
 */
using DevExpress.Web;
using System;
using System.Data;

namespace time.track.portal.Canteen
{
    public partial class CanteenMenuList : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                //Validate access to the current Page;
                if (!ValidateUserAccess())
                    return;
                loadLanguageResources();
                if (!IsCallback && !IsPostBack)
                {
                    AddViewPageAudit("CanteenMenuList");
                    LoadInitData();
                }
                // The grid gets its data source again on every postback and callback, so the
                // server can still work with the grid's rows during those requests.
                if (IsCallback || IsPostBack)
                {

                    if (dtCanteenMenu != null)
                    {
                        ASPxGridView1.DataSource = dtCanteenMenu;
                        ASPxGridView1.DataBind();
                    }
                }

                // Exposes to client script the edit page URL ending in "id=", so a row key can
                // follow it and open CanteenMenuCreateEdit in edit mode.
                ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "CanteenMenuCreateEdit.aspx?id=";

            }
            catch (Exception ex)
            {
                utils.Shared.Log.Error(ex.Message, ex);
            }
        }
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Canteen, "Menu");
            SetActiveMenuItems("ParentCanteen", "CanteenMenu");
            ConfigureGridResources(ASPxGridView1); // Set the common resources for the Grid

            PageHeaderLabel.Text = "Menu";
            ButtonNew.Text = time.track.logic.Resources.Localization.Resx.New;
        }


        /// <summary>
        /// An empty id asks GetCanteenMenu for all menus. The grid is bound even when the table is
        /// null.
        /// </summary>
        private void LoadInitData()
        {

            dtCanteenMenu = TimeTrackLogic.Logic.DbMethods.GetCanteenMenu("");
            if (dtCanteenMenu != null)
            {
                foreach (DataRow row in dtCanteenMenu.Rows)
                {
                    // Turns the stored day number into a localized name in the weekDay column: 1
                    // gives Sunday and 7 gives Saturday. Any value outside 1–7 leaves weekDay as
                    // it was.
                    switch (Convert.ToInt32(row["dayOfWeekUntilAllowReservation"]))
                    {
                        case 1:
                            row["weekDay"] = time.track.logic.Resources.Localization.Resx.Sunday;
                            break;
                        case 2:
                            row["weekDay"] = time.track.logic.Resources.Localization.Resx.Monday;
                            break;
                        case 3:
                            row["weekDay"] = time.track.logic.Resources.Localization.Resx.Tuesday;
                            break;
                        case 4:
                            row["weekDay"] = time.track.logic.Resources.Localization.Resx.Wednesday;
                            break;
                        case 5:
                            row["weekDay"] = time.track.logic.Resources.Localization.Resx.Thursday;
                            break;
                        case 6:
                            row["weekDay"] = time.track.logic.Resources.Localization.Resx.Friday;
                            break;
                        case 7:
                            row["weekDay"] = time.track.logic.Resources.Localization.Resx.Saturday;
                            break;

                    }
                }

            }

            ASPxGridView1.DataSource = dtCanteenMenu;
            ASPxGridView1.DataBind();
        }
        protected void ButtonNew_Click(object sender, EventArgs e)
        {
            Page.Response.Redirect("~/Canteen/CanteenMenuCreateEdit.aspx");
        }
        protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
        {
            // Cancelling stops the grid's own delete. The row is removed through DeleteCanteenMenu
            // instead, using the key from e.Keys.
            e.Cancel = true;

            string id = e.Keys["id"].ToString();
            try
            {
                if (TimeTrackLogic.Logic.DbMethods.DeleteCanteenMenu(id) >= 0)
                {
                    ShowAlertBox("Menu eliminado com sucesso!", "Success", "");
                    // After a successful delete, the table is reloaded from the database so the
                    // grid no longer shows the removed menu.
                    LoadInitData();
                }
                else
                {

                    ShowAlertBox("Erro ao eliminar menu!", "Error", "");
                }
            }

            catch (Exception ex)
            {
                utils.Shared.Log.Error("Error delete cost center: " + id, ex);
            }
        }
    }
}
