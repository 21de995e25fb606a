using System;
using System.Collections;
using System.Data;

public partial class TaskManagement_TaskManagementList
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ButtonNew;
    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxDisable;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected DataTable sessionDataTableTaskManagement
    {
        get { return (DataTable)Session["sessionDataTableTaskManagement"]; }
        set { Session["sessionDataTableTaskManagement"] = value; }
    }
}
