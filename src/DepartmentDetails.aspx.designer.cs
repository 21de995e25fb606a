public partial class DepartmentDetails
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelName;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxName;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelDescription;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxDescription;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelCode;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxCode;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxCss;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelDepartment;

    protected SelectionTree SelectionTree;

    protected global::DevExpress.Web.ASPxButton ButtonSave;

    protected global::DevExpress.Web.ASPxButton ButtonBack;
}
