public partial class ZoneDetails
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ButtonBack;
    protected DevExpress.Web.ASPxButton ButtonSave;
    protected DevExpress.Web.ASPxLabel ASPxLabelName;
    protected DevExpress.Web.ASPxTextBox ASPxTextBoxName;
    protected DevExpress.Web.ASPxLabel ASPxLabelDep;
    protected SelectionTree SelectionTree;
    protected DevExpress.Web.ASPxLabel ASPxLabelDirector;
    protected SelectionTree SelectionTree1;
    protected DevExpress.Web.ASPxLabel ASPxLabelStartHour;
    protected DevExpress.Web.ASPxTimeEdit ASPxTimeEditStartHour;
    protected DevExpress.Web.ASPxLabel ASPxLabelEndHour;
    protected DevExpress.Web.ASPxTimeEdit ASPxTimeEditEndHour;
    protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxActive;
}
