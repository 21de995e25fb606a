using System.Collections.Generic;
namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelPackageHours
    {
        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxName;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
        protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxValue;
        protected global::DevExpress.Web.ASPxButton ButtonSave;
        protected List<string> idsValues
        {
            get { return (List<string>)Session["idsValues"]; }
            set { Session["idsValues"] = value; }
        }
    }
}
