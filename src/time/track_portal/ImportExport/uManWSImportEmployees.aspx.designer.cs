namespace time.track_portal.ImportExport
{
    public partial class uManWSImportEmployees
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::DevExpress.Web.ASPxImage PageHeaderImage;
        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected global::DevExpress.Web.ASPxButton ButtonImport;
        protected global::DevExpress.Web.ASPxButton ButtonCreate;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelWS;
        protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxWS;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelLogin;
        protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxLogin;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelPassword;
        protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxPassword;
        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    }
}
