using System;
using System.Collections;
using System.Data;

public partial class CanteenMenuReservation
{
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMenu;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMonth;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxWeek;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxYear;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelEmployees;
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::SelectionTree SelectionTree;
    protected DataTable dtCanteenMenuReservation
    {
        get { return (DataTable)Session["dtCanteenMenuReservation"]; }
        set { Session["dtCanteenMenuReservation"] = value; }
    }
    protected DataTable dtWeeks
    {
        get { return (DataTable)Session["dtWeeks"]; }
        set { Session["dtWeeks"] = value; }
    }
    protected ArrayList weeks
    {
        get { return (ArrayList)Session["weeks"]; }
        set { Session["weeks"] = value; }
    }
    protected string idsCanteenMenuPlates
    {
        get { return (string)Session["idsCanteenMenuPlates"]; }
        set { Session["idsCanteenMenuPlates"] = value; }
    }
}
