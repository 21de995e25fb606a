using System;
using System.Data;
public partial class ApproveMovimentsAdmin
{
    protected DataTable dtApproveMovimentsAdmin
    {
        get { return (DataTable)Session["dtApproveMovimentsAdmin"]; }
        set { Session["dtApproveMovimentsAdmin"] = value; }
    }
    protected string idMovimentsEdit
    {
        get { return (string)Session["idMovimentsEdit"]; }
        set { Session["idMovimentsEdit"] = value; }
    }
    protected DateTime dateEmployeeEdit
    {
        get { return (DateTime?)Session["dateEmployeeEdit"] ?? DateTime.MinValue; }
        set { Session["dateEmployeeEdit"] = value; }
    }
}
