/*
 * Builds a report of employees' personal details and shows it in a web document viewer. Page_Load
 * checks access and sets the localized labels; on the first request it also calls InitData. The
 * button handler collects the selected employees into employeesReport, then runs GenerateData,
 * which fills emplToShow with one row per employee and plain-text personal fields, and
 * GenerateReport, which sorts that table and opens it in the viewer. Users limited to their own
 * data skip the selection step, and their row is read through getEmployee instead of
 * employeesReport.
 */
using System;
using System.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Web;
using log4net;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class ReportEmployees : BasePageExtended
{
    #region Events

    /// <summary>
    /// The access check returns first when it fails. Labels are set on every request, while
    /// InitData runs only on the first request.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        // Validations
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsEmployees)) return;

        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportEmployees");

            InitData();           
        }
    }
    #endregion

    #region Methods

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.ReportEmployees);

        SetActiveMenuItems("ParentEmployees", "ReportEmployees");
        PageHeaderLabel.Text = Resx.ReportEmployees;
        this.ASPxLabel1.Text = Resx.Employees + ":";
        this.ASPxButtonReport.Text = Resx.GenerateReport;
    }

    /// <summary>
    /// Users limited to their own data get no employee picker, because GenerateData then reads only
    /// their own record.
    /// </summary>
    private void InitData()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            this.SelectionTree.TreeDeps.Enabled = false;
            this.SelectionTree.TreeDeps.Visible = false;
            this.SelectionTree.DdNodes.Visible = false;
            this.ASPxLabel1.Visible = false;
        }

        // Starts as the full employee table; the button handler replaces it with the selected
        // employees before each run.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }

    /// <summary>
    /// Builds emplToShow with one row per employee and the personal fields in plain text. Errors
    /// are logged and leave emplToShow null.
    /// </summary>
    private void GenerateData()
    {
        try
        {
            // The table is rebuilt on each run, so rows from a previous run never carry over.
            emplToShow = new DataTable();
            emplToShow.Columns.Add("idFunctions", typeof(string));
            emplToShow.Columns.Add("number", typeof(int));
            emplToShow.Columns.Add("name", typeof(string));
            emplToShow.Columns.Add("department", typeof(string));
            emplToShow.Columns.Add("idDepartment", typeof(string));
            emplToShow.Columns.Add("dateBirth", typeof(DateTime));
            emplToShow.Columns.Add("identityTicket", typeof(string));
            emplToShow.Columns.Add("fiscalNumber", typeof(string));
            emplToShow.Columns.Add("socialSecurity", typeof(string));
            emplToShow.Columns.Add("personalHousePhone", typeof(string));

            // In this branch the fields are taken from getEmployee as they come, with no
            // CryptorEngine.Decrypt call. When no row comes back, emplToShow stays an empty table
            // rather than null.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                System.Data.DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), true);

                if (employee != null && employee.Rows.Count > 0)
                {
                    int number = Convert.ToInt32(employee.Rows[0]["number"]);
                    string name = employee.Rows[0]["name"].ToString();
                    string department = employee.Rows[0]["department"].ToString();
                    string idDepartment = employee.Rows[0]["idDepartment"].ToString();
                    // The value goes through its string form before parsing; .Date then drops any
                    // time part before the row is added.
                    DateTime dateBirth = Convert.ToDateTime(employee.Rows[0]["dateBirth"].ToString());
                    string identityTicket = employee.Rows[0]["identityTicket"].ToString();
                    string fiscalNumber = employee.Rows[0]["fiscalNumber"].ToString();
                    string socialSecurity = employee.Rows[0]["socialSecurity"].ToString();
                    string personalHousePhone = employee.Rows[0]["personalHousePhone"].ToString();

                    emplToShow.Rows.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), number, name, department, idDepartment, dateBirth.Date, identityTicket, fiscalNumber, socialSecurity, personalHousePhone);
                }
            }
            else
            {
                // Every row of employeesReport becomes one output row. Its personal fields go
                // through CryptorEngine.Decrypt before the date is parsed or the text is stored.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    string idEmployee = employeesReport.Rows[i]["idEmployees"].ToString();
                    int number = Convert.ToInt32(employeesReport.Rows[i]["number"]);
                    string name = employeesReport.Rows[i]["name"].ToString();
                    string department = employeesReport.Rows[i]["department"].ToString();
                    string idDepartment = employeesReport.Rows[i]["idDepartment"].ToString();
                    // Decrypt runs on the stored text, and the result must parse as a date. If
                    // not, Convert.ToDateTime throws, the catch below sets emplToShow to null, and
                    // GenerateReport shows the no-data alert.
                    DateTime dateBirth = Convert.ToDateTime(CryptorEngine.Decrypt(employeesReport.Rows[i]["dateBirth"].ToString()));
                    string identityTicket = CryptorEngine.Decrypt(employeesReport.Rows[i]["identityTicket"].ToString());
                    string fiscalNumber = CryptorEngine.Decrypt(employeesReport.Rows[i]["fiscalNumber"].ToString());
                    string socialSecurity = CryptorEngine.Decrypt(employeesReport.Rows[i]["socialSecurity"].ToString());
                    string personalHousePhone = CryptorEngine.Decrypt(employeesReport.Rows[i]["personalHousePhone"].ToString());

                    emplToShow.Rows.Add(idEmployee, number, name, department, idDepartment, dateBirth.Date, identityTicket, fiscalNumber, socialSecurity, personalHousePhone);
                }
            }

        }
        catch (Exception ex) { Log.Error("", ex); emplToShow = null; }
    }

    private void GenerateReport()
    {
        // Only null stops the report here; that is the state GenerateData leaves after any
        // exception.
        if (emplToShow == null)
        {
            this.ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        Report_AllEmployeesMoreDetails report = new Report_AllEmployeesMoreDetails(TimeTrackLogic.Logic);

        // Sorts through the default view and copies it into a new table. Because number is an int
        // column, the sort is numeric: 12, 3 and 7 become 3, 7, 12 instead of the text order 12,
        // 3, 7.
        DataView dv = emplToShow.DefaultView;
        dv.Sort = "number asc";
        emplToShow = dv.ToTable();

        // The current user's username is passed with the data, alongside the sorted rows.
        report.addReportData(emplToShow, TimeTrackLogic.Logic.EmployeeDetails.User.Username);

        this.ASPxWebDocumentViewer1.Visible = true;
        // The report is wrapped in a CachedReportSourceWeb so the viewer can serve its pages on
        // later callbacks.
        var reportWebSource = new CachedReportSourceWeb(report);
        this.ASPxWebDocumentViewer1.OpenReport(reportWebSource);
    }
    #endregion

    #region Handlers

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Column names match what GenerateData reads, including "idEmployees". Personal fields
        // stay strings because GenerateData decrypts them from their text.
        DataTable empSelectedTable = new DataTable();

        empSelectedTable.Columns.Add("idEmployees", typeof(string));
        empSelectedTable.Columns.Add("number", typeof(int));
        empSelectedTable.Columns.Add("name", typeof(string));
        empSelectedTable.Columns.Add("department", typeof(string));
        empSelectedTable.Columns.Add("idDepartment", typeof(string));
        empSelectedTable.Columns.Add("dateBirth", typeof(string));
        empSelectedTable.Columns.Add("identityTicket", typeof(string));
        empSelectedTable.Columns.Add("fiscalNumber", typeof(string));
        empSelectedTable.Columns.Add("socialSecurity", typeof(string));
        empSelectedTable.Columns.Add("personalHousePhone", typeof(string));
        try
        {

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                // Each selected node with a matching Employees row adds that first match. Nodes
                // with no match are skipped.
                foreach (DevExpress.Web.ASPxTreeList.TreeListNode tn in this.SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    DataRow[] excelResRows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)tn.DataItem).Id.ToString()));

                    if (excelResRows.Length != 0)
                    {
                        empSelectedTable.Rows.Add(
                            ((TreeDto)tn.DataItem).Id.ToString(),
                            Convert.ToInt32(excelResRows[0]["number"]),
                            excelResRows[0]["name"].ToString(),
                            excelResRows[0]["department"].ToString(),
                            excelResRows[0]["idDepartment"].ToString(),
                            excelResRows[0]["dateBirth"].ToString(),
                            excelResRows[0]["identityTicket"].ToString(),
                            excelResRows[0]["fiscalNumber"].ToString(),
                            excelResRows[0]["socialSecurity"].ToString(),
                            excelResRows[0]["personalHousePhone"].ToString());
                    }
                }

                // No employee among the selected nodes means there is nothing to report, so the
                // user is warned and nothing runs.
                if (empSelectedTable.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }

                // GenerateData reads the selection through this field, so it must be set before
                // the call.
                employeesReport = empSelectedTable;

                GenerateData();
                GenerateReport();

                empSelectedTable = null;
                // Cleared after the run; the next click rebuilds it from the tree.
                employeesReport = null;
            }
        }
        catch (Exception ex) { Log.Error("", ex); }
    }
    #endregion
}
