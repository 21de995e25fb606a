public partial class EditWarning
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxImage PageHeaderImage;
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ButtonNew;
    protected global::DevExpress.Web.ASPxGridView ASPxGridViewWarnings;
    protected global::DevExpress.Web.GridViewCommandColumnCustomButton processOnServerButtonEdit;
    protected global::DevExpress.Web.GridViewCommandColumnCustomButton deleteButton;
    protected global::GenericExport btnExport;
}
