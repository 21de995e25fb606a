/*
 * Builds a day sheet of hours spent on the selected tasks for a single day, summed per task and
 * sector. The click handler gathers the selected task ids and reads the task movements for the
 * start date. For each movement it computes normal hours when they are missing, saving them back
 * when the movement has an end. Rows are then merged by day, task code and sector, adding up
 * normal, extra and drive hours and joining observations and employees. The merged table and the
 * raw rows go to the report, which opens in the web viewer.
 */
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using System;
using System.Data;
using System.Web.UI;
using Reporting;
using time.track;
using static time.track.utils.Shared;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.logic.Dtos;
using log4net;
using DevExpress.Web.ASPxTreeList;

public partial class ReportTaskManagementDaySheet : BasePageExtended
{
    #region events
    private void Page_Load(object sender, EventArgs e)
    {

        #region UserValidation
        // Access is checked against this page's function id as well as the licence; a failed check
        // returns before labels or data are set.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalTaskManagementReportTaskManagementDaySheet, licenceToCheck: TimeTrackLogic.fLicence.ModuleTaskManagement))
            return;
        #endregion UserValidation

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("HoursOfTasksBySectors");
            // The date editors are seeded only on the first request, so postbacks keep the user's
            // dates.
            ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            InitData();
        }
    }

    private void loadLanguageResources()
    {

        UpdateBreadcrumbText(Resx.TaskManagement, "Folha do dia");
        SetActiveMenuItems("ParentTaskManagement", "ReportTaskManagementDaySheet");

        ASPxLabelDep.Text = Resx.Tasks + ":";
        ASPxButtonReport.Text = Resx.Consult;

        PageHeaderLabel.Text = "Folha do dia";

    }


    #endregion events

    #region methods
    private void InitData()
    {

        // Only an empty table is created here; the click handler replaces it with the query
        // result.
        resultHoursPerTaskPerSectors = new DataTable();
    }

    #endregion Methods


    #region Graphic
    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        try
        {
            string TasksIdsSelected = "";

            // Selected node ids are joined into a quoted list; for ids 3 and 8 the text is '3',
            // '8'.
            foreach (TreeListNode tln in this.SelectionTree.TreeDeps.GetSelectedNodes())
            {
                if (TasksIdsSelected != "")
                {
                    TasksIdsSelected += ", ";
                }
                TasksIdsSelected += string.Format("'{0}'", ((TreeDto)tln.DataItem).Id.ToString());
            }
            // The check reads the dropdown text, not the number of selected nodes.
            if (string.IsNullOrEmpty(this.SelectionTree.DdNodes.Text))
            {
                ShowAlertBox(Resx.YouHaveToChooseATask, "Error", "");
                return;
            }
            // Both dates are saved as filters, but only the start date limits the query.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEditStartDate.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEditEndDate.Date;

            // The range runs from midnight of the start date to one second before the next
            // midnight, so only that day is read.
            resultHoursPerTaskPerSectors = TimeTrackLogic.Logic.DbMethods.GetTaskManagementEmployeesOrMachinesMovements(TasksIdsSelected, ASPxDateEditStartDate.Date.Date, ASPxDateEditStartDate.Date.Date.AddDays(1).AddSeconds(-1));

            if (resultHoursPerTaskPerSectors == null || resultHoursPerTaskPerSectors.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
                return;
            }

            DataTable dtFinal = new DataTable();
            dtFinal.Columns.Add("day", typeof(string));
            dtFinal.Columns.Add("task", typeof(string));
            dtFinal.Columns.Add("codeAuxiliar", typeof(string));
            dtFinal.Columns.Add("name", typeof(string));
            dtFinal.Columns.Add("taskObservations", typeof(string));
            dtFinal.Columns.Add("sector", typeof(string));
            dtFinal.Columns.Add("driveHours", typeof(string));
            dtFinal.Columns.Add("totalNormalHours", typeof(string));
            dtFinal.Columns.Add("totalExtraHOurs", typeof(string));
            dtFinal.Columns.Add("totalDriveHours", typeof(string));
            dtFinal.Columns.Add("observations", typeof(string));
            dtFinal.Columns.Add("employee", typeof(string));

            foreach (DataRow dr in resultHoursPerTaskPerSectors.Rows)
            {
                DateTime startDate = Convert.ToDateTime(dr["startDate"]);
                // A movement with no end date uses its start date as end, which makes its span
                // zero.
                DateTime endDate = dr["endDate"].ToString() != "" ? Convert.ToDateTime(dr["endDate"]) : startDate;
                // Only the time-of-day parts of these values are used below, as hour, minute and
                // second.
                DateTime extraHours = Convert.ToDateTime(dr["extraHours"]);
                DateTime breakHours = Convert.ToDateTime(dr["breakHours"]);
                DateTime driveHours = Convert.ToDateTime(dr["driveHours"]);
                DateTime normalHours;

                // When normal hours are missing they are computed as span minus extra minus break,
                // then written back once an end date exists so later runs read the stored value. Example: 08:00 to 17:30
                // with 01:00 extra and 00:30 break gives 08:00.
                if (string.IsNullOrEmpty(dr["normalHours"].ToString()))
                {
                    TimeSpan ts = (endDate - startDate);
                    ts = ts.Subtract(new TimeSpan(extraHours.Hour, extraHours.Minute, extraHours.Second)).Subtract(new TimeSpan(breakHours.Hour, breakHours.Minute, breakHours.Second));
                    // A negative result is clamped to zero. For example, a movement with no end
                    // has a zero span, and subtracting 01:00 of extra hours gives −01:00, so its
                    // normal hours become 00:00.
                    if (ts.TotalHours < 0)
                    {
                        ts = new TimeSpan();
                    }
                    // The fixed calendar date only carries the time of day, so this value can be
                    // formatted with HH:mm like the others.
                    normalHours = new DateTime(2000, 1, 1, ts.Hours, ts.Minutes, ts.Seconds);

                    // The computed value is saved only when an end date exists, because without
                    // one the span is not final.
                    if (dr["endDate"].ToString() != "")
                    {
                        TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsNormalHours(dr["idTaskManagementEmployeesOrMachinesMovements"].ToString(), normalHours);
                    }
                }
                else
                {
                    normalHours = Convert.ToDateTime(dr["normalHours"]);
                }


                // Rows are merged by day, task code and sector; the first movement creates the row
                // and fills both drive columns with its drive hours.
                DataRow[] row = dtFinal.Select(string.Format("day = '{0}' AND task = '{1}' AND sector = '{2}'", dr["day"], dr["code"], dr["sector"]));
                if (row.Length == 0)
                {
                    dtFinal.Rows.Add(dr["day"].ToString(), dr["code"].ToString(), dr["codeAuxiliar"].ToString(), dr["name"].ToString(), dr["taskObservations"].ToString(), dr["sector"].ToString(), driveHours.ToString("HH:mm"), normalHours.ToString("HH:mm"), extraHours.ToString("HH:mm"), driveHours.ToString("HH:mm"), dr["observations"].ToString(), dr["employee"].ToString());
                }
                else
                {
                    // Each total is parsed back from "hh:mm" text and re-formatted, so seconds are
                    // dropped on every merge.
                    TimeSpan ts = SharedUtils.GetTimeSpanFromString(row[0]["totalNormalHours"].ToString());
                    // Each total adds the movement's hours, minutes and seconds to the parsed
                    // stored text and writes it back in hour format.
                    row[0]["totalNormalHours"] = Utils.TimeSpanToHourFormat(ts.Add(new TimeSpan(normalHours.Hour, normalHours.Minute, normalHours.Second)));
                    ts = SharedUtils.GetTimeSpanFromString(row[0]["totalExtraHours"].ToString());
                    row[0]["totalExtraHOurs"] = Utils.TimeSpanToHourFormat(ts.Add(new TimeSpan(extraHours.Hour, extraHours.Minute, extraHours.Second)));
                    ts = SharedUtils.GetTimeSpanFromString(row[0]["totalDriveHours"].ToString());
                    row[0]["totalDriveHours"] = Utils.TimeSpanToHourFormat(ts.Add(new TimeSpan(driveHours.Hour, driveHours.Minute, driveHours.Second)));
                    // An observation is appended on a new line only if its text is not already a
                    // substring of the merged text.
                    if (!row[0]["observations"].ToString().Contains(dr["observations"].ToString()))
                    {
                        row[0]["observations"] = row[0]["observations"].ToString() + "\n" + dr["observations"].ToString();
                    }
                    if (!row[0]["employee"].ToString().Contains(dr["employee"].ToString()))
                    {
                        // Employee names are joined with semicolons, again skipping any name that
                        // is already contained.
                        row[0]["employee"] = row[0]["employee"].ToString() + ";" + dr["employee"].ToString();
                    }
                }
            }
            XtraReportTaskManagementDaySheet report = new XtraReportTaskManagementDaySheet(TimeTrackLogic.Logic);
            // The report receives both the merged rows and the raw movement rows.
            report.addData(dtFinal, resultHoursPerTaskPerSectors, TimeTrackLogic.BrandConfig);

            ASPxWebDocumentViewer1.Visible = true;
            CachedReportSourceWeb source = new CachedReportSourceWeb(report);
            ASPxWebDocumentViewer1.OpenReport(source);
        }
        catch (Exception ex)
        {
            // Any exception, including one from the write-back, is logged with an empty message
            // and no alert.
            Log.Error("", ex);
        }
    }
    #endregion Graphic
}
