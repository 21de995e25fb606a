public partial class AssignGroupToEmployeesVisitors
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxImage PageHeaderImage;
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected global::DevExpress.Web.ASPxButton ButtonSave;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelFilter;
    protected global::DevExpress.Web.ASPxRadioButtonList ASPxRadioButtonList;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDepartments;
    protected global::SelectionTree SelectionTree;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelGroup;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxGroup;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::GenericExport btnExport;
}
