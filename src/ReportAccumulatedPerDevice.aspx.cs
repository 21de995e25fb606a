/*
 * Builds a report of accumulated hours and movements for one or more chosen devices over a date
 * range. On first load, Page_Load restores the saved date filters. InitData fills the device list
 * box and gives result and selectedDevices empty schemas. The button handler writes an audit
 * entry, checks the dates and the device selection, and passes the device ids and whole-day bounds
 * to the logic layer's ConsultData. ConsultData returns two tables by reference; the handler sorts
 * the movement rows by date and calls GenerateReport, which feeds both tables to the report and
 * opens it in the web viewer.
 */
using System;
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using System.Collections;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;
using System.Web.UI;
using time.track.utils;

public partial class ReportAccumulatedPerDevice : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButtonReport;
    protected DevExpress.Web.ASPxLabel ASPxLabel1;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEdit1;
    protected DevExpress.Web.ASPxLabel ASPxLabel3;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected DevExpress.Web.ASPxLabel ASPxLabel2;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(object sender, EventArgs e)
    {
        // Without access the method returns before labels or data are prepared.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsAccumulatedPerWeek))
            return;

        loadLanguageResources();

        // Defaults and the device list are set up only on the first visit, so postbacks keep the
        // user's choices.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportAccumulatedPerDevice");
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Devices, Resx.ReportAccumulatedPerDevice);
        SetActiveMenuItems("ParentDevices", "ReportAccumulatedPerDevice");

        PageHeaderLabel.Text = Resx.ReportAccumulatedPerDevice;
        ASPxLabel1.Text = Resx.Devices + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }
    private void InitData()
    {
        // Row layout for the report: employee identity, date and week fields, five entry/exit
        // pairs, hour totals as text, and the same totals as float values.
        result = new DataTable();
        result.Columns.Add("idEmployee", typeof(string));
        result.Columns.Add("number", typeof(int));
        result.Columns.Add("name", typeof(string));
        result.Columns.Add("depName", typeof(string));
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

        result.Columns.Add("HoursExpectedWork", typeof(float));
        result.Columns.Add("HoursEfectiveWork", typeof(float));
        result.Columns.Add("HoursLateTime", typeof(float));
        result.Columns.Add("HoursExtra", typeof(float));




        // Header table read by the report alongside result; the click handler replaces both tables
        // with ConsultData's output.
        selectedDevices = new DataTable();
        selectedDevices.Columns.Add("idEmployee", typeof(string));
        selectedDevices.Columns.Add("number", typeof(string));
        selectedDevices.Columns.Add("name", typeof(string));
        selectedDevices.Columns.Add("depName", typeof(string));

        // The list box sits inside the drop-down's template, so it is looked up by its id; the
        // click handler repeats the same lookup.
        DevExpress.Web.ASPxListBox lbDevices = (DevExpress.Web.ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        lbDevices.Items.Clear();
        // Each item carries the device id as its value, which the click handler collects, and the
        // device name as its text.
        lbDevices.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceEnabledWithoutSystemList;
        lbDevices.ValueField = "IdDevices";
        lbDevices.TextField = "name";
        lbDevices.DataBind();
    }
    private void GenerateReport()
    {
        // A null or empty result hides the viewer and shows a no-data alert instead of an empty
        // report.
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }
        time.track.XtraReportAccumulatedPerDevice report = new time.track.XtraReportAccumulatedPerDevice(TimeTrackLogic.Logic);
        // Both tables passed here come from the same ConsultData call in the click handler.
        report.addData(selectedDevices, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, Resx.ReportAccumulatedPerDevice, TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb cachedReport = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(cachedReport);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Builds the audit message in four languages from the ConsultReport template, filled with
        // the report name, the drop-down's shown text and the two dates as typed.
        string text_pt = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "PT"), time.track.logic.Shared.Rm_GetString("ReportAccumulatedPerDevice", "PT"), ASPxDropDownEdit1.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        string text_en = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "EN"), time.track.logic.Shared.Rm_GetString("ReportAccumulatedPerDevice", "EN"), ASPxDropDownEdit1.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        string text_fr = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "FR"), time.track.logic.Shared.Rm_GetString("ReportAccumulatedPerDevice", "FR"), ASPxDropDownEdit1.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        string text_es = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "ES"), time.track.logic.Shared.Rm_GetString("ReportAccumulatedPerDevice", "ES"), ASPxDropDownEdit1.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        // The audit is written before the date and selection checks, so a request rejected below
        // is still recorded.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", text_pt, text_en, text_fr, text_es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }
        // Any failure in the checks, the query or the report build is logged, and the user gets no
        // alert.
        try
        {
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            ASPxListBox lbDevices = (DevExpress.Web.ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            // With no device ticked the handler stops before any query runs.
            if (lbDevices.SelectedItems.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectADevice, "Error");
                return;
            }
            // Replaced with empty tables before querying, so if the query throws the fields hold
            // no rows from an earlier run.
            result = new DataTable();
            selectedDevices = new DataTable();
            DateTime dtInicial = ASPxDateEdit1.Date;
            DateTime dtInicialall = ASPxDateEdit2.Date;
            // The range is widened to whole days: a start of D1 at 10:00 becomes D1 00:00:00, and
            // an end of D2 at 10:00 becomes D2 23:59:59.
            dtInicial = new DateTime(dtInicial.Year, dtInicial.Month, dtInicial.Day, 0, 0, 0);
            dtInicialall = new DateTime(dtInicialall.Year, dtInicialall.Month, dtInicialall.Day, 23, 59, 59);
            ArrayList selectedDevicesList = new ArrayList();
            foreach (DevExpress.Web.ListEditItem selectedDevice in lbDevices.SelectedItems)
            {
                selectedDevicesList.Add(selectedDevice.Value.ToString());
            }
            if (selectedDevicesList.Count > 0)
            {
                DataTable result2 = new DataTable();
                DataTable selectedDevices2 = new DataTable();
                // Both tables come back through the ref parameters; the empty ones created just
                // above are only starting values.
                Reporting.logicReportAccumulatedPerDevice.ConsultData(TimeTrackLogic.Logic, selectedDevicesList, dtInicial, dtInicialall, ref result2, ref selectedDevices2);
                try
                {
                    // Sorting through the default view yields a new table ordered by the date
                    // column; if sorting throws, result2 keeps the unsorted rows.
                    DataView view = result2.DefaultView;
                    view.Sort = "date asc";
                    result2 = view.ToTable();
                }
                catch
                {

                }
                // Stored in the fields that GenerateReport reads.
                result = result2;
                selectedDevices = selectedDevices2;
                GenerateReport();
            }
        }
        catch (Exception error)
        {
            time.track.utils.Shared.Log.Error("", error);
        }
    }
}
