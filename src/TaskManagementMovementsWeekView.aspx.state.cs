/*
 * Keeps the week view's movements table in session state so later requests can read it back.
 */
using System;
using System.Collections;
using System.Data;

public partial class TaskManagementMovementsWeekView
{
    protected DataTable dtTaskManagementMovementsWeekView
    {
        get { return (DataTable)Session["dtTaskManagementMovementsWeekView"]; }
        set { Session["dtTaskManagementMovementsWeekView"] = value; }
    }
}
