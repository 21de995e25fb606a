/*
 * Produces an hours-per-task report for a date range picked on the page. The first request seeds
 * the date editors from the stored filter dates, and InitData loads the tasks available to the
 * current user into dtTasks. The report button maps the tree's selected nodes to rows of dtTasks
 * in dtFilterTasks. GenerateData passes their ids to logicReportTaskManagement.ConsultData, and
 * GenerateReport opens the filled table in EmplOutServiceTasksXtraReport. Failures in GenerateData
 * are rethrown to the click handler, which logs them and shows an error alert.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.Web;
using time.track;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static time.track.utils.Shared;
using Reporting;

public partial class ReportTaskManagement : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    /// <summary>
    /// ASPxLabelDep captions the task tree, while ASPxLabel3 and ASPxLabel2 caption the start and
    /// end editors.
    /// </summary>
    protected ASPxLabel ASPxLabelDep;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel3;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel2;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(object sender, EventArgs e)
    {
        bool? hasAccess = TimeTrackLogic?.fLicence?.ModuleTaskManagement;
        // A refused access check returns before captions or data are touched; a missing
        // TimeTrackLogic or fLicence yields a null flag rather than an exception.
        if (!ValidateUserAccess(null, hasAccess))
        {
            return;
        }

        loadLanguageResources();
        // Captions are set on every request, but this block runs only on the first load that is
        // neither a callback nor a postback.
        if (!IsCallback && !IsPostBack)
        {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            AddViewPageAudit("ReportDailySummary");
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.HoursPerTask);
        SetActiveMenuItems("ParentTaskManagement", "HoursPerTask");

        PageHeaderLabel.Text = Resx.HoursPerTask;
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabelDep.Text = Resx.Task + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }

    /// <summary>
    /// Runs only on the first load and, unlike the employee pages, hides nothing by role.
    /// selectedTaks starts as a table with no columns until GenerateData replaces it.
    /// </summary>
    private void InitData()
    {
        //INICIALIZO DATATABLE
        dtReportTaskManagement = new DataTable();
        dtReportTaskManagement.Columns.Add("idTaskManagement", typeof(string));
        dtReportTaskManagement.Columns.Add("idTaskManagementUnits", typeof(string));
        dtReportTaskManagement.Columns.Add("code", typeof(string));
        dtReportTaskManagement.Columns.Add("name", typeof(string));
        dtReportTaskManagement.Columns.Add("date", typeof(string));
        dtReportTaskManagement.Columns.Add("efectiveHours", typeof(string));
        dtReportTaskManagement.Columns.Add("efectiveMinutes", typeof(string));
        dtReportTaskManagement.Columns.Add("extraInfo", typeof(string));
        dtReportTaskManagement.Columns.Add("taskManagementIndexType", typeof(string));
        dtReportTaskManagement.Columns.Add("taskManagementIndexValue", typeof(string));
        dtReportTaskManagement.Columns.Add("converted", typeof(bool));

        //INICIALIZO SEGUNDO DATATABLE
        selectedTaks = new DataTable();
        // dtTasks, queried with the current user's IdUsers, is the lookup the click handler checks
        // selected nodes against.
        dtTasks = TimeTrackLogic.Logic.DbMethods.getAllTaskManagement("", false, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), true, false, false);

    }

    private void GenerateData()
    {
        try
        {
            //ASIGNO LAS FECHAS DEFINIDAS POR EL USUARIO EN EL FORMULARIO
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            //CREO Y ASIGNO DATOS AL ARRAYLIST
            ArrayList tasksList = new ArrayList();

            // dtFilterTasks must be built by the click handler first; each of its idTaskManagement
            // values is passed as a string.
            for (int i = 0; i < dtFilterTasks.Rows.Count; i++)
            {
                tasksList.Add(dtFilterTasks.Rows[i]["idTaskManagement"].ToString());
            }

            DataTable dtData = new DataTable();
            DataTable dtSelectedEmployees = new DataTable();

            // ConsultData fills both fresh tables through its ref parameters; the editor dates go
            // in unchanged.
            logicReportTaskManagement.ConsultData(TimeTrackLogic.Logic, tasksList,
                                                  ASPxDateEdit1.Date, ASPxDateEdit2.Date,
                                                  ref dtData, ref dtSelectedEmployees);


            dtReportTaskManagement = dtData;
            selectedTaks = dtSelectedEmployees;
        }
        catch (Exception ex)
        {
            // On failure both tables are cleared, the viewer is hidden and the error is passed on,
            // so GenerateReport does not run for this request.
            Log.Error("", ex);
            dtReportTaskManagement = null;
            selectedTaks = null;
            ASPxWebDocumentViewer1.Visible = false;
            throw;
        }
    }

    private void GenerateReport()
    {
        // A null or empty table hides the viewer and shows an info alert instead of opening an
        // empty report.
        if (dtReportTaskManagement == null || dtReportTaskManagement.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }

        EmplOutServiceTasksXtraReport innerReport = new EmplOutServiceTasksXtraReport(TimeTrackLogic.Logic, Resx.HoursPerTask);
        innerReport.addData(dtReportTaskManagement, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, TimeTrackLogic.BrandConfig, selectedTaks);

        ASPxWebDocumentViewer1.Visible = true;
        var source = new CachedReportSourceWeb(innerReport);
        ASPxWebDocumentViewer1.OpenReport(source);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Equal dates pass; only a start later than the end is rejected.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        // dtFilterTasks is rebuilt on every click, so no earlier selection carries over.
        dtFilterTasks = new DataTable();
        dtFilterTasks.Columns.Add("idTaskManagement", typeof(string));
        dtFilterTasks.Columns.Add("name", typeof(string));

        try
        {
            foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
            {
                // Each selected node's TreeDto Id must match an idTaskManagement row of dtTasks.
                // Unmatched nodes are skipped, and only the first match supplies the name.
                DataRow[] dataRow = dtTasks.Select($"idTaskManagement = '{((TreeDto)node.DataItem).Id}'");

                if (dataRow.Length != 0)
                {
                    dtFilterTasks.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), dataRow[0]["name"].ToString());
                }
            }
            if (dtFilterTasks.Rows.Count == 0)
            {
                // With no matching task the user gets an error alert and nothing is generated.
                ShowAlertBox(Resx.YouHaveToChooseATask, "Error", "");
                return;
            }

            GenerateData();
            GenerateReport();
        }
        catch (Exception ex)
        {
            // Exceptions rethrown by GenerateData land here, so they are logged twice and the user
            // gets a generic error alert.
            Log.Error("", ex);
            ShowAlertBox(Resx.AnUnexpectedErrorOccurred, "Error", "");
        }
    }
}
