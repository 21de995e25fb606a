public partial class ReportTaskManagementByDepartment
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxImage PageHeaderImage;
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonReport;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelCostCenter;
    protected SelectionTree SelectionTree;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDeparment;
    protected SelectionTree SelectionTree1;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel3;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    protected global::DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;
}
