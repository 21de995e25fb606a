using System.Data;
public partial class PackageHoursToJustificationByEmployee
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxImage PageHeaderImage;

    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxButton ASPxButton2;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelDepartamento;

    protected global::SelectionTree SelectionTree;

    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

    protected global::GenericExport btnExport;

    protected global::DevExpress.Web.ASPxButton ASPxButtonApproveSelected;

    protected global::DevExpress.Web.ASPxButton ASPxButtonDeleteSelected;
    protected DataTable dtPackageHours
    {
        get { return (DataTable)Session["dtPackageHours"]; }
        set { Session["dtPackageHours"] = value; }
    }
}
