public partial class ReportCanteenMenuReservationPlatesCheckIn
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxImage PageHeaderImage;
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelMenu;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMenu;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelStartDate;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelEndDate;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;
    protected global::DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;
}
