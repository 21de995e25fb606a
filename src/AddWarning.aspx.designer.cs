public partial class Warnings_AddWarning
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel6;

    protected SelectionTree SelectionTree;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxTitle;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel4;

    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditDatePublish;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel2;

    protected global::DevExpress.Web.ASPxMemo ASPxMemo1;

    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxSendEmail;

    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

    protected global::DevExpress.Web.ASPxButton ButtonSave;

    protected global::DevExpress.Web.ASPxButton ButtonBack;

    protected global::System.Data.DataTable dtWarning
    {
        get { return (global::System.Data.DataTable)Session["dtWarning"]; }
        set { Session["dtWarning"] = value; }
    }
}
