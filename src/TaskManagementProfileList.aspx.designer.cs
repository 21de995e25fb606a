public partial class TaskManagement_TaskManagementProfileList
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
}
