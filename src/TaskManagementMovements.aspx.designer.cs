using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

public partial class TaskManagement_TaskManagementMovements
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonBack;
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected global::DevExpress.Web.ASPxButton ASPxButtonNew;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMonth;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxYear;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel6;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelMonth;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelYear;
    protected global::SelectionTree SelectionTree;
    public bool EditTask;
    protected DataTable dtTaskManagementMovements
    {
        get { return (DataTable)Session["dtTaskManagementMovements"]; }
        set { Session["dtTaskManagementMovements"] = value; }
    }
    protected string idEmpWorkRes
    {
        get { return (string)Session["idEmpWorkRes"]; }
        set { Session["idEmpWorkRes"] = value; }
    }
    protected string idDepWorkRes
    {
        get { return (string)Session["idDepWorkRes"]; }
        set { Session["idDepWorkRes"] = value; }
    }
    protected int monthWorkRes
    {
        get { return (int?)Session["monthWorkRes"] ?? 0; }
        set { Session["monthWorkRes"] = value; }
    }
    protected int yearWorkRes
    {
        get { return (int?)Session["yearWorkRes"] ?? 0; }
        set { Session["yearWorkRes"] = value; }
    }
    protected string idEmployeeEdit
    {
        get { return (string)Session["idEmployeeEdit"]; }
        set { Session["idEmployeeEdit"] = value; }
    }
    protected List<string> idsValues
    {
        get { return (List<string>)Session["idsValues"]; }
        set { Session["idsValues"] = value; }
    }
    protected DateTime dateEmployeeEdit
    {
        get { return (DateTime?)Session["dateEmployeeEdit"] ?? DateTime.MinValue; }
        set { Session["dateEmployeeEdit"] = value; }
    }
    protected string idEmployeeTaskManagementMovements
    {
        get { return (string)Session["idEmployeeTaskManagementMovements"]; }
        set { Session["idEmployeeTaskManagementMovements"] = value; }
    }
    protected int monthTaskManagementMovements
    {
        get { return (int?)Session["monthTaskManagementMovements"] ?? 0; }
        set { Session["monthTaskManagementMovements"] = value; }
    }
    protected int yearTaskManagementMovements
    {
        get { return (int?)Session["yearTaskManagementMovements"] ?? 0; }
        set { Session["yearTaskManagementMovements"] = value; }
    }
}
