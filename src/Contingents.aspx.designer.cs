public partial class AuxiliaryTables_Contingents
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

    protected global::DevExpress.Web.ASPxButton ASPxButtonDelete;
}
