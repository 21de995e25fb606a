/*
 * Shows movements recorded by selected devices within a date range. The first request seeds the
 * dates from the user's stored filters and binds the multi-select device list to the user's
 * enabled device list. Each click writes an audit entry, then checks the range and selection and
 * saves the range back. It then builds a quoted device id list and loads movements through
 * DbMethods into dtResultReportDeviceMoviments. GenerateReport passes that table and the picker
 * dates to XtraReportDeviceMoviments and opens it in the document viewer.
 */
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using DevExpress.XtraReports.UI;
using System;
using System.Data;
using System.Web;
using System.IO.Compression;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track;
using time.track.logic;
using time.track.utils;
using DevExpress.Web.ASPxTreeList;
using time.track.logic.Dtos;
using Resources = time.track.logic.Resources;

public partial class ReportDeviceMoviments : BasePageExtended
{

    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    protected ASPxLabel ASPxLabel1;
    protected ASPxDropDownEdit ASPxDropDownEdit1;
    protected ASPxLabel ASPxLabel3;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel2;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Access is checked first; when it fails nothing else is set up.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsAccumulatedPerWeek))
        {
            return;
        }

        loadLanguageResources();

       
        // Runs only on the first request, so edited dates and the bound list survive postbacks and
        // callbacks.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportDeviceMoviments");
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.Devices, Resources.Localization.Resx.DevicesMovements);
        SetActiveMenuItems("ParentDevices", "DevicesMovements");

        PageHeaderLabel.Text = Resources.Localization.Resx.DevicesMovements;
        ASPxLabel1.Text = Resources.Localization.Resx.Devices + ":";
        ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
        ASPxButtonReport.Text = Resources.Localization.Resx.GenerateReport;
    }
    private void InitData()
    {
        dtResultReportDeviceMoviments = new DataTable();
        //Combos
        ASPxListBox lb = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        // Cleared before binding; IdDevices becomes each item's value, which the click handler
        // later reads.
        lb.Items.Clear();
        lb.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceEnabledWithoutSystemList;
        lb.ValueField = "IdDevices";
        lb.TextField = "name";
        lb.DataBind();

    }

 
    private void GenerateReport()
    {
        // Null or zero rows hide the viewer and show a no-data alert instead of an empty report.
        if (dtResultReportDeviceMoviments == null || dtResultReportDeviceMoviments.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        XtraReportDeviceMoviments r = new XtraReportDeviceMoviments(TimeTrackLogic.Logic);
        r.addData(dtResultReportDeviceMoviments, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb source = new CachedReportSourceWeb(r);
        ASPxWebDocumentViewer1.OpenReport(source);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // The audit text is formatted once per language code from the ConsultReport template. It
        // fills in this report's title, the dropdown's displayed text and both date texts.
        string PT = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "PT"), new object[] { time.track.logic.Shared.Rm_GetString("ReportDeviceMoviments", "PT"), ASPxDropDownEdit1.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
        string EN = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "EN"), new object[] { time.track.logic.Shared.Rm_GetString("ReportDeviceMoviments", "EN"), ASPxDropDownEdit1.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
        string FR = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "FR"), new object[] { time.track.logic.Shared.Rm_GetString("ReportDeviceMoviments", "FR"), ASPxDropDownEdit1.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
        string ES = string.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "ES"), new object[] { time.track.logic.Shared.Rm_GetString("ReportDeviceMoviments", "ES"), ASPxDropDownEdit1.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });

        // Recorded for the current user with origin "Portal". This runs before the date and
        // selection checks, so rejected requests are audited too.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", PT, EN, FR, ES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");


        // An inverted range stops here, before the stored filters are changed.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Warning");
            return;
        }

        try
        {
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            //Combo
            ASPxListBox lb = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");

            // With nothing selected, no query runs and the previous result is kept.
            if (lb.SelectedItems.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouMustSelectADevice, "Warning");
                return;
            }

            dtResultReportDeviceMoviments = new DataTable();

            DateTime start = ASPxDateEdit1.Date;
            DateTime end = ASPxDateEdit2.Date;
            // Widens the range to whole days, from 00:00:00 on the start day to 23:59:59 on the
            // end day.
            start = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);
            end = new DateTime(end.Year, end.Month, end.Day, 23, 59, 59);

            string devices = "";
            foreach (ListEditItem item in lb.SelectedItems)
            {
                // Skips that id if present and joins the rest as quoted, comma-separated values,
                // e.g. devices A and B give 'A', 'B'.
                if (item.Value.ToString() != "00000000-0000-0000-0000-000000000000")
                {
                    if (devices != "")
                        devices += ", ";

                    devices += string.Format("'{0}'", item.Value.ToString());
                }
            }
            
            // The query result replaces the table and is rendered at once.
            dtResultReportDeviceMoviments = TimeTrackLogic.Logic.DbMethods.GetMovimentsFromDeviceReport(devices, true, start, end);
            GenerateReport();

        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so the user sees no alert for them.
            time.track.utils.Shared.Log.Error("", ex);
        }
    }
}
