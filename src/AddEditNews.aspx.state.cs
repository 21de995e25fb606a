/*
 * Session-backed tables for the news edit page, so the news details and news types survive between
 * postbacks.
 */
using System.Data;

public partial class News_AddEditNews
{
    protected DataTable dtNewsDetails
    {
        get { return (DataTable)Session["dtNewsDetails"]; }
        set { Session["dtNewsDetails"] = value; }
    }

    protected DataTable dtNewsType
    {
        get { return (DataTable)Session["dtNewsType"]; }
        set { Session["dtNewsType"] = value; }
    }
}
