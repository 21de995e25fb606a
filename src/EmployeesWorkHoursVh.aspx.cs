/*
 * Builds a report of each employee's hours per day and shows it in the web document viewer.
 * Page_Load checks access and sets the labels. On the first request it also copies the stored
 * employee date filters into the date editors. The report button runs LoadReport. That method
 * either adds fixed demo rows or calls GenerateData to collect employees and query their daily
 * hours, and GenerateReport then binds the shared result table to one of two report classes.
 * createGridColumns must run once the date editors hold the final range, because it adds one
 * column per day in that range.
 */
using System;
using System.Data;
using DevExpress.Web;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using Reporting;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static time.track.utils.Shared;
using Shared = time.track.logic.Shared;

public partial class EmployeesWorkHoursVh : BasePageExtended {
  /// <summary>
  /// Empty copy of the auxiliary employees table's schema, which GenerateData fills with the
  /// employees picked in the selection tree.
  /// </summary>
  private DataTable employees = null;

  protected void Page_Load(object sender, EventArgs e) {
    // Stops all page setup when the user lacks the working-hours report function.
    if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsWorkHours)) {return;}

    loadLanguageResources();

    // Audit entry and default dates are set only on the first full load, so postbacks keep the
    // dates the user picked.
    if (!IsCallback && !IsPostBack) {
      AddViewPageAudit("ReportWorkingHours");
      InitData();
    }
  }

  private void LoadReport() {
    // In demo mode the range is forced to a fixed month, and two sample rows are added instead of
    // queried data.
    if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo) {
      ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");
      ASPxDateEdit1.Date = new DateTime(2021, 2, 1);
      ASPxDateEdit2.Date = new DateTime(2021, 2, 28);
      result = new DataTable();
      result.Columns.Add("idEmployee");
      result.Columns.Add("number");
      result.Columns.Add("name");
      result.Columns.Add("department");
      createGridColumns();
      // Each demo row must give exactly one value per column: 4 employee columns, 28 day columns
      // for the fixed range and 3 totals, 35 values in all. Changing the demo range without
      // changing these rows makes Rows.Add fail.
      result.Rows.Add("83af10a4-e22f-4436-bd5a-aa1357952787", "1000", "Pedro Lopes", "Departamento Desenvolvimento Software", "", "", "", "", "", "", "", "", "", "", "09:30", "11:23", "", "", "", "", "11:56", "07:56", "07:55", "", "", "07:58", "07:59", "07:57", "07:57", "07:58", "", "", "144:00:00", "88:29:00", "08:49");
      result.Rows.Add("4df8fc8c-585c-44bd-a972-e556c728e050", "1001", "Carla Sousa", "Departamento Desenvolvimento Software", "", "", "", "", "", "", "", "08:32", "08:01", "07:55", "05:08", "08:30", "", "", "", "", "04:51", "07:58", "07:55", "", "", "07:56", "07:57", "04:25", "04:20", "07:53", "", "", "104:00:00", "91:21:00", "01:03");
    } else {
      // GenerateData returns -1 on bad input or error, so result is cleared and GenerateReport
      // shows the no-data alert.
      if (GenerateData() <= 0) {result = null;}
    }

    GenerateReport();
  }

  private void loadLanguageResources() {
    UpdateBreadcrumbText(Resx.Reports, Resx.ReportWorkingHours);
    SetActiveMenuItems("ParentReports", "ReportWorkingHours");

    PageHeaderLabel.Text = Resx.ReportWorkingHours;
    ASPxLabel2.Text = Resx.Employees + ":";
    ASPxLabel1.Text = Resx.EndDate + ":";
    ASPxLabel4.Text = Resx.StartDate + ":";
    ASPxButtonReport.Text = Resx.SeeReport;
  }

  private void InitData() {
    // Roles with OnlyIsDataBool get no employee picker, and GenerateData then copies the whole
    // auxiliary employee table instead of a selection.
    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) {
      SelectionTree.TreeDeps.Enabled = false;
      SelectionTree.TreeDeps.Visible = false;
      SelectionTree.DdNodes.Visible = false;
      ASPxLabel2.Visible = false;
    } 
    ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
    ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
  }

  private void createGridColumns() {
    // Column names use only the day of month, so the range must not repeat a day number.
    // ASPxDateEdit1_DateChanged keeps the range within one month's length, e.g. from the 15th of a
    // 31-day month to the 14th of the next, which gives days 15..31 then 1..14.
    for (var currDate = ASPxDateEdit1.Date; currDate <= ASPxDateEdit2.Date; currDate = currDate.AddDays(1)) {
      result.Columns.Add("gridColumnEmployeeDay" + currDate.Day);
    }
    result.Columns.Add("minWorkHours");
    result.Columns.Add("totalWorkHours");
    result.Columns.Add("totalExtraHours");
  }

  private int GenerateData() {
    if (ASPxDateEdit1.Date > ASPxDateEdit2.Date) {
      ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
      return -1;
    }
    // Called directly to clamp the end date before it is saved to the filters and used for the day
    // columns.
    ASPxDateEdit1_DateChanged(ASPxDateEdit1, EventArgs.Empty);
    TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
    TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

    try {
      if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) {
        // Copying keeps the shared auxiliary table unchanged when the day columns are added.
        result = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();
        createGridColumns();
        var resultTemp = result.Copy();
        // ConsultData fills the day and total columns of the copy passed by ref. The end date
        // first goes through Utils.FormatDateTo2359.
        logicReportEmployeesWorkHours.ConsultData(TimeTrackLogic.Logic, ASPxDateEdit1.Date, Utils.FormatDateTo2359(ASPxDateEdit2.Date), ref resultTemp);
        result = resultTemp;
      } else {
        // Clone copies only the schema, so each selected employee's row is appended below.
        employees = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Clone();
        foreach (var node in SelectionTree.TreeDeps.GetSelectedNodes()) {
          var tree = (TreeDto) node.DataItem;
          // Looks up the tree node's id in the auxiliary table. Only the first match is added, and
          // nodes with no match are skipped.
          var rows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select($"idEmployees = '{tree.Id.ToString()}'");
          if (rows.Length > 0) {employees.Rows.Add(rows[0].ItemArray);}
        }
        if (employees.Rows.Count == 0) {
          ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
          return -1;
        }

        result = employees.Copy();
        createGridColumns();
        
        var reportResults = result.Copy();
        logicReportEmployeesWorkHours.ConsultData(TimeTrackLogic.Logic, ASPxDateEdit1.Date, Utils.FormatDateTo2359(ASPxDateEdit2.Date), ref reportResults);
        result = reportResults;
      }
    } catch (Exception ex) {
      // Errors are logged and returned as -1, which LoadReport treats as no data.
      Shared.Log.Error("", ex);
      return -1;
    }

    return 1;
  }

  private void GenerateReport() {
    try {
      // A null table means GenerateData failed or found nothing. The viewer is hidden so that no
      // earlier report stays on screen.
      if (result == null || result.Rows.Count == 0) {
        ASPxWebDocumentViewer1.Visible = false;
        ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
        return;
      }

      // This parameter picks the layout that includes the department. Both branches pass the same
      // table and date range.
      if (TimeTrackLogic.Logic.Parameters.ParametersDto.ShowEmployeesDepartmentInAllReports) {
        var report = new EmployeesWorkHoursXtraReportVhWithDepartment(TimeTrackLogic.Logic);
        report.addData(result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;
        var reportSourceWeb = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(reportSourceWeb);
      } else {
        var report = new EmployeesWorkHoursXtraReportVh(TimeTrackLogic.Logic);
        report.addData(result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;
        var reportSourceWeb = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(reportSourceWeb);
      }
    } catch (Exception ex) {
      Shared.Log.Error("", ex);
    }
  }

  protected void Button1_Click(object sender, EventArgs e) {
    LoadReport();
  }

  protected void ASPxDateEdit1_DateChanged(object sender, EventArgs e) {
    // The start month's day count minus one limits the range length. For example, a start on 10
    // March gives 30, so the end may be 9 April at the latest.
    var diasMesStartDate = DateTime.DaysInMonth(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month) - 1;
    // An end date before the start is moved to that latest allowed end.
    if (ASPxDateEdit1.Date.CompareTo(ASPxDateEdit2.Date) > 0) {
      ASPxDateEdit2.Date = ASPxDateEdit1.Date.AddDays(diasMesStartDate);
    }
    // An end date past the allowed length is pulled back to the same value.
    if (ASPxDateEdit1.Date.AddDays(diasMesStartDate).CompareTo(ASPxDateEdit2.Date) < 0) {
      ASPxDateEdit2.Date = ASPxDateEdit1.Date.AddDays(diasMesStartDate);
    }
  }
}
