public partial class CanteenPlatesTypeList
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxImage PageHeaderImage;

    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxButton ButtonNew;

    protected global::DevExpress.Web.ASPxButton ButtonSave;

    protected global::DevExpress.Web.ASPxTreeList.ASPxTreeList ASPxTreeList1;

    protected global::DevExpress.Web.ASPxTreeList.TreeListCommandColumnCustomButton btnDeleteDepartment;
}
