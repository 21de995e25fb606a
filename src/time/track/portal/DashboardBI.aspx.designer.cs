namespace time.track.portal
{
    public partial class DashboardBI
    {
        protected global::System.Web.UI.WebControls.Panel MainPanel;

        protected global::DevExpress.DashboardWeb.ASPxDashboard ASPxDashboard1;
    }
}
