public partial class ReportEmployeesScheduleMonth
{
	protected global::System.Web.UI.UpdatePanel UpdatePanel1;

	protected global::DevExpress.Web.ASPxImage PageHeaderImage;

	protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

	protected global::DevExpress.Web.ASPxButton ASPxButtonReport;

	protected global::DevExpress.Web.ASPxLabel ASPxLabel3;

	protected global::SelectionTree SelectionTree;

	protected global::DevExpress.Web.ASPxLabel ASPxLabel4;

	protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxYear;

	protected global::DevExpress.Web.ASPxLabel ASPxLabel000;

	protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMonth;

	protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxCustom;

	protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxShowScheduleOnVacations;

	protected global::DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;
}
