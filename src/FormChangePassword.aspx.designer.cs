public partial class FormChangePassword
{
    protected global::DevExpress.Web.ASPxTextBox txtNewPassword1;
    protected global::DevExpress.Web.ASPxTextBox txtNewPassword2;
    protected global::DevExpress.Web.ASPxButton ButtonOk;
    protected global::System.Web.UI.WebControls.Label LabelCopyright;
}
