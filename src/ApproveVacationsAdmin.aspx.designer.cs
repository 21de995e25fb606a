public partial class ApproveVacationsAdmin
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;

    protected DevExpress.Web.ASPxImage PageHeaderImage;

    protected DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected DevExpress.Web.ASPxButton ASPxButton2;

    protected DevExpress.Web.ASPxLabel ASPxLabelDepartamento;

    protected SelectionTree SelectionTree;

    protected DevExpress.Web.ASPxGridView ASPxGridView1;

    protected GenericExport btnExport;

    protected DevExpress.Web.ASPxButton ASPxButtonApproveSelected;

    protected DevExpress.Web.ASPxButton ASPxButtonDeleteSelected;
}
