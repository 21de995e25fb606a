using System;
using System.Data;
namespace time.track_portal.Employees
{
    public partial class PanelEditMoviments
    {
        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelEmployee;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelEmployeeName;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelDateText;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelDate;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelTime1;
        protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEdit1;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelType1;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxType1;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelWorkCode;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxWorkCode;
        protected global::DevExpress.Web.ASPxButton ButtonSave;
        protected DataTable sessionDataTableMoviments
        {
            get { return (DataTable)Session["PanelEditMoviments_dtMoviments"]; }
            set { Session["PanelEditMoviments_dtMoviments"] = value; }
        }
        protected string idMovimentsEdit
        {
            get { return (string)Session["idMovimentsEdit"]; }
            set { Session["idMovimentsEdit"] = value; }
        }
        protected string idEmployeeEdit
        {
            get { return (string)Session["idEmployeeEdit"]; }
            set { Session["idEmployeeEdit"] = value; }
        }
        protected DateTime dateEmployeeEdit
        {
            get { return (DateTime?)Session["dateEmployeeEdit"] ?? DateTime.MinValue; }
            set { Session["dateEmployeeEdit"] = value; }
        }
    }
}
