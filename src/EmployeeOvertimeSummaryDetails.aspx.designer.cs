using System.Data;
public partial class Employees_EmployeeOvertimeSummaryDetails
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxImage PageHeaderImage;

    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

    protected global::SelectionTree SelectionTree;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel3;

    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel2;

    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;

    protected global::DevExpress.Web.ASPxGridView ASPxGridViewSequentialScales;

    protected global::GenericExport btnExport;

    protected global::DevExpress.Web.ASPxButton ASPxButtonDeleteBreak;

    protected global::DevExpress.Web.ASPxButton ASPxButtonSave;
    protected DataTable workRes2
    {
        get { return (DataTable)Session["workRes2"]; }
        set { Session["workRes2"] = value; }
    }
    protected DataTable workRes2Original
    {
        get { return (DataTable)Session["workRes2Original"]; }
        set { Session["workRes2Original"] = value; }
    }
    protected bool selectAll2
    {
        get { return (bool?)Session["selectAll2"] ?? false; }
        set { Session["selectAll2"] = value; }
    }
}
