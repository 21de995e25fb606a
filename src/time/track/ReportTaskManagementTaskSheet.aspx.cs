/*
 * Builds a printable task sheet for chosen tasks and a date range, and shows it in the document
 * viewer. Page_Load checks access for the task sheet function and licence and sets captions. On
 * the first request it also fills the dates from the EmployeeDetails filters, which other report
 * pages read too. The button turns the selected tree nodes into a quoted id list, loads the
 * movements, and computes and stores any missing normal hours. It then groups the movements by
 * day, task code and sector into a table of text columns, and hands that table with the raw rows
 * to XtraReportTaskManagementTaskSheet.
 */
using System;
using System.Data;
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using SharedUtils = time.track.utils.Shared;
using SharedValues = time.track.logic.Oids;
using DataLayer;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Web;
using ValuesResx = time.track.logic.Resources.Localization.Resx;
using Path = System.IO.Path;
using File = System.IO.File;

namespace time.track
{
    public partial class ReportTaskManagementTaskSheet : BasePageExtended
    {
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(logic.Oids.idFunctionstimetrackPortalTaskManagementReportTaskManagementTaskSheet, TimeTrackLogic.fLicence.ModuleTaskManagement))
            {
                return;
            }

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("HoursOfTasksBySectors");
                ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                InitData();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(ValuesResx.TaskManagement, "Folha de tarefa");
            SetActiveMenuItems("ParentTaskManagement", "ReportTaskManagementTaskSheet");
            ASPxLabelDep.Text = ValuesResx.Tasks + ":";
            ASPxButtonReport.Text = ValuesResx.Consult;
            PageHeaderLabel.Text = "Folha de tarefa";
        }

        private void InitData()
        {
            // Only resets the result table; the viewer gets a report only after the button is
            // clicked.
            resultHoursPerTaskPerSectors = new DataTable();
        }

        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            try
            {
                // Each node's Id is quoted with inner single quotes doubled and joined by a comma
                // and space, so ids 1 and 2 give '1', '2'.
                string idWorkcode = "";
                foreach (var itemRow in this.SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    if (idWorkcode != "")
                    {
                        idWorkcode += ", ";
                    }
                    idWorkcode += string.Format("'{0}'", ((logic.Dtos.TreeDto)itemRow.DataItem).Id.ToString().Replace("'", "''"));
                }

                // The check reads the drop-down text rather than the collected ids. It runs before
                // anything is queried or saved.
                if (string.IsNullOrEmpty(this.SelectionTree.DdNodes.Text))
                {
                    ShowAlertBox(ValuesResx.YouHaveToChooseATask, "Error", "");
                    return;
                }

                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEditStartDate.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEditEndDate.Date;
                // The end moves to the next midnight minus one second, so every movement on the
                // end day falls inside the range.
                DateTime startDate = ASPxDateEditStartDate.Date;
                startDate = startDate.Date;
                DateTime endDate2 = ASPxDateEditEndDate.Date;
                endDate2 = endDate2.Date;
                endDate2 = endDate2.AddDays(1);
                resultHoursPerTaskPerSectors = TimeTrackLogic.Logic.DbMethods.GetTaskManagementEmployeesOrMachinesMovements(idWorkcode, startDate, endDate2.AddSeconds(-1));

                // Hides the viewer so a report from an earlier click is not left on screen beside
                // the info alert.
                if (resultHoursPerTaskPerSectors == null || resultHoursPerTaskPerSectors.Rows.Count == 0)
                {
                    ASPxWebDocumentViewer1.Visible = false;
                    ShowAlertBox(ValuesResx.ThereArentDataToGenerateTheReport, "Info", "");
                    return;
                }

                DataTable dtDataSource = new DataTable();

                // Every column holds text, including the hour totals. The object array added below
                // lists its values in this same column order.
                dtDataSource.Columns.Add("day", typeof(string));
                dtDataSource.Columns.Add("task", typeof(string));
                dtDataSource.Columns.Add("codeAuxiliar", typeof(string));
                dtDataSource.Columns.Add("name", typeof(string));
                dtDataSource.Columns.Add("taskObservations", typeof(string));
                dtDataSource.Columns.Add("sector", typeof(string));
                dtDataSource.Columns.Add("driveHours", typeof(string));
                dtDataSource.Columns.Add("totalNormalHours", typeof(string));
                dtDataSource.Columns.Add("totalExtraHOurs", typeof(string));
                dtDataSource.Columns.Add("totalDriveHours", typeof(string));
                dtDataSource.Columns.Add("observations", typeof(string));
                dtDataSource.Columns.Add("employee", typeof(string));



                foreach (DataRow itemRow in resultHoursPerTaskPerSectors.Rows)
                {
                    // A movement with no end date counts as zero-length. The hour columns are read
                    // as DateTime values whose time of day carries a duration, so only Hour,
                    // Minute and Second are used.
                    var startDate1 = Convert.ToDateTime(itemRow["startDate"]);
                    var endDate = ((itemRow["endDate"].ToString() != "") ? Convert.ToDateTime(itemRow["endDate"]) : startDate1);
                    var extraHours = Convert.ToDateTime(itemRow["extraHours"]);
                    var breakHours = Convert.ToDateTime(itemRow["breakHours"]);
                    var driveHours = Convert.ToDateTime(itemRow["driveHours"]);
                    DateTime normalHours;                
                    // Missing normal hours are the span minus extra minus break, floored at zero,
                    // so 08:00 to 17:30 with 01:00 extra and 00:30 break gives 08:00. Only the
                    // Hours, Minutes and Seconds parts are kept, so a 26-hour result becomes
                    // 02:00. The value is written back to the movement, so later runs read it from
                    // normalHours.
                    if (string.IsNullOrEmpty(itemRow["normalHours"].ToString()))
                    {
                        var calc = (endDate - startDate1);
                        calc = calc.Subtract(new TimeSpan(extraHours.Hour, extraHours.Minute, extraHours.Second)).Subtract(new TimeSpan(breakHours.Hour, breakHours.Minute, breakHours.Second));
                        if (calc.TotalHours < 0)
                        {
                            calc = new TimeSpan();
                        }
                        normalHours = new DateTime(2000, 1, 1, calc.Hours, calc.Minutes, calc.Seconds);
                        TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsNormalHours(itemRow["idTaskManagementEmployeesOrMachinesMovements"].ToString(), normalHours);
                    }
                    else
                    {
                        normalHours = Convert.ToDateTime(itemRow["normalHours"]);
                    }
  
                    // Finds the group row for this day, task code and sector. Quotes are doubled
                    // because the values go into a DataTable filter expression.
                    var drows = dtDataSource.Select(string.Format("day = '{0}' AND task = '{1}' AND sector = '{2}'", itemRow["day"].ToString().Replace("'", "''"), itemRow["code"].ToString().Replace("'", "''"), itemRow["sector"].ToString().Replace("'", "''")));
                    if (drows.Length == 0)
                    {
                        // The first movement of a group starts the totals with its own HH:mm
                        // values. Both driveHours and totalDriveHours receive its drive time.
                        dtDataSource.Rows.Add(new Object[] { itemRow["day"].ToString(), itemRow["code"].ToString(), itemRow["codeAuxiliar"].ToString(),
                            itemRow["name"].ToString(), itemRow["taskObservations"].ToString(), itemRow["sector"].ToString(), driveHours.ToString("HH:mm"),
                            normalHours.ToString("HH:mm"), extraHours.ToString("HH:mm"), driveHours.ToString("HH:mm"), itemRow["observations"].ToString(), itemRow["employee"].ToString() });
                    }
                    else
                    {
                        // Each later movement in the group parses the running total and adds its
                        // own time of day to it.
                        var current = global::SharedUtils.GetTimeSpanFromString(drows[0]["totalNormalHours"].ToString());
                        // Totals are written as total hours and minutes, so a group summing to
                        // 25:30 shows 25:30.
                        drows[0]["totalNormalHours"] = time.track.logic.Utils.TimeSpanToHourFormat(current.Add(new TimeSpan(normalHours.Hour, normalHours.Minute, normalHours.Second)));
                        current = global::SharedUtils.GetTimeSpanFromString(drows[0]["totalExtraHours"].ToString());
                        drows[0]["totalExtraHOurs"] = time.track.logic.Utils.TimeSpanToHourFormat(current.Add(new TimeSpan(extraHours.Hour, extraHours.Minute, extraHours.Second)));
                        current = global::SharedUtils.GetTimeSpanFromString(drows[0]["totalDriveHours"].ToString());
                        drows[0]["totalDriveHours"] = time.track.logic.Utils.TimeSpanToHourFormat(current.Add(new TimeSpan(driveHours.Hour, driveHours.Minute, driveHours.Second)));
                        // Observations and employees are appended only when not already found as a
                        // substring, so repeats are not listed twice. An entry X is also skipped
                        // when the text already holds XY.
                        if (!drows[0]["observations"].ToString().Contains(itemRow["observations"].ToString()))
                        {
                            drows[0]["observations"] = drows[0]["observations"].ToString() + "\n" + itemRow["observations"].ToString();

                        }

                        if (!drows[0]["employee"].ToString().Contains(itemRow["employee"].ToString()))
                        {
                            drows[0]["employee"] = drows[0]["employee"].ToString() + ";" + itemRow["employee"].ToString();

                        }
                    }
                }

                // The report receives both the grouped table and the raw movement rows, and it is
                // opened through a CachedReportSourceWeb. The viewer is shown again because an
                // earlier empty result may have hidden it.
                var report = new time.track.XtraReportTaskManagementTaskSheet(TimeTrackLogic.Logic);
                report.addData(dtDataSource, resultHoursPerTaskPerSectors, TimeTrackLogic.BrandConfig);
                ASPxWebDocumentViewer1.Visible = true;
                CachedReportSourceWeb cachedReportSource = new CachedReportSourceWeb(report);
                this.ASPxWebDocumentViewer1.OpenReport(cachedReportSource);

            }
            catch (Exception ex)
            {
                // Errors are only logged, so no alert is shown and the viewer keeps its previous
                // state.
                time.track.utils.Shared.Log.Error("",ex);
            }

        }
    }
}
