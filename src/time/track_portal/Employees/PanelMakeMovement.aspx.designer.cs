using System.Data;
namespace time.track_portal.Employees
{
    public partial class PanelMakeMovement
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden2;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden3;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden4;

        protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxSendPosition;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelWorkCode;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxWorkCode;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelJustification;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMovimentsReasons;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelObservations;

        protected global::DevExpress.Web.ASPxMemo ASPxMemoJustification;
        protected DataTable dtTasks;
        protected DataTable dtEmployeesParameters;
    }
}
