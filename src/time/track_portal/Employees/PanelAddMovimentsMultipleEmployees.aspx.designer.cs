using System.Collections.Generic;
using System.Data;
namespace time.track_portal.Employees
{
    public partial class PanelAddMovimentsMultipleEmployees
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::DevExpress.Web.ASPxButton ButtonSave;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl employeeTree;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelDepartamento;

        protected SelectionTree SelectionTree;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelDateText;

        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelTime1;

        protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEdit1;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelType1;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxType1;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelWorkCode;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxWorkCode;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelMovimentsReasons;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMovimentsReasons;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelJustification1;

        protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxJustification1;

        protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxApproved;
        protected DataTable dtMovimentsEdit
        {
            get { return (DataTable)Session["dtMovimentsEdit"]; }
            set { Session["dtMovimentsEdit"] = value; }
        }
        protected List<string> idsValues
        {
            get { return (List<string>)Session["idsValues"]; }
            set { Session["idsValues"] = value; }
        }
    }
}
