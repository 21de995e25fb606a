using System.Data;
public partial class EmployeeWorkResume
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxImage PageHeaderImage;

    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelDepartamento;

    protected global::SelectionTree SelectionTree;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel3;

    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxYear;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel000;

    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMonth;

    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

    protected global::GenericExport btnExport;
    protected DataTable dtWorkResume
    {
        get { return (DataTable)Session["dtWorkResume"]; }
        set { Session["dtWorkResume"] = value; }
    }
    protected string idEmpWorkRes
    {
        get { return (string)Session["idEmpWorkRes"]; }
        set { Session["idEmpWorkRes"] = value; }
    }
    protected string idDepWorkRes
    {
        get { return (string)Session["idDepWorkRes"]; }
        set { Session["idDepWorkRes"] = value; }
    }
    protected int monthWorkRes
    {
        get { return (int?)Session["monthWorkRes"] ?? 0; }
        set { Session["monthWorkRes"] = value; }
    }
    protected int yearWorkRes
    {
        get { return (int?)Session["yearWorkRes"] ?? 0; }
        set { Session["yearWorkRes"] = value; }
    }
    protected DataTable movs;
}
