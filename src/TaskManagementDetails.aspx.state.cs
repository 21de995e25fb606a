/*
 * Holds the task table and the icon's file name, bytes and path in session state, each under its
 * own key, across postbacks; each getter gives null until a value is stored.
 */
using System;
using System.Collections;
using System.Data;

public partial class TaskManagement_TaskManagementDetails
{
    protected DataTable dtTask
    {
        get { return (DataTable)Session["dtTask"]; }
        set { Session["dtTask"] = value; }
    }
    protected string iconFileName
    {
        get { return (string)Session["iconFileName"]; }
        set { Session["iconFileName"] = value; }
    }
    protected byte[] iconFileBytes
    {
        get { return (byte[])Session["iconFileBytes"]; }
        set { Session["iconFileBytes"] = value; }
    }
    protected string iconPath
    {
        get { return (string)Session["iconPath"]; }
        set { Session["iconPath"] = value; }
    }
}
