using System;
using System.Collections;
using System.Data;

public partial class CanteenPlatesList
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ButtonNew;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::SelectionTree SelectionTree;
    protected DataTable dtCanteenPlates
    {
        get { return (DataTable)Session["dtCanteenPlates"]; }
        set { Session["dtCanteenPlates"] = value; }
    }
}
