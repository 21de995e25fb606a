public partial class AuxiliaryTables_MovimentsReasons
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxImage PageHeaderImage;

    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

    protected global::DevExpress.Web.GridViewCommandColumnCustomButton deleteButton;

    protected GenericExport btnExport;

    protected global::DevExpress.Web.ASPxButton ASPxButtonDelete;
}
