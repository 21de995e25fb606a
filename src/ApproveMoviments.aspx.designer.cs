using System;
using System.Data;
public partial class ApproveMoviments
{
    protected DataTable dtApproveMoviments
    {
        get { return (DataTable)Session["dtApproveMoviments"]; }
        set { Session["dtApproveMoviments"] = value; }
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
