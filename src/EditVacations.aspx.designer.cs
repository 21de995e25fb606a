public partial class PanelEditVacations
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

    protected global::DevExpress.Web.ASPxButton ASPxButtonRefreshProfile;

    protected global::DevExpress.Web.ASPxButton ButtonNew;
}
