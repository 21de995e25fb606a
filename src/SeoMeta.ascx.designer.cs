public partial class SeoMeta
{
    protected global::System.Web.UI.WebControls.PlaceHolder phMeta;
}
