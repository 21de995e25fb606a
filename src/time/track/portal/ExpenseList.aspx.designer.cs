namespace time.track.portal
{
    public partial class ExpenseList
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::DevExpress.Web.ASPxImage PageHeaderImage;
        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected global::DevExpress.Web.ASPxButton ASPxButtonNew;
        protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel3;
        protected SelectionTree SelectionTree;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelStartDate;
        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelEndDate;
        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelFilter;
        protected global::DevExpress.Web.ASPxRadioButtonList ASPxRadioButtonList;
        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
        protected GenericExport btnExport;
    }
}
