using System.Data;
public partial class Employees_EmployeeOvertimeSummaryConsult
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
    protected DataTable workRes
    {
        get { return (DataTable)Session["workRes"]; }
        set { Session["workRes"] = value; }
    }
    protected DataTable workResOriginal
    {
        get { return (DataTable)Session["workResOriginal"]; }
        set { Session["workResOriginal"] = value; }
    }
    protected bool selectAll
    {
        get { return (bool?)Session["selectAll"] ?? false; }
        set { Session["selectAll"] = value; }
    }
}
