/*
 * Lists task time by sector, employee and machine for tasks picked in the selection tree, over a
 * date range. Page_Load checks the task management licence and sets captions on every request. On
 * first load it seeds the date editors from the stored filters and binds an empty table.
 * ButtonGenerateReport_Click saves the dates back as filters and loads
 * resultHoursPerTaskPerSectors from GetTaskDetailsWithSectors, adding no total row. Later
 * postbacks rebind the grid to that field.
 */
using System;
using System.Data;

using DevExpress.Web;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;

public partial class ReportTaskManagementHoursPerTaskPerSectors : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        var licenceTask = TimeTrackLogic?.fLicence?.ModuleTaskManagement;

        if (!ValidateUserAccess(licenceTask: licenceTask))
            return;

        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("HoursOfTasksBySectors");

            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            InitData();
        }
        else
        {
            // Rebinding on postbacks and callbacks keeps the last report in the grid for paging
            // and sorting.
            ASPxGridView1.DataSource = resultHoursPerTaskPerSectors;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.HoursOfTasksBySectors);
        SetActiveMenuItems("ParentTaskManagement", "HoursOfTasksBySectors");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = Resx.HoursOfTasksBySectors;
        ASPxLabelDep.Text = Resx.Tasks + ":";
        ASPxButtonReport.Text = Resx.Consult;

        // Each column is cast to GridViewDataTextColumn, so a column of another type throws
        // InvalidCastException.
        for (int i = 0; i < ASPxGridView1.Columns.Count; i++)
        {
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("task"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Task;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("sector"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Sector;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("employeeNumber"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Number;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("employee"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Employee;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("machine"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Machine;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("totalMinutes"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.TotalMinutes;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("cost"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Value;
            }
        }

    }

    private void InitData()
    {
        resultHoursPerTaskPerSectors = new DataTable();
        ASPxGridView1.DataSource = resultHoursPerTaskPerSectors;
        ASPxGridView1.DataBind();
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Saving the dates outside the try makes them the next defaults even when no task is
        // chosen or the query fails.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        try
        {
            string nodesCodes = "";
            // Selected ids form a quoted, comma-separated list. For example, ids A and B give 'A',
            // 'B'.
            foreach (var node in this.SelectionTree.TreeDeps.GetSelectedNodes())
            {
                if (nodesCodes != "")
                    nodesCodes += ", ";

                nodesCodes += string.Format("'{0}'", ((TreeDto)node.DataItem).Id.ToString());
            }

            // The empty check reads the drop-down text, not the node list built above.
            if (string.IsNullOrEmpty(this.SelectionTree.DdNodes.Text))
            {
                ShowAlertBox(Resx.YouHaveToChooseATask, "Error", "");
                return;
            }
            // The end bound is the last second of the end day, so day D becomes D at 23:59:59.
            resultHoursPerTaskPerSectors = TimeTrackLogic.Logic.DbMethods.GetTaskDetailsWithSectors(nodesCodes, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

            ASPxGridView1.DataSource = resultHoursPerTaskPerSectors;
            ASPxGridView1.DataBind();

        }
        catch (Exception ex)
        {
            // On failure the error is logged, InitData resets the grid to an empty table, and a
            // generic alert is shown.
            Shared.Log.Error("", ex);
            InitData();
            ShowAlertBox(Resx.AnUnexpectedErrorOccurred, "Error", "");
        }
    }

}
