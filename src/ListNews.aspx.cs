/*
 * Shows all news items in a grid and hands editing off to the add/edit page. The read permission
 * gates the page. The create permission decides whether the New button shows, and the update and
 * delete permissions configure the grid's edit and delete buttons. Deletions are intercepted in
 * RowDeleting, carried out through the database layer and followed by a reload of the grid data.
 */
using DevExpress.Web;
using DevExpress.Web.Data;
using System;

public partial class News_ListNews : BasePageExtended
{

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Unlike the add/edit page, this page checks access against the read permission
            // directly.
            if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalNewsRead))
                return;

            this.loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                this.AddViewPageAudit("News");

                this.LoadInitData();

                if (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalNewsCreate))
                {
                    this.ButtonNew.Visible = false;
                }
            }
            else
            {
                // On postbacks and callbacks, the grid is rebound to dtNews only when it is not
                // null, without querying the database again.
                if (this.dtNews != null)
                {
                    this.ASPxGridView1.DataSource = this.dtNews;
                    this.ASPxGridView1.DataBind();
                }
            }
            // Set on every request. The value ends with the idNews key so that a row's id can be
            // appended to open the add/edit page in edit mode.
            this.ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "AddEditNews.aspx?idNews=";
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        //Breadcrumb
        base.UpdateBreadcrumbText(new string[] { time.track.logic.Resources.Localization.Resx.Messages,
                                                 time.track.logic.Resources.Localization.Resx.News });
        //Sidebar Active menu item
        base.SetActiveMenuItems("ParentMessages", "News");

        //Configure permissions for Edit and Delete buttons
        this.ConfigureGridResources(this.ASPxGridView1, time.track.logic.Oids.idFunctionstimetrackPortalNewsUpdate, time.track.logic.Oids.idFunctionstimetrackPortalNewsDelete, null, null);

        this.PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.News;
        this.ButtonNew.Text = time.track.logic.Resources.Localization.Resx.New;
    }

    private void LoadInitData()
    {
        this.dtNews = TimeTrackLogic.Logic.DbMethods.getAllNews();
        this.ASPxGridView1.DataSource = this.dtNews;
        this.ASPxGridView1.DataBind();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/News/AddEditNews.aspx");
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        // Cancelling stops the grid from deleting through its own data source, so the row is
        // removed only by deleteNews below.
        e.Cancel = true;
        string idNews = e.Keys["idNews"].ToString();
        try
        {
            // deleteNews returns 0 on success, and only then is the table reloaded so the grid
            // drops the row.
            if (TimeTrackLogic.Logic.DbMethods.deleteNews(idNews) == 0)
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.NewsSuccessfullyDeleted, "Success", "");
                this.LoadInitData();
            }
            else
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorWhileDeletingNews, "Error", "");
            }
        }
        catch (Exception exc)
        {
            time.track.utils.Shared.Log.Error("Error delete news: " + idNews, exc);
            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorWhileDeletingNews, "Error", "");
        }
    }
}
