public partial class SequentialScales_AddSequentialScales
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxImage PageHeaderImage;

    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected global::DevExpress.Web.ASPxButton ButtonBack;

    protected global::DevExpress.Web.ASPxButton ASPxButtonSave;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelBreakEnd;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxBreakEnd;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelBreakStart;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxBreakStart;

    protected global::DevExpress.Web.ASPxLabel ASPxLabelTolerance;

    protected global::DevExpress.Web.ASPxSpinEdit ASPxSpinEditNumberDays;

    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxAtive;

    protected global::DevExpress.Web.ASPxGridView ASPxGridViewSequentialScales;

    protected global::DevExpress.Web.ASPxButton ASPxButtonDeleteBreak;
}
