using System.Collections.Generic;
namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelAutomaticInOut
    {
        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel3;
        protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEdit1;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel4;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxType;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel5;
        protected global::DevExpress.Web.ASPxCheckBoxList ASPxCheckBoxListDays;
        protected global::DevExpress.Web.ASPxButton ButtonSave;
        protected List<string> idsValues
        {
            get { return (List<string>)Session["idsValues"]; }
            set { Session["idsValues"] = value; }
        }
    }
}
