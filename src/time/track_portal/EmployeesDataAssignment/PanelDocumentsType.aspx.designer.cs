using System.Collections.Generic;
namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelDocumentsType
    {
        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
        protected global::DevExpress.Web.ASPxButton ButtonSave;
        protected List<string> idsValues
        {
            get { return (List<string>)Session["idsValues"]; }
            set { Session["idsValues"] = value; }
        }
    }
}
