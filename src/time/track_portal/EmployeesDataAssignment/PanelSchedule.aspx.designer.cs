using System.Collections.Generic;
namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelSchedule
    {
        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel3;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxSchedule;
        protected global::DevExpress.Web.ASPxButton ButtonSave;
        protected List<string> idsValues
        {
            get { return (List<string>)Session["idsValues"]; }
            set { Session["idsValues"] = value; }
        }
    }
}
