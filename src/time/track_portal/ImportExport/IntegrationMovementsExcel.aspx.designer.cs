namespace time.track_portal.ImportExport
{
    public partial class IntegrationMovementsExcel
    {
        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected global::DevExpress.Web.ASPxButton ButtonImport;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelMonth;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMonth;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelYear;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxYear;
        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    }
}
