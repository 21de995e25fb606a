using System.Collections.Generic;
namespace time.track.portal
{
    public partial class EmployeesDataAssignment
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::DevExpress.Web.ASPxImage PageHeaderImage;

        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

        protected global::DevExpress.Web.ASPxButton Button1;

        protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel000;

        protected SelectionTree SelectionTree;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxAction;

        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

        protected GenericExport btnExport;
        protected List<string> idsValues
        {
            get { return (List<string>)Session["idsValues"]; }
            set { Session["idsValues"] = value; }
        }
        protected List<string> numbersValues
        {
            get { return (List<string>)Session["numbersValues"]; }
            set { Session["numbersValues"] = value; }
        }
    }
}
