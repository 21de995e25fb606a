/*
 * Lists time-tracking exceptions for the employees selected in the tree over a date range. Consult
 * writes a four-language audit, saves the range back to the user's filter dates, builds a table of
 * selected employees and passes it to GenerateData through employeesReport. GenerateData queries
 * each employee's exceptions and copies them, with the employee's name, number and department,
 * into the session table sessionDtNotTrated. LoadColumnToDataTable then adds display names before
 * the grid is bound. Postbacks and callbacks rebind from that session table, and the edit command
 * stores the row's date, employee and exception ids in session and opens a panel.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class Schedules_ShowExceptions : BasePageExtended
{
    protected string textMoviments = "Movimentos";


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalExceptions))
        {
            return;
        }
        loadLanguageResources();
        // A second permission check after the labels load. Failing it shows a warning that is
        // passed the user's home URL, and the method returns.
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalExceptions))
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }
        EditTask = false;
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ExceptionsList");
            LoadInitialData();
        }
        else
        {
            // Rebinding from session keeps the grid filled on postbacks and callbacks. The table
            // already carries nameException because LoadColumnToDataTable changes it in place.
            this.gridExceptionList.DataSource = sessionDtNotTrated;
            this.gridExceptionList.DataBind();
        }
    }



    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.Exceptions);
        SetActiveMenuItems("ParentTime", "Exceptions");

        ConfigureGridResources(gridExceptionList);

        PageHeaderLabel.Text = Resx.Exceptions;
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        textMoviments = Resx.Movements;
    }
    /// <summary>
    /// Adds a nameException column to the given table in place and returns that same table. Each
    /// row's name is found by a linear scan of all exception types, so the cost grows as rows times
    /// types. Calling it twice on one table fails at Columns.Add, and the outer catch then returns
    /// the table unchanged.
    /// </summary>
    private DataTable LoadColumnToDataTable(DataTable dt)
    {
        try
        {
            DataTable dt2 = TimeTrackLogic.Logic.DbMethods.GetAllExceptionType();
            string name = string.Empty;

            dt.Columns.Add("nameException", typeof(string));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                for (int y = 0; y < dt2.Rows.Count; y++)
                {
                    // Looks up the type name and writes it to nameException. The fixed type ids
                    // below then replace it with their own text.
                    if (dt2.Rows[y]["idExceptionType"].ToString() == dt.Rows[i]["exceptionType"].ToString()) // verify if  value  equal element in select in db
                    {
                        // A failed conversion is swallowed and the scan moves on to later types,
                        // leaving nameException unset if no later type matches.
                        try
                        {
                            name = Convert.ToString(dt2.Rows[y]["name"]);
                            dt.Rows[i]["nameException"] = name;
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
                // if is the moviment, putting the correct two values in the table, one is to appear in the list
                //and    the other in the comments colum (cause this information isn't in the db
                if (dt.Rows[i]["exceptionType"].ToString() == "4c99d0aa-cc86-4d44-bcff-442817240f74")
                {
                    // For these rows the comment read from the database is lost, because all five
                    // branches write the same extra-hours text to comments.
                    dt.Rows[i]["nameException"] = Resx.ExtraHours; //no movimento
                    dt.Rows[i]["comments"] = Resx.ExtraHours;
                }
                else if (dt.Rows[i]["exceptionType"].ToString() == "0f9a996e-dea4-407e-85f2-0b598c43934e")
                {
                    dt.Rows[i]["nameException"] = Resx.ForgotToPunchEntry; //nao marcou entrada
                    dt.Rows[i]["comments"] = Resx.ExtraHours; //no movimento
                }
                else if (dt.Rows[i]["exceptionType"].ToString() == "f6b87ed0-1ce2-45d1-967b-102d0d031149")
                {
                    dt.Rows[i]["nameException"] = Resx.ForgotToRegisterExit; //nao marcou saida
                    dt.Rows[i]["comments"] = Resx.ExtraHours; //no movimento
                }
                else if (dt.Rows[i]["exceptionType"].ToString() == "63a351e5-ead6-4ca1-8d97-84fb67d95865")
                {
                    dt.Rows[i]["nameException"] = Resx.NotDefined; //por definir
                    dt.Rows[i]["comments"] = Resx.ExtraHours; //no movimento
                }
                else if (dt.Rows[i]["exceptionType"].ToString() == "24c92363-f52f-44f1-b8c0-c10a09961cd7")
                {
                    dt.Rows[i]["nameException"] = Resx.MovementInAbsence; // movimento em ausencia
                    dt.Rows[i]["comments"] = Resx.ExtraHours; //no movimento
                }
            }
        }
        catch
        {

        }

        // Also reached after the outer catch, so a failure part way through returns a partly
        // filled table.
        return dt;
    }


    private void LoadInitialData()
    {
        // An empty table on first load gives the postback rebinding a non-null source before any
        // consult has run.
        sessionDtNotTrated = new DataTable();
        // Restores the range from the last consult, which ButtonRefreshData_Click stores in
        // EmployeeDetails.
        ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
    }


    protected void ButtonRefreshData_Click(object sender, EventArgs e)
    {
        var actionString = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"),
            Shared.Rm_GetString("ExceptionsList", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var _actionString = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"),
            Shared.Rm_GetString("ExceptionsList", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var actionStringfr = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"),
            Shared.Rm_GetString("ExceptionsList", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var actionStringes = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"),
            Shared.Rm_GetString("ExceptionsList", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        // The audit uses the tree's dropdown text and the raw date box text. It is written before
        // the selection is checked, so a consult with no employees is still audited.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", actionString, _actionString, actionStringfr, actionStringes, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        // Holds a copy of all employees until it is replaced by the selection. With an empty
        // selection the method returns and this copy stays in place.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();
        // The dates are stored before GenerateData checks their order, so an inverted range is
        // still kept as the filter.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
        DataTable selectedEmployees = new DataTable();
        selectedEmployees.Columns.Add("idEmployees", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(int));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("department", typeof(string));
        try
        {
            // Each selected employee becomes one row whose column names match what GenerateData
            // reads.
            foreach (EmployeeReportDto node in this.SelectionTree.GetSelectedNodesReport())
            {
                selectedEmployees.Rows.Add(node.IdEmployees.ToString(), node.Number, node.Name, node.DepartmentName);
            }
            if (selectedEmployees.Rows.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }
            else
            {
                employeesReport = selectedEmployees;
                GenerateData();
                // Cleared after use so the next consult starts from a fresh selection.
                selectedEmployees = null;
                employeesReport = null;
            }
        }
        catch { }

    }

    private void GenerateData()
    {
        try
        {
            // Equal dates pass. A start after the end leaves the session table and the grid as
            // they were.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            }
            else
            {
                // Column order here must match the value order in Rows.Add below, because rows are
                // added by position.
                sessionDtNotTrated = new DataTable();
                sessionDtNotTrated.Columns.Add("idException", typeof(string));
                sessionDtNotTrated.Columns.Add("day", typeof(int));
                sessionDtNotTrated.Columns.Add("month", typeof(int));
                sessionDtNotTrated.Columns.Add("year", typeof(int));
                sessionDtNotTrated.Columns.Add("date", typeof(DateTime));
                sessionDtNotTrated.Columns.Add("idEmployee", typeof(string));
                sessionDtNotTrated.Columns.Add("idMoviment", typeof(string));
                sessionDtNotTrated.Columns.Add("exceptionType", typeof(string));
                sessionDtNotTrated.Columns.Add("priority", typeof(int));
                sessionDtNotTrated.Columns.Add("comments", typeof(string));
                sessionDtNotTrated.Columns.Add("trated", typeof(Boolean));
                sessionDtNotTrated.Columns.Add("ignored", typeof(Boolean));
                sessionDtNotTrated.Columns.Add("name", typeof(string));
                sessionDtNotTrated.Columns.Add("number", typeof(int));
                sessionDtNotTrated.Columns.Add("dep", typeof(string));

                for (int j = 0; j < employeesReport.Rows.Count; j++)
                {
                    string empId = employeesReport.Rows[j]["idEmployees"].ToString();
                    int empNumber = Convert.ToInt32(employeesReport.Rows[j]["number"]);
                    string empName = employeesReport.Rows[j]["name"].ToString();
                    string empDepartment = employeesReport.Rows[j]["department"].ToString();

                    DateTime startDate = ASPxDateEdit1.Date;
                    DateTime endDate = ASPxDateEdit2.Date;
                    // One query per selected employee, covering the whole range.
                    DataTable dtExceptionTable = TimeTrackLogic.Logic.DbMethods.GetEmployeeExceptionFromDateInterval(empId, startDate, endDate);

                    if (dtExceptionTable.Rows.Count != 0)
                    {
                        for (int i = 0; i < dtExceptionTable.Rows.Count; i++)
                        {
                            string idEx = dtExceptionTable.Rows[i]["idException"].ToString();
                            int day = Convert.ToInt32(dtExceptionTable.Rows[i]["day"]);
                            int month = Convert.ToInt32(dtExceptionTable.Rows[i]["month"]);
                            int year = Convert.ToInt32(dtExceptionTable.Rows[i]["year"]);
                            DateTime date = Convert.ToDateTime(dtExceptionTable.Rows[i]["date"]);
                            string idEmployee = dtExceptionTable.Rows[i]["idEmployee"].ToString();
                            string idMoviment = dtExceptionTable.Rows[i]["idMoviment"].ToString();
                            string idExceptionType = dtExceptionTable.Rows[i]["exceptionType"].ToString();
                            int priority = Convert.ToInt32(dtExceptionTable.Rows[i]["priority"]);
                            string comment = dtExceptionTable.Rows[i]["comments"].ToString();
                            bool trated = Convert.ToBoolean(dtExceptionTable.Rows[i]["trated"]);
                            bool ignored = Convert.ToBoolean(dtExceptionTable.Rows[i]["ignored"]);
                            // Name, number and department come from the selection table, not from
                            // the exception rows.
                            string dtEmpName = empName;
                            int dtempNumber = empNumber;
                            string dtempDepartment = empDepartment;

                            sessionDtNotTrated.Rows.Add(idEx, day, month, year, date, idEmployee, idMoviment, idExceptionType, priority, comment, trated, ignored, dtEmpName, dtempNumber, dtempDepartment);
                        }
                    }
                }

                // LoadColumnToDataTable adds nameException to the session table itself. The grid
                // gets a copy, so it is not affected by later changes to the session table until
                // the next rebind.
                this.gridExceptionList.DataSource = LoadColumnToDataTable(sessionDtNotTrated).Copy();
                this.gridExceptionList.DataBind();

                // The grid is already bound, now empty, when the no-data message is shown.
                if (sessionDtNotTrated.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
                }
            }

        }
        catch
        {

        }

    }

    /// <summary>
    /// The command argument is read as "date;employeeId;exceptionId". The date goes through
    /// Convert.ToDateTime under the current culture, and the ids are trimmed of surrounding spaces
    /// before they are stored in session for the panel opened by showPanel().
    /// </summary>
    protected void ImageButtonEditPanel_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        string[] arg = e.CommandArgument.ToString().Split(';');
        dateEmployeeEdit = Convert.ToDateTime(arg[0]);
        idEmployeeEdit = arg[1].Trim();
        idExceptionTrated = arg[2].Trim();

        ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
    }
}
