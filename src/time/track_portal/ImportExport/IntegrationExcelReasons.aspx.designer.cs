namespace time.track_portal.ImportExport
{
    public partial class IntegrationExcelReasons
    {
        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected global::DevExpress.Web.ASPxButton ButtonImport;
        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    }
}
