/*
 * Keeps the validation page's movements table in session state under one key, so it outlasts a
 * single request.
 */
using System;
using System.Collections;
using System.Data;

public partial class TaskManagementMovementsValidation
{
    protected DataTable dtTaskManagementMovementsValidation
    {
        get { return (DataTable)Session["dtTaskManagementMovementsValidation"]; }
        set { Session["dtTaskManagementMovementsValidation"] = value; }
    }
}
