using System.Data;

public partial class WorkFlow_FormConsultAbsences
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected global::DevExpress.Web.ASPxButton ASPxButtonNew;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDep;
    protected global::SelectionTree SelectionTree;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel5;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected DataTable dtConsultAbsences
    {
        get { return (DataTable)Session["dtConsultAbsences"]; }
        set { Session["dtConsultAbsences"] = value; }
    }
}
