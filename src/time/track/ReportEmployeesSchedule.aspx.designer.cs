namespace time.track
{
    public partial class ReportEmployeesSchedule
    {
        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

        protected global::SelectionTree SelectionTree;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel3;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxYear;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel000;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMonth;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel4;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxWeek;

        protected global::DevExpress.Web.ASPxButton ASPxButtonReport;

        protected global::DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;
    }
}
