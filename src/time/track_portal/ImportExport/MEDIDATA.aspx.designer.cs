namespace time.track_portal.ImportExport
{
    public partial class MEDIDATA
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::DevExpress.Web.ASPxImage PageHeaderImage;

        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

        protected global::DevExpress.Web.ASPxButton ButtonImport;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel2;

        protected SelectionTree SelectionTree;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel5;

        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;

        protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxSubsAlim;

        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

        protected global::DevExpress.Web.ASPxButton ButtonCreate;
    }
}
