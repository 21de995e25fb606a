using System;
using System.Collections;
using System.Data;

public partial class TaskManagement_Sectors
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ButtonNew;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected DataTable dtSectors
    {
        get { return (DataTable)Session["dtSectors"]; }
        set { Session["dtSectors"] = value; }
    }
    protected int lastNumber
    {
        get { return (int?)Session["lastNumber"] ?? 0; }
        set { Session["lastNumber"] = value; }
    }
}
