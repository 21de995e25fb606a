public partial class AuxiliaryTables_MaterialRequestOptionsList
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
}
