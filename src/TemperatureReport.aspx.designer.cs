public partial class TemperatureReport
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

    protected global::DevExpress.Web.ASPxRadioButtonList ASPxRadioButtonList;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel2;

    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditStart;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel3;

    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditStop;

    protected global::DevExpress.Web.ASPxButton ASPxButtonReport;

    protected global::DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;
}
