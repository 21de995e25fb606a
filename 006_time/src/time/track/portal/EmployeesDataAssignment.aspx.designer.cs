namespace time.track.portal
{
    public partial class EmployeesDataAssignment
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::DevExpress.Web.ASPxImage PageHeaderImage;

        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

        protected global::DevExpress.Web.ASPxButton Button1;

        protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel000;

        protected SelectionTree SelectionTree;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxAction;

        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

        protected GenericExport btnExport;
    }
}
