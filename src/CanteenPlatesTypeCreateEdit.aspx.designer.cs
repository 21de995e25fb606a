public partial class CanteenPlatesTypeCreateEdit
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxImage PageHeaderImage;

    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxButton ButtonBack;

    protected global::DevExpress.Web.ASPxButton ButtonSave;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelName;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxName;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelFather;

    protected global::SelectionTree SelectionTree;
}
