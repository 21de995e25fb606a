using System;
using System.Collections;
using System.Data;

public partial class Telework_ListMovementsTelework
{
    protected DataTable dtTeleworkMovements
    {
        get { return (DataTable)Session["dtTeleworkMovements"]; }
        set { Session["dtTeleworkMovements"] = value; }
    }
    protected string idDepartmentFilterSelected
    {
        get { return (string)Session["idDepartmentFilterSelected"]; }
        set { Session["idDepartmentFilterSelected"] = value; }
    }
    protected string idMovementTelework
    {
        get { return (string)Session["idMovementTelework"]; }
        set { Session["idMovementTelework"] = value; }
    }
}
