using System.Data;

public partial class AllMovements
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelStartDate;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelEndDate;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected DataTable dtAllMovements
    {
        get { return (DataTable)Session["dtAllMovements"]; }
        set { Session["dtAllMovements"] = value; }
    }
}
