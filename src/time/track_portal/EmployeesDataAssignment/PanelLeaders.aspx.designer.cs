using System.Collections.Generic;
namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelLeaders
    {
        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxLeader;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
        protected global::DevExpress.Web.ASPxSpinEdit ASPxSpinEditLevel;
        protected global::DevExpress.Web.ASPxCheckBoxList ASPxCheckBoxListTypes;
        protected global::DevExpress.Web.ASPxButton ButtonSave;
        protected List<string> idsValues
        {
            get { return (List<string>)Session["idsValues"]; }
            set { Session["idsValues"] = value; }
        }
    }
}
