public partial class ListProfile
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxGridView GridViewEditService;

    protected global::DevExpress.Web.ASPxButton ButtonNew;
}
