/*
 * Works out each employee's absenteeism over a date range and shows it as a report. The button
 * handler checks the dates and builds the employee list from the selection tree, unless the role
 * has OnlyIsDataBool set. GenerateData then queries daily work resumes and absences for each
 * employee, and fills dtReportAbsenteeism and the page-level totals. GenerateReport passes the
 * table and totals to AbsenteeismXtraReport. InitData must run first to create the table schema
 * and the default employee list. GetAbsencesToDiscount returns an "Xh Ymin" string, built by
 * BuildTotalAbsenceTime, which GenerateData parses back into decimal hours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using time.track;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static time.track.utils.Shared;
using time.track.logic.Dtos;
using Shared = time.track.logic.Shared;

public partial class ReportAbsenteeism : BasePageExtended {
  protected void Page_Load(object sender, EventArgs e) {
    // Stops page setup when the user lacks the access function checked here.
    if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsBalance)) {return;}

    loadLanguageResources();

    // Date defaults, audit entry and table setup happen only on the first full load, so postbacks
    // keep the user's chosen dates.
    if (!IsCallback && !IsPostBack) {
      AddViewPageAudit("ReportAbsenteeism");
      ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
      ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
      InitData();
    }
  }

  private void loadLanguageResources() {
    UpdateBreadcrumbText(Resx.AbsencesVacations, Resx.Absenteeism);
    SetActiveMenuItems("ParentAbsencesVacations", "Absenteeism");

    PageHeaderLabel.Text = Resx.Absenteeism;
    ASPxLabel1.Text = Resx.Employees + ":";
    ASPxLabel3.Text = Resx.StartDate + ":";
    ASPxLabel2.Text = Resx.EndDate + ":";
    ASPxButtonReport.Text = Resx.SeeReport;
  }

  private void InitData() {
    // Roles with OnlyIsDataBool get no employee picker, and GenerateData then reports only the
    // logged-in employee.
    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) {
      SelectionTree.TreeDeps.Enabled = false;
      SelectionTree.TreeDeps.Visible = false;
      SelectionTree.DdNodes.Visible = false;
      ASPxLabel1.Visible = false;
    }

    // Column order here must match the value order in the Rows.Add call in GenerateData. The
    // number column is typed int, so that value must convert to an integer.
    dtReportAbsenteeism = new DataTable();
    dtReportAbsenteeism.Columns.Add("idEmployee");
    dtReportAbsenteeism.Columns.Add("number", typeof(int));
    dtReportAbsenteeism.Columns.Add("name");
    dtReportAbsenteeism.Columns.Add("daysWork");
    dtReportAbsenteeism.Columns.Add("minWorkHours");
    dtReportAbsenteeism.Columns.Add("absences");
    dtReportAbsenteeism.Columns.Add("faults");
    dtReportAbsenteeism.Columns.Add("delays");
    dtReportAbsenteeism.Columns.Add("totalFaults");
    dtReportAbsenteeism.Columns.Add("absenteeism");
    dtReportAbsenteeism.Columns.Add("rhEmployeeNumber");
    dtReportAbsenteeism.Columns.Add("department");

    // Default employee list. ButtonGenerateReport_Click replaces it with the selected employees
    // before GenerateData runs.
    employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
  }


  private void GenerateData() {
    try {
      TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
      TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
      // Clears rows and resets all running totals, so a second report does not add to the first.
      dtReportAbsenteeism.Clear();

      totalMinHoursDouble = 0;
      totalFault = 0;
      totalDelays = 0;
      totalAbs = 0;
      totalAbsences = 0;
      totalAbsenteeism = 0;
      totalAbsenteeismCount = 0;

      var startDate = ASPxDateEdit1.Date;
      var endDate = ASPxDateEdit2.Date;

      // Widens the range to whole days, from 00:00:00 on the start date to 23:59:59 on the end
      // date.
      startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
      endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);

      var employeesIds = new List<string>();

      // The restricted role reports only its own employee id and ignores employeesReport.
      if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) {
        employeesIds.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
      } else {
        for (var j = 0; j < employeesReport.Rows.Count; j++) {
          employeesIds.Add(employeesReport.Rows[j]["idEmployees"].ToString());
        }
      }

      if (employeesIds.Count > 0) {
        foreach (var idEmpTmp in employeesIds) {
          var totalMinHours = new TimeSpan();
          var totalExtraHours = new TimeSpan();
          var totalInjustifiedAbsences = new TimeSpan();
          var hJustAbsences = new Hashtable();
          var hInjustAbsences = new Hashtable();
          var DaysWork = 0;
          var tabReasons = new List<string>();
          var tabCounter = new List<int>();

          // Returns one row per day for the employee. An employee with no rows gets no line in the
          // report.
          DataTable dtTable = TimeTrackLogic.Logic.DbMethods.GetWorkResume(startDate, endDate, idEmpTmp, "", false, false, false, false, false, false);

          if (dtTable != null && dtTable.Rows.Count > 0) {
            DateTime date;
            for (int rr = 0; rr < dtTable.Rows.Count; rr++) {
              date = new DateTime();
              date = Convert.ToDateTime(dtTable.Rows[rr]["date"]);
              // minWorkHours arrives as a date-time, and only its hour and minute are used as the
              // day's expected time.
              var minWorkHours = Convert.ToDateTime(dtTable.Rows[rr]["minWorkHours"]);
              var setFaults = Convert.ToBoolean(dtTable.Rows[rr]["fault"]);

              TimeSpan ts = new TimeSpan();

              if (setFaults) {
                var dayDate = Convert.ToDateTime(dtTable.Rows[rr]["date"]);
                var dayIsento = Convert.ToBoolean(dtTable.Rows[rr]["isento"]);
                // When the row has no start or end of day, the whole calendar day, 00:00:00 to
                // 23:59:59, is used as the window for the absence lookup.
                var startOfTheDay = dtTable.Rows[rr]["startOfDay"].ToString() != "" ? Convert.ToDateTime(dtTable.Rows[rr]["startOfDay"]) : new DateTime(dayDate.Year, dayDate.Month, dayDate.Day, 0, 0, 0);
                var endOfTheDay = dtTable.Rows[rr]["endOfDay"].ToString() != "" ? Convert.ToDateTime(dtTable.Rows[rr]["endOfDay"]) : new DateTime(dayDate.Year, dayDate.Month, dayDate.Day, 23, 59, 59);
                DataTable DtAbsences = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesFromDate(idEmpTmp, startOfTheDay, endOfTheDay, dayDate, dayIsento, false, true);
                if (DtAbsences != null && DtAbsences.Rows.Count > 0) {
                  for (int j = 0; j < DtAbsences.Rows.Count; j++) {
                    string reason = DtAbsences.Rows[j]["reasonName"].ToString();
                    // tabReasons and tabCounter are parallel lists, so a reason's count sits at
                    // that reason's index. A repeated reason name increments its count, and a new
                    // one is appended with count 1.
                    if (tabReasons.Contains(reason)) {
                      int index = tabReasons.IndexOf(reason);
                      tabCounter[index] = tabCounter[index] + 1;
                    } else {
                      tabReasons.Add(reason);
                      tabCounter.Add(1);
                    }
                  }
                }
              }

              var tempHour = new TimeSpan(minWorkHours.Hour, minWorkHours.Minute, 0);
              var tempExtraHours = new TimeSpan(ts.Hours, ts.Minutes, 0);

              totalMinHours += tempHour;
              totalExtraHours += tempExtraHours;

              var workedTimeBelowExpected = new TimeSpan();

              if (tempExtraHours < tempHour && tempExtraHours != new TimeSpan()) {
                workedTimeBelowExpected = tempHour - tempExtraHours;
                if (!hInjustAbsences.ContainsKey(date.Date)) {
                  hInjustAbsences.Add(date.Date, new Absences(TimeTrackLogic.Logic, date.Date, date.Date, "64696ecc-4ffd-4e76-b646-67b947444cbb", workedTimeBelowExpected.Days, workedTimeBelowExpected.Hours, workedTimeBelowExpected.Minutes));
                }
              }
              totalInjustifiedAbsences = totalInjustifiedAbsences.Add(workedTimeBelowExpected);

              // A day counts as worked when either its expected time or the second accumulated
              // time is above zero.
              if (tempExtraHours.TotalMinutes > 0 || tempHour.TotalMinutes > 0) {
                DaysWork++;
              }
            }

            // Justified absences and faults on the discount list
            var totFaultAndAbsenteeism = new TimeSpan(0, 0, 0);
            // Returns the total absence as an "Xh Ymin" string. It also puts into
            // totFaultAndAbsenteeism the absence time whose reason is flagged to discount from
            // expected hours.
            var absences = GetAbsencesToDiscount(idEmpTmp, startDate, endDate, totalInjustifiedAbsences, hInjustAbsences, hJustAbsences, out totFaultAndAbsenteeism);
            // Whole hours of expected time plus discounted time. For example, expected 1 day 16h
            // 30m and discount 8h 15m give 16 + 24 + 0 + 8 = 48.
            var extraHours = totalMinHours.Hours + (totalMinHours.Days * 24) + (totFaultAndAbsenteeism.Days * 24) + totFaultAndAbsenteeism.Hours;
            var daysWorkStr = (DaysWork) + " dia(s)";

            // Adds the leftover minutes as fractions. Continuing the example, 48 + 30/60 + 15/60 =
            // 48.75 hours, which shows as "48.75 h".
            var totalHours = extraHours + (totalMinHours.Minutes / 60.0) + (totFaultAndAbsenteeism.Minutes / 60.0);
            totalMinHoursDouble += totalHours;
            var totalHoursStr = totalHours.ToString("0.##") + " h";

            double totalAbsenc = 0;
            // Splits "12h 30min" into "12" and " 30min", which gives 12 + 30/60 = 12.5 hours.
            var arraysplit = absences.Split('h');

            // If the string cannot be split or parsed this way, the exception is swallowed and the
            // employee's absence stays 0.
            try {
              totalAbsenc = (SharedUtils.GetDouble(arraysplit[0],0) + (SharedUtils.GetDouble(arraysplit[1].Replace("min", ""),0) / 60.0));
            } catch { }

            totalAbs += totalAbsenc;

            var absencesStr = totalAbsenc.ToString("0.##") + " h";
            // The faults and delays columns are filled with fixed "00:00" strings. totalFault and
            // totalDelays are not changed in this method.
            var faultsStr = "00:00";
            var delaysStr = "00:00";
            var totalAbsencesense = totalAbsenc;
            totalAbsences += totalAbsencesense;
            var totalAbsencesenseStr = totalAbsencesense.ToString("0.##") + " h";
            var absenteeismStr = "0%";
            // Skipped when there are no expected hours, to avoid dividing by zero. Such employees
            // also don't count toward the average. In the example, 12.5 / 48.75 * 100 gives
            // "25.64%".
            if (totalHours != 0) {
              var absetism = totalAbsencesense / totalHours * 100;
              absenteeismStr = absetism.ToString("0.##") + "%";
              totalAbsenteeism += absetism;
              totalAbsenteeismCount++;
            }

            // Name, numbers and department come from the first work-resume row of this employee.
            dtReportAbsenteeism.Rows.Add(
              idEmpTmp,
              Convert.ToInt32(dtTable.Rows[0]["number"]),
              dtTable.Rows[0]["emplName"].ToString(),
              daysWorkStr,
              totalHoursStr,
              absencesStr,
              faultsStr,
              delaysStr,
              totalAbsencesenseStr,
              absenteeismStr,
              dtTable.Rows[0]["rhEmployeeNumber"].ToString(),
              dtTable.Rows[0]["department"].ToString()
            );
          }
        }
      }
    } catch (Exception ex) {
      Shared.Log.Error("", ex);
      // Clears partial rows so no half-built report is shown, then rethrows for
      // ButtonGenerateReport_Click to handle.
      dtReportAbsenteeism.Clear();
      throw;
    }
  }

  private string GetAbsencesToDiscount(string idEmpTmp, DateTime startDate, DateTime endDate, TimeSpan unJustAbsencesAux, Hashtable hInjustAbsences, Hashtable hJustAbsences, out TimeSpan discountHours) {
    discountHours = new TimeSpan();
    var totalAbsence = new TimeSpan();
    // Starts from "0h 0min", which is returned unchanged when the absence query gives no table.
    var totalAbsenceTimeStr = BuildTotalAbsenceTime(totalAbsence.Days, totalAbsence.Hours, totalAbsence.Minutes);
    // Forces the end of the range to 23:59:59 on the end day, whatever time the caller passed.
    endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);

    DataTable dtUnJustAbsences = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAbsenteeism(idEmpTmp, startDate, endDate);

    if (dtUnJustAbsences == null) {return totalAbsenceTimeStr;}

    // Keeps only rows whose idReason differs from the all-zero identifier.
    var unJustifiedAbsences = dtUnJustAbsences.Select("idReason <> '00000000-0000-0000-0000-000000000000'");
    if (unJustifiedAbsences == null) {
      Shared.Log.Error("DataRow[] unJustifiedAbs = dtUnJustAbsences.Select('idReason = 1'); has return null!!");
      totalAbsence = totalAbsence.Add(new TimeSpan(unJustAbsencesAux.Days, unJustAbsencesAux.Hours, unJustAbsencesAux.Minutes, 0));
      return BuildTotalAbsenceTime(totalAbsence.Days, totalAbsence.Hours, totalAbsence.Minutes);
    }

    if (unJustifiedAbsences.Length > 0) {
      for (var aa = 0; aa < unJustifiedAbsences.Length; aa++) {
        var h = Convert.ToInt32(unJustifiedAbsences[aa]["hours"]);
        var m = Convert.ToInt32(unJustifiedAbsences[aa]["minutes"]);

        // Every kept row adds to the total absence. Rows flagged discountFromExpectedHours also
        // add to discountHours, which GenerateData adds to the expected hours.
        totalAbsence = totalAbsence.Add(new TimeSpan(0, h, m, 0));

        if (Convert.ToBoolean(unJustifiedAbsences[aa]["discountFromExpectedHours"])) {
          discountHours = discountHours.Add(new TimeSpan(0, h, m, 0));
        }
      }
    }

    // Subtracts from the carried shortfall each day's shortfall whose date also appears in
    // hJustAbsences.
    foreach (DateTime key in hInjustAbsences.Keys) {
      var absences = (Absences) hInjustAbsences[key];
      if (hJustAbsences.ContainsKey(absences.StartDate.Date)) {
        unJustAbsencesAux = unJustAbsencesAux.Subtract(absences.TimeAbsence);
      }
    }

    // Adds the remaining shortfall in days, hours and minutes. Seconds are dropped.
    totalAbsence = totalAbsence.Add(new TimeSpan(unJustAbsencesAux.Days, unJustAbsencesAux.Hours, unJustAbsencesAux.Minutes, 0));
    return BuildTotalAbsenceTime(totalAbsence.Days, totalAbsence.Hours, totalAbsence.Minutes);
  }

  private string BuildTotalAbsenceTime(int days, int hours, int minutes) {
    var totalAbsenceTimeStr = new StringBuilder();
    // Folds days into hours, so 1 day 3 h 5 min becomes "27h 5min". Minutes are not zero-padded,
    // and GenerateData's parsing depends on this "h" then "min" layout.
    if (days > 0) {hours += days * 24;}
    totalAbsenceTimeStr.Append(hours);
    totalAbsenceTimeStr.Append("h ");
    totalAbsenceTimeStr.Append(minutes);
    totalAbsenceTimeStr.Append("min");
    return totalAbsenceTimeStr.ToString();
  }

  private void GenerateReport() {
    if (dtReportAbsenteeism == null || dtReportAbsenteeism.Rows.Count == 0) {
      ASPxWebDocumentViewer1.Visible = false;
      ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
      return;
    }
    
    // Average of the per-employee percentages, counting only employees with nonzero expected
    // hours. It is 0 when there are none.
    var averageAbsenteeism = totalAbsenteeismCount > 0 ? totalAbsenteeism / totalAbsenteeismCount : 0;
    var report = new AbsenteeismXtraReport(TimeTrackLogic.Logic);
    report.addData(dtReportAbsenteeism, ASPxDateEdit1.Date, ASPxDateEdit2.Date, totalMinHoursDouble.ToString("0.##") + " h", totalAbs.ToString("0.##") + " h",
      totalFault.ToString("0.##") + " h", totalDelays.ToString("0.##") + " h", totalAbsences.ToString("0.##") + " h", averageAbsenteeism.ToString("0.##") + "%", TimeTrackLogic.BrandConfig);
    ASPxWebDocumentViewer1.Visible = true;
    var reportSourceWeb = new CachedReportSourceWeb(report);
    ASPxWebDocumentViewer1.OpenReport(reportSourceWeb);
  }

  protected void ButtonGenerateReport_Click(object sender, EventArgs e) {
    // Rejects a start date after the end date before any table or query work.
    if (ASPxDateEdit1.Date > ASPxDateEdit2.Date) {
      ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
      return;
    }

    // Needs the idEmployees column, because GenerateData reads each employee id from that column
    // of employeesReport.
    var tableTreeList = new DataTable();
    tableTreeList.Columns.Add("idEmployees");
    tableTreeList.Columns.Add("number", typeof(int));
    tableTreeList.Columns.Add("name");
    tableTreeList.Columns.Add("department");

    try {
      if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) {
        // The restricted role skips the tree, since GenerateData uses only the logged-in employee.
        GenerateData();
        GenerateReport();
      } else {
        foreach (var node in SelectionTree.GetSelectedNodesReport()) {
          tableTreeList.Rows.Add(node.IdEmployees.ToString(), node.Number, node.Name, node.DepartmentName);
        }

        if (tableTreeList.Rows.Count == 0) {
          ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
          return;
        }

        // Points GenerateData at the selection, then drops the reference after the report is
        // built.
        employeesReport = tableTreeList;
        GenerateData();
        GenerateReport();

        tableTreeList = null;
        employeesReport = null;
      }
    } catch (Exception ex) {
      Shared.Log.Error("", ex);
      ASPxWebDocumentViewer1.Visible = false;
      ShowAlertBox(Resx.AnUnexpectedErrorOccurred, "Error", "");
    }
  }
}
