public partial class SyncTasksToDevices {
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxImage PageHeaderImage;
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton Button1;
    protected global::DevExpress.Web.ASPxButton ASPxButtonClear;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
    protected global::DevExpress.Web.ASPxDropDownEdit ASPxDropDownEdit1;
    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxDelete;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;
}
