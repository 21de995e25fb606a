namespace time.track_portal.ImportExport
{
    public partial class SAPImportEmployees
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::DevExpress.Web.ASPxImage PageHeaderImage;

        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

        protected global::DevExpress.Web.ASPxButton ButtonImport;

        protected global::System.Web.UI.WebControls.Button ButtonUploadDocument;

        protected global::System.Web.UI.WebControls.FileUpload FileUploadDocument;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    }
}
