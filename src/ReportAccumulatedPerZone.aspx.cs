/*
 * Builds a per-zone accumulated report. On the first request it fills a multi-select zone list,
 * with a leading "All" entry, and seeds the date pickers from the user's stored filters. On button
 * click it checks the range, saves it back, collects the chosen zone ids and has the reporting
 * logic fill result, zone and employee tables. GenerateReport then passes those tables to
 * XtraReportAccumulatedPerZone and opens it in the web document viewer. dtZones,
 * dtResultMovementsZones, selectedZones and selectedEmployees are class members shared between the
 * load and click paths.
 */
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using DevExpress.XtraReports.UI;
using System;
using System.Data;
using System.Web;
using System.Collections;
using System.IO.Compression;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track;
using time.track.logic;
using time.track.utils;
using DevExpress.Web.ASPxTreeList;
using time.track.logic.Dtos;
using Resources = time.track.logic.Resources;

public partial class ReportAccumulatedPerZone : BasePageExtended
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
        // Access is checked first; when it fails the handler returns, so no labels, dates or list
        // items are set.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsAccumulatedPerWeek))
        {
            return;
        }

        loadLanguageResources();

       
        // Defaults are applied only on the first request, so dates the user edited are not reset
        // on postbacks or callbacks.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("MovementsByZone");
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.Reports, Resources.Localization.Resx.ReportAccumulatedPerZone);
        SetActiveMenuItems("ParentReports", "ReportAccumulatedPerZone");

        PageHeaderLabel.Text = Resources.Localization.Resx.ReportAccumulatedPerZone;
        ASPxLabel1.Text = Resources.Localization.Resx.Zones + ":";
        ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
        ASPxButtonReport.Text = Resources.Localization.Resx.GenerateReport;
    }
    private void InitData()
    {
        dtResultMovementsZones = new DataTable();
        selectedZones = new DataTable();
        //Combos
        ASPxListBox lb = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        GetZones();
        lb.Items.Clear();
        lb.DataSource = dtZones;
        lb.ValueField = "idZones";
        lb.TextField = "name";
        lb.DataBind();

    }
    
    /// <summary>
    /// Loads all zones into dtZones and inserts an "All" row at index 0 whose idZones is the id the
    /// click handler leaves out of the query. dtZones is later passed to ConsultData together with
    /// the chosen ids.
    /// </summary>
    private void GetZones()
    {
        dtZones = TimeTrackLogic.Logic.DbMethods.GetZones("", true);
        DataRow nd = dtZones.NewRow();
        nd["idZones"] = "00000000-0000-0000-0000-000000000000";
        nd["name"] = Resources.Localization.Resx.AllM;
        dtZones.Rows.InsertAt(nd, 0);
    }

    private void GenerateReport()
    {
        // Null and zero rows both mean nothing to show; hiding the viewer keeps an earlier report
        // off the page.
        if (dtResultMovementsZones == null || dtResultMovementsZones.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        XtraReportAccumulatedPerZone r = new XtraReportAccumulatedPerZone(TimeTrackLogic.Logic);
        // The report gets the picker dates as entered, not the whole-day bounds built in the click
        // handler.
        r.addData(selectedEmployees, dtResultMovementsZones, ASPxDateEdit1.Date, ASPxDateEdit2.Date,
                  Resources.Localization.Resx.ReportAccumulatedPerZone,
                  TimeTrackLogic.BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb source = new CachedReportSourceWeb(r);
        ASPxWebDocumentViewer1.OpenReport(source);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {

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

            // With nothing selected no query runs and the earlier result tables are left
            // untouched.
            if (lb.SelectedItems.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouMustSelectADevice, "Warning");
                return;
            }

            dtResultMovementsZones = new DataTable();
            selectedZones = new DataTable();
            DateTime start = ASPxDateEdit1.Date;
            DateTime end = ASPxDateEdit2.Date;
            // Widens the range to whole days: a start picked at 14:30 becomes 00:00:00, and the
            // end becomes 23:59:59 of its own day.
            start = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);
            end = new DateTime(end.Year, end.Month, end.Day, 23, 59, 59);

            ArrayList zones = new ArrayList();
            foreach (ListEditItem item in lb.SelectedItems)
            {
                // Skips the "All" row by its id; with two real zones ticked, zones holds just
                // those two id strings.
                if (item.Value.ToString() != "00000000-0000-0000-0000-000000000000")
                {
                    zones.Add(item.Value.ToString());
                }
            }
            if (zones.Count > 0)
            {
                DataTable dt = new DataTable();
                DataTable zn = new DataTable();
                DataTable employees = new DataTable();
                // ConsultData fills the three ref tables, which are copied into the page members
                // before GenerateReport reads them.
                Reporting.logicReportAccumulatedPerZone.ConsultData(TimeTrackLogic.Logic, zones, dtZones, start, end, ref dt, ref zn, ref employees);
                dtResultMovementsZones = dt;
                selectedZones = zn;
                selectedEmployees = employees;
                GenerateReport();
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so the user sees no alert for them.
            time.track.utils.Shared.Log.Error("", ex);
        }
    }
}
