using System;
using System.Data;
public partial class PanelEditApprovals
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxAdminApproval;

    protected global::DevExpress.Web.ASPxPageControl ASPxPageControl1;

    protected global::DevExpress.Web.ContentControl ContentControl1;

    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

    protected global::DevExpress.Web.ASPxButton ASPxButtonApproveSelected;

    protected global::DevExpress.Web.ASPxButton ASPxButtonDeleteSelected;

    protected global::DevExpress.Web.ContentControl ContentControl5;

    protected global::DevExpress.Web.ASPxGridView ASPxGridViewAbsences;

    protected global::System.Web.UI.WebControls.HiddenField SendA;

    protected global::DevExpress.Web.ASPxButton ASPxButtonApproveSelectedAbsences;

    protected global::DevExpress.Web.ASPxButton ASPxButtonDeleteSelectedAbsences;

    protected global::DevExpress.Web.ContentControl ContentControl2;

    protected global::DevExpress.Web.ASPxGridView ASPxGridViewVacations;

    protected global::System.Web.UI.WebControls.HiddenField SendB;

    protected global::DevExpress.Web.ASPxButton ASPxButtonApproveSelectedVacations;

    protected global::DevExpress.Web.ASPxButton ASPxButtonDeleteSelectedVacations;

    protected global::DevExpress.Web.ContentControl ContentControl3;

    protected global::DevExpress.Web.ASPxGridView ASPxGridViewExtraHours;

    protected global::DevExpress.Web.ASPxButton ButtonSave;

    protected global::DevExpress.Web.ContentControl ContentControl4;

    protected global::DevExpress.Web.ASPxGridView ASPxGridViewPackageHours;

    protected global::DevExpress.Web.ASPxButton ASPxButtonApproveSelectedPackageHours;

    protected global::DevExpress.Web.ASPxButton ASPxButtonDeleteSelectedPackageHours;
    protected time.track.logic.Logic Logic => TimeTrackLogic.Logic;
    protected DateTime dateEmployeeEdit
    {
        get { return (DateTime?)Session["dateEmployeeEdit"] ?? DateTime.MinValue; }
        set { Session["dateEmployeeEdit"] = value; }
    }
    protected string idEmployeeEdit
    {
        get { return (string)Session["idEmployeeEdit"]; }
        set { Session["idEmployeeEdit"] = value; }
    }
    protected string idExceptionTrated
    {
        get { return (string)Session["idExceptionTrated"]; }
        set { Session["idExceptionTrated"] = value; }
    }
    protected DataTable dtResultTreatment
    {
        get { return (DataTable)Session["dtResultTreatment"]; }
        set { Session["dtResultTreatment"] = value; }
    }
    protected string idApprovalsTreatment
    {
        get { return (string)Session["idApprovalsTreatment"]; }
        set { Session["idApprovalsTreatment"] = value; }
    }
    protected DataTable sessionDataTableApprovals
    {
        get { return (DataTable)Session["sessionDataTableApprovals"]; }
        set { Session["sessionDataTableApprovals"] = value; }
    }
    protected DataTable sessionDataTableAbsences
    {
        get { return (DataTable)Session["sessionDataTableAbsences"]; }
        set { Session["sessionDataTableAbsences"] = value; }
    }
    protected DataTable sessionDataTableVacations
    {
        get { return (DataTable)Session["sessionDataTableVacations"]; }
        set { Session["sessionDataTableVacations"] = value; }
    }
    protected DataTable sessionDataTableExtraHours
    {
        get { return (DataTable)Session["sessionDataTableExtraHours"]; }
        set { Session["sessionDataTableExtraHours"] = value; }
    }
    protected DataTable sessionDataTablePackageHours
    {
        get { return (DataTable)Session["sessionDataTablePackageHours"]; }
        set { Session["sessionDataTablePackageHours"] = value; }
    }
}
