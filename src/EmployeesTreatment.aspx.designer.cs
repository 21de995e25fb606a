using System;
using System.Data;
public partial class EmployeesTreatment
{
    protected bool EditTask;
    protected DataTable dtResultTreatment
    {
        get { return (DataTable)Session["dtResultTreatment"]; }
        set { Session["dtResultTreatment"] = value; }
    }
    protected DateTime dateEmployeeEdit
    {
        get { return (DateTime?)Session["dateEmployeeEdit"] ?? DateTime.MinValue; }
        set { Session["dateEmployeeEdit"] = value; }
    }
    protected string idEmployeeEdit
    {
        get { return (string)Session["idEmployeeEdit"]; }
        set { Session["idEmployeeEdit"] = value; }
    }
    protected string idExceptionTrated
    {
        get { return (string)Session["idExceptionTrated"]; }
        set { Session["idExceptionTrated"] = value; }
    }
}
