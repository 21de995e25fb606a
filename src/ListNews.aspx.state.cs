/*
 * Holds the news table in session so it outlives each request.
 */
using System.Data;

public partial class News_ListNews
{
    protected DataTable dtNews
    {
        get { return (DataTable)Session["dtNews"]; }
        set { Session["dtNews"] = value; }
    }
}
