/*
 * Builds a package-hours totals report for a date range and a set of employees, then opens it in a
 * DevExpress document viewer. Page_Load checks access, which passes in cloud mode or when the
 * licence has ModulePackageHours. On the first request it seeds the dates and calls InitData,
 * which hides the employee tree for users limited to their own data. On a click, the handler turns
 * the tree selection into employeesReport, or skips this for own-data users. GenerateData then
 * fills result and selectedEmployees through ConsultData, and GenerateReport renders them or
 * reports that there is no data. The three share state through these fields, so GenerateData must
 * run before GenerateReport.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.Web;
using DevExpress.Web.ASPxTreeList;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using Logic = time.track.logic.Logic;
using time.track;

public partial class ReportPackageHoursTotalsPeriod : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButtonReport;
    protected DevExpress.Web.ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected DevExpress.Web.ASPxLabel ASPxLabel3;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected DevExpress.Web.ASPxLabel ASPxLabel2;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(object sender, EventArgs e)
    {
        // The null-conditional operators make the licence argument false when TimeTrackLogic or
        // fLicence is null, unless IsCloud returned true first.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalPackageHoursReport, TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModulePackageHours == true)) return;
        loadLanguageResources();
        // Dates and InitData run only on the first GET, so selections and edited dates are kept
        // across postbacks.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("TotalsByPeriod");
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.TotalsByPeriod);
        SetActiveMenuItems("ParentTime", "TotalsByPeriod");
        PageHeaderLabel.Text = Resx.TotalsByPeriod;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.GenerateReport;
    }

    /// <summary>
    /// Sets up the initial state. It gives result and selectedEmployees their column layout and
    /// points employeesReport at every employee in AllAuxTab.
    /// </summary>
    private void InitData()
    {
        // Users limited to their own data get no tree or employee label, because the click handler
        // then reports only on their own record.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        //Obtenção das colunas da tabela que terá o resultado para o relatório
        result = new DataTable();
        //Cabeçalho     
        result.Columns.Add("idEmployee", typeof(string));
        result.Columns.Add("number", typeof(int));
        result.Columns.Add("name", typeof(string));
        result.Columns.Add("depName", typeof(string));
        //conteúdo
        result.Columns.Add("date", typeof(string));
        result.Columns.Add("weekDayName", typeof(string));
        result.Columns.Add("weekCalc", typeof(int));
        result.Columns.Add("movEntry1", typeof(string));
        result.Columns.Add("movExit1", typeof(string));
        result.Columns.Add("movEntry2", typeof(string));
        result.Columns.Add("movExit2", typeof(string));
        result.Columns.Add("movEntry3", typeof(string));
        result.Columns.Add("movExit3", typeof(string));
        result.Columns.Add("movEntry4", typeof(string));
        result.Columns.Add("movExit4", typeof(string));
        result.Columns.Add("movEntry5", typeof(string));
        result.Columns.Add("movExit5", typeof(string));
        result.Columns.Add("expectedHours", typeof(string));
        result.Columns.Add("efectiveHours", typeof(string));
        result.Columns.Add("extraHours", typeof(string));
        result.Columns.Add("late", typeof(string));
        result.Columns.Add("extraInfo", typeof(string));
        result.Columns.Add("absenceInfo", typeof(string));
        result.Columns.Add("hasErrors", typeof(string));
        //which hours work was in database
        result.Columns.Add("HoursExpectedWork", typeof(float));
        result.Columns.Add("HoursEfectiveWork", typeof(float));
        result.Columns.Add("HoursLateTime", typeof(float));
        result.Columns.Add("HoursExtra", typeof(float));

        selectedEmployees = new DataTable();
        selectedEmployees.Columns.Add("idEmployee", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(string));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("depName", typeof(string));
        //Obtenção da informação dos colaboradores
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }

    /// <summary>
    /// Rebuilds result and selectedEmployees for the current dates and employees. It stores the
    /// dates back into EmployeeDetails, collects employee ids, and lets ConsultData fill both
    /// tables by ref.
    /// </summary>
    private void GenerateData()
    {
        try
        {
            // Storing the dates here lets other pages that read the StartDateFilters and
            // EndDateFilters pair start with this range.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            //Obtenção das colunas da tabela que terá o resultado para o relatório
            //Cabeçalho     
            result = new DataTable();
            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(int));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("depName", typeof(string));
            //conteúdo
            result.Columns.Add("date", typeof(string));
            result.Columns.Add("weekDayName", typeof(string));
            result.Columns.Add("weekCalc", typeof(int));
            result.Columns.Add("movEntry1", typeof(string));
            result.Columns.Add("movExit1", typeof(string));
            result.Columns.Add("movEntry2", typeof(string));
            result.Columns.Add("movExit2", typeof(string));
            result.Columns.Add("movEntry3", typeof(string));
            result.Columns.Add("movExit3", typeof(string));
            result.Columns.Add("movEntry4", typeof(string));
            result.Columns.Add("movExit4", typeof(string));
            result.Columns.Add("movEntry5", typeof(string));
            result.Columns.Add("movExit5", typeof(string));
            result.Columns.Add("expectedHours", typeof(string));
            result.Columns.Add("efectiveHours", typeof(string));
            result.Columns.Add("extraHours", typeof(string));
            result.Columns.Add("late", typeof(string));
            result.Columns.Add("extraInfo", typeof(string));
            result.Columns.Add("absenceInfo", typeof(string));
            result.Columns.Add("hasErrors", typeof(string));
            //which hours work was in database
            result.Columns.Add("HoursExpectedWork", typeof(float));
            result.Columns.Add("HoursEfectiveWork", typeof(float));
            result.Columns.Add("HoursLateTime", typeof(float));
            result.Columns.Add("HoursExtra", typeof(float));

            selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployee", typeof(string));
            selectedEmployees.Columns.Add("number", typeof(string));
            selectedEmployees.Columns.Add("name", typeof(string));
            selectedEmployees.Columns.Add("depName", typeof(string));

            //Obtenção da informação dos colaboradores
            ArrayList idemprs = new ArrayList();
            // Own-data users always get just their own id, whatever employeesReport holds.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                idemprs.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                // Each row of employeesReport must have an idEmployees column; the selection table
                // built in the click handler provides one.
                for (var i = 0; i < employeesReport.Rows.Count; i++)
                    idemprs.Add(employeesReport.Rows[i]["idEmployees"].ToString());
            }

            var result1 = new DataTable();
            var selectedEmployees1 = new DataTable();
            Logic pLogic = TimeTrackLogic.Logic;
            ArrayList pListIdEmployees = idemprs;
            // Unlike the end date, the start keeps any time part the editor holds.
            DateTime pDate1 = ASPxDateEdit1.Date;
            // The end is moved to the last second of its day, so an end picked as 00:00 becomes
            // 23:59:59 and the whole day is included.
            DateTime pDate2 = ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1);
            // ConsultData fills the two local tables, and they then replace the tables built
            // above.
            Reporting.logicReportPackageHoursTotalsPeriod.ConsultData(pLogic, pListIdEmployees, pDate1, pDate2, ref result1, ref selectedEmployees1);
            result = result1;
            selectedEmployees = selectedEmployees1;

         
            // In demo mode the data is still shown, but with a notice that it may not match the
            // filters.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
            }
        }
        catch (Exception exception)
        {
            // Errors are logged and not rethrown. Because result was reset to an empty table
            // above, a failure inside ConsultData leaves zero rows, and GenerateReport then shows
            // the no-data message.
            Shared.Log.Error(string.Empty, exception);
        }
    }

    /// <summary>
    /// Needs GenerateData to have run first. A null or empty result hides the viewer and alerts;
    /// otherwise the report is built from the current fields.
    /// </summary>
    private void GenerateReport()
    {
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        var report = new XtraReportPackageHoursTotalsPeriod(TimeTrackLogic.Logic);
        // The report gets the dates as picked, the company name and an empty string as the sixth
        // argument.
        report.addData(
            selectedEmployees, result,
            ASPxDateEdit1.Date,
            ASPxDateEdit2.Date,
            TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb source = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(source);
    }

    /// <summary>
    /// Checks the range, builds the employee selection from the tree unless the user is limited to
    /// their own data, then runs GenerateData and GenerateReport in that order.
    /// </summary>
    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        // The column names match what GenerateData reads, so this table can stand in for
        // employeesReport.
        DataTable selection = new DataTable();
        selection.Columns.Add("idEmployees", typeof(string));
        selection.Columns.Add("number", typeof(int));
        selection.Columns.Add("name", typeof(string));
        selection.Columns.Add("department", typeof(string));

        try
        {
            // Own-data users skip the tree entirely, and employeesReport is left as it is.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
                return;
            }
            else
            {
                foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    // Each selected node's Id is matched against the employee table. Nodes that
                    // match no employee row add nothing, so a selection of only such nodes ends in
                    // the warning below.
                    DataRow[] emp = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));
                    if (emp.Length > 0)
                    {
                        selection.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(emp[0]["number"]), emp[0]["name"].ToString(), emp[0]["department"].ToString());
                    }
                }

                if (selection.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }

                // Replacing employeesReport makes GenerateData query only the employees chosen in
                // the tree.
                employeesReport = selection;

                GenerateData();
                GenerateReport();
                // Both are cleared after the report is opened, and the next click sets
                // employeesReport again before use.
                selection = null;
                employeesReport = null;
            }
        }
        catch (Exception exception)
        {
            // Exceptions from building the selection or the report are logged and swallowed, and
            // the user gets no message.
            Shared.Log.Error(string.Empty, exception);
        }
    }
}
