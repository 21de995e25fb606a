/*
 * Builds a weekly movements-per-device report for chosen devices, employees and a date range, and
 * shows it in a DevExpress web document viewer. Page_Load checks access, sets the labels, and on
 * first load restores the date filters and binds the device list. The button handler writes an
 * audit entry, checks the inputs, and builds quoted id lists and a department list. It passes
 * these to logicReportEmployeesByDevice.ConsultData, which fills two tables and a total by
 * reference. GenerateReport then reads those three results, so it must run after ConsultData.
 */
using DevExpress.XtraReports.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track;
using Resources = time.track.logic.Resources;

public partial class ReportEmployeesByDevice : BasePageExtended
{
    /// <summary>
    /// Labels are set on every request. The dates and the device list are filled only on the first
    /// GET, so the user's selections survive postbacks.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        // Access is checked against the accumulated-per-week reports function, and a false result
        // stops the page setup.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsAccumulatedPerWeek)) return;

        loadLanguageResources();
        
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportEmployeesByDevice");
            // The dates come from EmployeeDetails, which the button handler writes back to. The
            // range is therefore shown again on the next visit.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }    
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.Devices, Resources.Localization.Resx.MovementsPerDeviceWeekly);
        SetActiveMenuItems("ParentDevices", "MovementsPerDeviceWeekly");
        PageHeaderLabel.Text = Resources.Localization.Resx.MovementsPerDeviceWeekly;
        ASPxLabel4.Text = Resources.Localization.Resx.Employees + ":";
        ASPxLabel1.Text = Resources.Localization.Resx.Devices + ":";
        ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
        ASPxButtonReport.Text = Resources.Localization.Resx.SeeReport;
    }

    private void InitData()
    {
        // When the role's OnlyIsDataBool flag is set, the employee tree and its label are hidden.
        // The button handler then uses only the user's own employee id and department.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            this.SelectionTree.TreeDeps.Enabled = false;
            this.SelectionTree.TreeDeps.Visible = false;
            this.SelectionTree.DdNodes.Visible = false;
            this.ASPxLabel4.Visible = false;
        }

        // Both tables are replaced in the button handler before GenerateReport reads them. These
        // empty versions matter only if GenerateReport runs before a query has been made.
        result = new DataTable();
        result.Columns.Add(new DataColumn("idEmployee", typeof(string)));
        result.Columns.Add(new DataColumn("number", typeof(int)));
        result.Columns.Add(new DataColumn("name", typeof(string)));
        result.Columns.Add(new DataColumn("depName", typeof(string)));
        result.Columns.Add(new DataColumn("date", typeof(string)));
        result.Columns.Add(new DataColumn("weekDayName", typeof(string)));
        result.Columns.Add(new DataColumn("weekCalc", typeof(int)));
        result.Columns.Add(new DataColumn("movEntry1", typeof(string)));
        result.Columns.Add(new DataColumn("movExit1", typeof(string)));
        result.Columns.Add(new DataColumn("movEntry2", typeof(string)));
        result.Columns.Add(new DataColumn("movExit2", typeof(string)));
        result.Columns.Add(new DataColumn("movEntry3", typeof(string)));
        result.Columns.Add(new DataColumn("movExit3", typeof(string)));
        result.Columns.Add(new DataColumn("movEntry4", typeof(string)));
        result.Columns.Add(new DataColumn("movExit4", typeof(string)));
        result.Columns.Add(new DataColumn("movEntry5", typeof(string)));
        result.Columns.Add(new DataColumn("movExit5", typeof(string)));
        result.Columns.Add(new DataColumn("expectedHours", typeof(string)));
        result.Columns.Add(new DataColumn("efectiveHours", typeof(string)));
        result.Columns.Add(new DataColumn("extraHours", typeof(string)));
        result.Columns.Add(new DataColumn("late", typeof(string)));
        result.Columns.Add(new DataColumn("extraInfo", typeof(string)));
        result.Columns.Add(new DataColumn("absenceInfo", typeof(string)));
        result.Columns.Add(new DataColumn("hasErrors", typeof(string)));
        result.Columns.Add(new DataColumn("HoursExpectedWork", typeof(float)));
        result.Columns.Add(new DataColumn("HoursEfectiveWork", typeof(float)));
        result.Columns.Add(new DataColumn("HoursLateTime", typeof(float)));
        result.Columns.Add(new DataColumn("HoursExtra", typeof(float)));

        selectedDevices = new DataTable();
        selectedDevices.Columns.Add(new DataColumn("idEmployee", typeof(string)));
        selectedDevices.Columns.Add(new DataColumn("number", typeof(string)));
        selectedDevices.Columns.Add(new DataColumn("name", typeof(string)));
        selectedDevices.Columns.Add(new DataColumn("depName", typeof(string)));

        // The device list box inside the drop-down template is found by the id "listBox". Devices
        // are bound with IdDevices as the value and name as the text.
        ASPxListBox cb = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        cb.Items.Clear();
        cb.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceEnabledWithoutSystemList;
        cb.ValueField = "IdDevices";
        cb.TextField = "name";
        cb.DataBind();
    }

    /// <summary>
    /// Reads result, selectedDevices and totalFinal as left by the last ConsultData call. An empty
    /// or null result hides the viewer and shows an alert instead of a blank report.
    /// </summary>
    void GenerateReport()
    {
        if (result == null || result.Rows.Count == 0)
        {
            this.ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }

        XtraReportEmployeesByDevice xr = new XtraReportEmployeesByDevice(TimeTrackLogic.Logic);
        xr.addData(selectedDevices, result, totalFinal, ASPxDateEdit1.Date, ASPxDateEdit2.Date, Resources.Localization.Resx.MovementsPerDeviceWeekly, TimeTrackLogic.BrandConfig);

        this.ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb c = new CachedReportSourceWeb(xr);
        ASPxWebDocumentViewer1.OpenReport(c);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {

        // The audit text is built in four languages from the same pieces: the report name, the
        // drop-down's displayed text, and the two date texts as typed.
        string xx_PT = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "PT"),
                time.track.logic.Shared.Rm_GetString("ReportEmployeesByDevice", "PT"), this.ASPxDropDownEdit1.Text,
                this.ASPxDateEdit1.Text, this.ASPxDateEdit2.Text);

        string xx_EN = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "EN"),
            time.track.logic.Shared.Rm_GetString("ReportEmployeesByDevice", "EN"), this.ASPxDropDownEdit1.Text,
             this.ASPxDateEdit1.Text, this.ASPxDateEdit2.Text);

        string xx_FR = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "FR"),
            time.track.logic.Shared.Rm_GetString("ReportEmployeesByDevice", "FR"), this.ASPxDropDownEdit1.Text,
            this.ASPxDateEdit1.Text, this.ASPxDateEdit2.Text);

        string xx_ES = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "ES"),
            time.track.logic.Shared.Rm_GetString("ReportEmployeesByDevice", "ES"), this.ASPxDropDownEdit1.Text,
            this.ASPxDateEdit1.Text, this.ASPxDateEdit2.Text);

        // The audit entry is written before any validation. It is recorded even when the date or
        // device check then stops the report.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", xx_PT, xx_EN, xx_FR, xx_ES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        try
        {
            // The dates are saved before the device check, so they are kept even when no device is
            // selected.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            ASPxListBox cb = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            if (cb.SelectedItems.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouMustSelectADevice, "Error", "");
                return;
            }

            // The tables are reset so that a run with no valid device does not leave the previous
            // report's data in place.
            result = new DataTable();
            selectedDevices = new DataTable();
            DateTime startDate = ASPxDateEdit1.Date;
            DateTime endDate = ASPxDateEdit2.Date;

            // The range is widened to whole days, from 00:00:00 of the start day to 23:59:59 of
            // the end day.
            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 00, 00, 00);
            endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);

            string selectedDevicesIds = "";
            Dictionary<string, string> selectedDevicesList = new Dictionary<string, string>();
            // Items whose value is not a Guid are skipped. Each valid device is added both to the
            // id-to-name dictionary and to the quoted list, for example 'd1', 'd2'.
            foreach (ListEditItem item in cb.SelectedItems)
            {
                Guid deviceId;
                if (!Guid.TryParse(item.Value.ToString(), out deviceId))
                    continue;
                selectedDevicesList.Add(item.Value.ToString(), item.Text);
                selectedDevicesIds += selectedDevicesIds == "" ? string.Format("'{0}'", deviceId) : string.Format(", '{0}'", deviceId);
            }
            string selectedEmplList = "";
            ArrayList selectedDepartments = new ArrayList();
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                selectedEmplList = string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees);
                selectedDepartments.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment);
            }
            else
            {
                // Each selected employee's id is added to the quoted list. Each department is
                // added once, with Contains checked against its string form.
                List<EmployeeReportDto> employees = this.SelectionTree.GetSelectedNodesReport();
                foreach (EmployeeReportDto employee in employees)
                {
                    selectedEmplList += selectedEmplList == "" ? string.Format("'{0}'", employee.IdEmployees) : string.Format(", '{0}'", employee.IdEmployees);
                    if (!selectedDepartments.Contains(employee.IdDepartment.ToString()))
                        selectedDepartments.Add(employee.IdDepartment.ToString());

                }
            }


            // If no selected item held a valid Guid, nothing is queried and no alert is shown.
            if (selectedDevicesList.Count > 0)
            {
                DataTable dt = new DataTable();
                DataTable dt2 = new DataTable();

                int total = 0;

                // ConsultData fills dt, dt2 and total through ref parameters. These then become
                // the page's result, selectedDevices and totalFinal.
                Reporting.logicReportEmployeesByDevice.ConsultData(TimeTrackLogic.Logic, selectedDevicesList, selectedDepartments, selectedEmplList, selectedDevicesIds,
                    startDate, endDate, ref dt, ref dt2, ref total);

                result = dt;
                selectedDevices = dt2;
                totalFinal = total;

                GenerateReport();
            }
        }
        catch (Exception ex)
        {
            // Any exception in the block is only logged, with an empty message. The user gets no
            // alert, and the viewer keeps whatever it showed before.
            time.track.utils.Shared.Log.Error("", ex);
        }
    }
}
