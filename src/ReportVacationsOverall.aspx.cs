/*
 * Builds a vacation report for chosen employees over a month, quarter, semester or whole year and
 * shows it in a DevExpress web document viewer. On the first request, InitData fills the year,
 * month and period combo boxes. After that, ASPxComboBoxPeriod_SelectedIndexChanged either enables
 * the month box or refills ASPxComboBoxPeriodOption to match the chosen period kind. The report
 * button first calls GenerateData, which collects employee ids, turns the combo selections into a
 * year, a period kind and a period number, and stores the tables returned by the vacation query.
 * It then calls GenerateReport, which binds those tables to one of two report layouts. Users
 * restricted to their own data get a report on themselves alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils;
using TimeLogic;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.Web;
using time.track.logic.Resources.Localization;
using Shared = time.track.logic.Shared;

public partial class ReportVacationsOverall : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    protected ASPxLabel ASPxLabel6;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel15;
    protected ASPxComboBox ASPxComboBoxYear;
    protected ASPxLabel ASPxLabel1;
    protected ASPxComboBox ASPxComboBoxPeriod;
    protected ASPxLabel ASPxLabel4;
    protected ASPxComboBox ASPxComboBoxMonth;
    protected ASPxLabel ASPxLabelPeriodOption;
    protected ASPxComboBox ASPxComboBoxPeriodOption;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(Object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsVacationsOverall)) return;

        loadLanguageResources();

        // Setup runs only on the first GET, so the combo items are added once and not again on
        // each postback.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportDailySummary");

            InitData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.AbsencesVacations, Resx.VacationByGroup);

        SetActiveMenuItems("ParentAbsencesVacations", "ReportVacationsOverall");

        //Languages
        PageHeaderLabel.Text = Resx.VacationByGroup;

        ASPxLabel6.Text = Resx.Employees + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
        ASPxLabel15.Text = Resx.Year + ":";
        ASPxLabel4.Text = Resx.Month + ":";
        ASPxLabel1.Text = Resx.Period + ":";
    }

    private void InitData()
    {
        if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        ASPxComboBoxMonth.Items.AddRange(Logic.Parameters.Months);
        // Month indexes start at zero, so in March (Month 3) index 2 is selected.
        ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;

        // The year list is replaced only when Parameters supplies years; otherwise the box is left
        // as it is.
        if (Logic.Parameters.Years.Count != 0)
        {
            ASPxComboBoxYear.Items.Clear();
            ASPxComboBoxYear.Items.AddRange(Logic.Parameters.Years);
            ASPxComboBoxYear.SelectedIndex = 10;
        }

        // The positions of these four entries (0 monthly, 1 quarterly, 2 semester, 3 annual) are
        // the period codes that GenerateData and the change handler test.
        ASPxComboBoxPeriod.Items.Add(" - " + Resx.Monthly);
        ASPxComboBoxPeriod.Items.Add(" - " + Resx.Quarterly);
        ASPxComboBoxPeriod.Items.Add(" - " + Resx.Semester);
        ASPxComboBoxPeriod.Items.Add(" - " + Resx.Annual);

        // Monthly is the default, so the month box is enabled and the option box disabled, the
        // same state the change handler sets for index 0.
        ASPxComboBoxPeriod.SelectedIndex = 0;

        ASPxComboBoxMonth.Enabled = true;

        ASPxLabelPeriodOption.Text = Resx.Quarterly+":";
        ASPxComboBoxPeriodOption.Enabled = false;

        result = new DataTable();
        selectedMonths = new DataTable();
    } //end_InitData


    private void GenerateData()
    {
        try
        {
            List<Guid> employee = new List<Guid>();

            if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                employee.Add(Logic.EmployeeDetails.Employee.IdEmployees);
            }
            else
            {
                // Only Employee-type nodes are taken, so any other node type selected in the tree
                // is ignored.
                foreach (TreeListNode n in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    TreeDto nItem = (TreeDto)n.DataItem;

                    if (nItem.Type == time.track.utils.Enums.TreeChildType.Employee) employee.Add(nItem.Id);
                }

                // Returning here leaves the result tables as they were, and
                // ButtonGenerateReport_Click still calls GenerateReport afterwards.
                if (employee.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }
            }

            var resultCons = new DataTable();
            var resultTotalsCons = new DataTable();
            var selectedMonthsCons = new DataTable();
            // The year is parsed from the text of the selected item, so an item must be selected.
            int year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text);

            int periodOption = ASPxComboBoxPeriod.SelectedIndex;
            // For monthly the value is the 1-based month, so March at index 2 gives 3; otherwise
            // it is the zero-based position in the option box, so quarter "3" gives 2 and semester
            // "1" gives 0, and annual passes whatever index the disabled option box holds.
            int selectedPeriod = 1;
            if (periodOption == 0)
            {
                selectedPeriod = ASPxComboBoxMonth.SelectedIndex + 1;
            }
            else
            {
                selectedPeriod = ASPxComboBoxPeriodOption.SelectedIndex;
            }

            // Both the picked ids and EmployeeDetails.EmployeeList are passed; the three tables
            // come back by ref and are stored only after the call returns.
            Reporting.logicReportVacationsOverall.ConsultData(Logic, employee, Logic.EmployeeDetails.EmployeeList, year, periodOption, selectedPeriod, ref resultCons, ref resultTotalsCons, ref selectedMonthsCons);

            result = resultCons;
            resultTotals = resultTotalsCons;
            selectedMonths = selectedMonthsCons;
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so the click handler goes on to GenerateReport
            // with the tables as they stood.
            Shared.Log.Error("", ex);
        }
    }

    private void GenerateReport()
    {
        // A missing or empty result hides the viewer and shows the no-data alert instead.
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }

        // This setting picks one of two report classes; both get the same three tables and are
        // opened through a cached report source in the same way.
        if (Logic.Parameters.ParametersDto.ShowEmployeesDepartmentInAllReports)
        {
            XtraReportVacationsOverallWithDepartment report = new XtraReportVacationsOverallWithDepartment(Logic);
            report.addData(selectedMonths, result, resultTotals, BrandConfig);
            ASPxWebDocumentViewer1.Visible = true;

            CachedReportSourceWeb css = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);

            ASPxWebDocumentViewer1.OpenReport(css);
        }
        else
        {
            XtraReportVacationsOverall report = new XtraReportVacationsOverall(Logic);
            report.addData(selectedMonths, result, resultTotals, BrandConfig);
            ASPxWebDocumentViewer1.Visible = true;

            CachedReportSourceWeb css = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);

            ASPxWebDocumentViewer1.OpenReport(css);
        }

    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        try
        {
            GenerateData();
            GenerateReport();

            // The demo notice comes after GenerateReport, so it also appears when the viewer was
            // hidden for lack of data.
            if (Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");
            }
        }
        catch (Exception ex)
        {
            // Exceptions are only logged here; no alert is shown.
            Shared.Log.Error("", ex);
        }
    }

    protected void ASPxComboBoxPeriod_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Each branch enables the box that the chosen period needs, which keeps the box that
        // GenerateData reads in step with ASPxComboBoxPeriod.
        if (ASPxComboBoxPeriod.SelectedIndex == 0)
        {
            ASPxComboBoxMonth.Enabled = true;
            ASPxComboBoxPeriodOption.Enabled = false;
        }
        else if (ASPxComboBoxPeriod.SelectedIndex == 1)
        {
            ASPxComboBoxMonth.Enabled = false;
            ASPxLabelPeriodOption.Text = Resx.Quarterly+":";
            ASPxComboBoxPeriodOption.Enabled = true;
            // The items are cleared before the refill, so switching between quarterly and semester
            // does not pile up entries, and the selection goes back to the first one.
            ASPxComboBoxPeriodOption.Items.Clear();
            ASPxComboBoxPeriodOption.Items.Add("1");
            ASPxComboBoxPeriodOption.Items.Add("2");
            ASPxComboBoxPeriodOption.Items.Add("3");
            ASPxComboBoxPeriodOption.Items.Add("4");
            ASPxComboBoxPeriodOption.SelectedIndex = 0;
        }
        else if (ASPxComboBoxPeriod.SelectedIndex == 2)
        {
            ASPxComboBoxMonth.Enabled = false;
            ASPxLabelPeriodOption.Text = Resx.Semester+":";
            ASPxComboBoxPeriodOption.Enabled = true;
            ASPxComboBoxPeriodOption.Items.Clear();
            ASPxComboBoxPeriodOption.Items.Add("1");
            ASPxComboBoxPeriodOption.Items.Add("2");
            ASPxComboBoxPeriodOption.SelectedIndex = 0;
        }
        else if (ASPxComboBoxPeriod.SelectedIndex == 3)
        {
            // Annual needs no number, so both boxes are disabled; the option box keeps the items
            // from the last period kind.
            ASPxComboBoxMonth.Enabled = false;
            ASPxComboBoxPeriodOption.Enabled = false;
        }
    }

} //end_class_ReportVacationsOverall
