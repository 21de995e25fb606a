/*
 * Lists the pictures of one telework movement, chosen on the first load by the idMovementTelework
 * query value. RefreshData fetches the picture rows filtered by the radio index and writes each
 * image once as a .jpg under the pictures folder, with a per-client subfolder in cloud mode. It
 * then fills each row's url and portalURL columns and binds the grid. Postbacks rebind the grid
 * from dtTeleworkPictures without a new query, the consult button adds a four-language audit entry
 * before refreshing, and the edit command opens a link in a new window.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;

public partial class Telework_ListPicturesTelework : BasePageExtended
{
    protected string textMoviments = "Movimentos";

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!ValidateUserAccess(null, this.TimeTrackLogic?.fLicence?.ModuleTelework)) { return; }

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Telework");

            try
            {
                // Only a present query value is copied; otherwise idMovementTelework keeps its
                // current value.
                if (Request.QueryString["idMovementTelework"] != null)
                {
                    idMovementTelework = Request.QueryString["idMovementTelework"];
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error getting idEmployee to add data to form: ", ex);
            }

            RefreshData();
        }
        else
        {
            // Postbacks and callbacks rebind the previously loaded table instead of querying
            // again.
            gridList.DataSource = dtTeleworkPictures;
            gridList.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Telework, Resx.Telework);
        SetActiveMenuItems("ParentTelework", "Telework");
        ConfigureGridResources(gridList, null, null, null, null);

        PageHeaderLabel.Text = Resx.Telework;
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxLabel1.Text = Resx.SearchFor + ":";
        textMoviments = Resx.Movements;
    }

    protected void ASPxRadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        RefreshData();
    }

    protected void ButtonRefreshData_Click(object sender, EventArgs e)
    {
        // Each language's ConsultContacts template receives the localized Telework name and the
        // selected filter text, so a radio item must be selected here.
        string auditMessagePT = string.Format(Shared.Rm_GetString("ConsultContacts", "PT"),Shared.Rm_GetString("Telework", "PT"), ASPxRadioButtonList1.SelectedItem.Text);
        string auditMessageEN = string.Format(Shared.Rm_GetString("ConsultContacts", "EN"), Shared.Rm_GetString("Telework", "EN"), ASPxRadioButtonList1.SelectedItem.Text);
        string auditMessageFR = string.Format(Shared.Rm_GetString("ConsultContacts", "FR"), Shared.Rm_GetString("Telework", "FR"), ASPxRadioButtonList1.SelectedItem.Text);
        string auditMessageES = string.Format(Shared.Rm_GetString("ConsultContacts", "ES"), Shared.Rm_GetString("Telework", "ES"), ASPxRadioButtonList1.SelectedItem.Text);
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditMessagePT, auditMessageEN, auditMessageFR, auditMessageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        RefreshData();
    }

    private void RefreshData()
    {
        try
        {
            // With no movement id the grid is left unbound.
            if (idMovementTelework == null || idMovementTelework == "") { return; }

            dtTeleworkPictures = this.TimeTrackLogic.Logic.DbMethods.GetTeleworkPicturesByMovement(idMovementTelework, ASPxRadioButtonList1.SelectedIndex);

            // The folder is created on demand; in cloud mode images go one level deeper, in a
            // folder named after ClientId, and the URLs below follow the same layout.
            String picturesPath = this.TimeTrackLogic.PicturesPath + @"Telework\";

            if (!Directory.Exists(picturesPath)) Directory.CreateDirectory(picturesPath);

            if (this.TimeTrackLogic.IsCloud())
            {
                picturesPath = picturesPath + this.TimeTrackLogic.Logic.ClientId + @"\";

                if (!Directory.Exists(picturesPath)) Directory.CreateDirectory(picturesPath);
            }

            if (dtTeleworkPictures != null && dtTeleworkPictures.Rows.Count > 0)
            {
                foreach (System.Data.DataRow row in dtTeleworkPictures.Rows)
                {
                    // A row stamped 09:05:03 gives yyyyMMdd090503_<number>_<imageName>.jpg; when a
                    // file with that name exists it is reused, not rewritten.
                    string imgName = Convert.ToDateTime(row["date"]).ToString("yyyyMMddHHmmss") + "_" + row["number"].ToString() + "_" + row["imageName"].ToString() + ".jpg";
                    string imgFullPath = picturesPath + imgName;

                    if (!File.Exists(imgFullPath))
                    {
                        System.Drawing.Image img = time.track.logic.Utils.Bytes2Bitmap((byte[])row["imageBytes"]);
                        img.Save(imgFullPath);
                    }

                    Guid g = Guid.NewGuid();
                    // A GUID's 16 bytes encode to 24 Base64 characters ending in "=="; dropping
                    // "=" and "+" leaves at most 22, used as the r query value so each refresh
                    // yields a new URL and the browser reloads the image rather than a cached
                    // copy.
                    string guid = Convert.ToBase64String(g.ToByteArray());
                    guid = guid.Replace("=", "");
                    guid = guid.Replace("+", "");

                    string url = @"../images/Telework/" + imgName + "?r=" + guid;
                    if (this.TimeTrackLogic.IsCloud()) url = @"../images/Telework/" + this.TimeTrackLogic.Logic.ClientId + "/" + imgName + "?r=" + guid;

                    row["url"] = url;
                    // PortalUrl is followed by the relative url without "../", e.g.
                    // images/Telework/<name>.jpg?r=<token>.
                    row["portalURL"] = this.TimeTrackLogic.PortalUrl + url.Replace("../", "");

                }
            }

            gridList.DataSource = dtTeleworkPictures;
            gridList.DataBind();
        }
        catch (Exception ex)
        {
            // Any failure, such as an unwritable folder or unreadable image bytes, is logged and
            // leaves the grid as last bound.
            time.track.utils.Shared.Log.Error("", ex);
        }

    }

    protected void ASPxCheckBox_AllEmployee_CheckedChanged(object sender, EventArgs e)
    {

    }

    protected void ASPxButtonBack_Click(object sender, EventArgs e)
    {
        try
        {            
            // The query value decides the return page: the telework dashboard when a movement id
            // was given, otherwise the movement list.
            if (Request.QueryString["idMovementTelework"] != null)
            {
                Response.Redirect("~/Telework/DashTelework.aspx");
            }
            else
            {
                Response.Redirect("~/Telework/ListMovementsTelework.aspx");
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error getting idEmployee to add data to form: ", ex);
        }
    }

    protected void ImageButtonEdit_Command(object sender, CommandEventArgs e)
    {
        // The argument is placed in the script as the URL to open; a null argument yields an empty
        // URL.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + e.CommandArgument?.ToString() + "','_blank');", true);
    }
}
