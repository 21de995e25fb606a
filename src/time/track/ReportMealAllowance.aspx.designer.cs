namespace time.track
{
    public partial class ReportMealAllowance
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::DevExpress.Web.ASPxImage PageHeaderImage;

        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

        protected global::DevExpress.Web.ASPxButton ASPxButtonReport;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

        protected global::SelectionTree SelectionTree;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelStartDate;

        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelEndDate;

        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;

        protected global::DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;
    }
}
