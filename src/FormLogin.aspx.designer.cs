public partial class FormLogin
{
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxLogin;
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxPassword;
    protected global::DevExpress.Web.ASPxButton ButtonOk;
    protected global::System.Web.UI.WebControls.Label LabelCopyright;
}
