/*
 * Reports minutes per sector and task for sectors chosen in a list box inside a drop-down, over a
 * date range. On first load InitData binds an empty grid and fills that list with the user's
 * sectors, preceded by an "all" entry built in GetSectors. ButtonGenerateReport_Click stores the
 * chosen dates as filters and turns the selected sector ids into a quoted list for GetSectorTime.
 * It then appends a total row to resultHoursPerSectors, which Page_Load rebinds on later requests.
 * ASPxGridView1_HtmlRowPrepared shows one of two done images per data row.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;

using DevExpress.Web;
using Shared = time.track.logic.Shared;

public partial class ReportTaskManagementHoursPerSectors : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        var licenceTask = TimeTrackLogic?.fLicence?.ModuleTaskManagement;

        if (!ValidateUserAccess(licenceTask: licenceTask))
            return;

        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("HoursOfEmployeesBySectors");

            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            InitData();
        }
        else
        {
            // Postbacks and callbacks rebind to the last report table so the grid keeps its rows.
            ASPxGridView1.DataSource = resultHoursPerSectors;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.HoursPerSector);
        SetActiveMenuItems("ParentTaskManagement", "HoursPerSector");

        PageHeaderLabel.Text = Resx.HoursPerSector;
        ASPxLabelDep.Text = Resx.Sectors + ":";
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
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("hasDone"))
            {
                ASPxGridView1.Columns[i].Caption = Resx.Concluded;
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
        resultHoursPerSectors = new DataTable();
        ASPxGridView1.DataSource = resultHoursPerSectors;
        ASPxGridView1.DataBind();

        // The list box is reached by the ID "listBox" inside the drop-down. A null result would
        // make the Items call below throw NullReferenceException.
        ASPxListBox lbDepartments = ((ASPxListBox)(ASPxDropDownEdit1.FindControl("listBox")));

        GetSectors();

        lbDepartments.Items.Clear();
        lbDepartments.DataSource = _dtSectors;
        lbDepartments.ValueField = "idSectors";
        lbDepartments.TextField = "name";
        lbDepartments.DataBind();

    }

    private void GetSectors()
    {
        DataTable dtSectors;

        // Users with all sectors available get the full sector list. Others only get the sectors
        // tied to their user id.
        if (TimeTrackLogic.Logic.EmployeeDetails.User.AllSectorsAvailable)
            dtSectors = TimeTrackLogic.Logic.DbMethods.GetSectors("", -1);
        else
            dtSectors = TimeTrackLogic.Logic.DbMethods.GetUsersSectors(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());


        // Clone copies only the schema. The "all" row is inserted first, and the fetched rows are
        // then appended by value, which keeps it at index 0 of the list.
        _dtSectors = dtSectors.Clone();

        DataRow dr = _dtSectors.NewRow();

        // The "all" id is stored as Guid.Empty text, so it parses like any other sector id when
        // selected.
        dr["idSectors"] = Guid.Empty.ToString();
        dr["name"] = Resx.AllM;
        _dtSectors.Rows.InsertAt(dr, 0);

        for (int i = 0; i < dtSectors.Rows.Count; i++)
        {
            _dtSectors.Rows.Add(dtSectors.Rows[i].ItemArray);
        }
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        try
        {
            // The dates are saved before any validation, so Page_Load uses them as defaults on the
            // next first load even if this report fails.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            string nodesCodes = "";

            ASPxListBox lbDepartments = ((ASPxListBox)(ASPxDropDownEdit1.FindControl("listBox")));

            if (lbDepartments.SelectedItems.Count == 0)
            {
                ShowAlertBox(Resx.PleaseSelectASector, "Warning", "");
                return;
            }

            foreach (ListEditItem node in lbDepartments.SelectedItems)
            {
                Guid sectorId;
                // Items with a null or non-Guid value are skipped. If every item is skipped,
                // nodesCodes stays empty and is still passed to GetSectorTime.
                if (node.Value == null || !Guid.TryParse(node.Value.ToString(), out sectorId))
                    continue;

                nodesCodes += nodesCodes == "" ? string.Format("'{0}'", sectorId.ToString()) :
                                                 string.Format(", '{0}'", sectorId.ToString());
            }

            // As on the other report pages, the end bound is 23:59:59 on the end day, so that day
            // counts in full.
            resultHoursPerSectors = TimeTrackLogic.Logic.DbMethods.GetSectorTime(nodesCodes, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), false);
            int totalMinutes = 0;

            foreach (DataRow row in resultHoursPerSectors.Rows)
            {
                totalMinutes += Convert.ToInt32(row["totalMinutes"]);
            }

            // numberOfTasks is read before the total row is added, so it counts only data rows.
            // For example, three rows give 3. Cost is not summed here.
            DataRow total = resultHoursPerSectors.NewRow();
            total["task"] = Resx.Total;
            total["totalMinutes"] = totalMinutes;
            total["numberOfTasks"] = resultHoursPerSectors.Rows.Count;
            resultHoursPerSectors.Rows.Add(total);


            ASPxGridView1.DataSource = resultHoursPerSectors;
            ASPxGridView1.DataBind();

        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            // Only data rows get images, and the null checks guard against a page built without
            // logic or employee details.
            if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
                return;

            var gv = (sender as ASPxGridView);

            var imageHasDone = (System.Web.UI.WebControls.Image)gv.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageHasDone");
            var imageNotHasDone = (System.Web.UI.WebControls.Image)gv.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotHasDone");

            // Both images are hidden first so exactly one ends up visible. A missing template
            // control throws NullReferenceException, which the catch logs at debug level.
            imageHasDone.Visible = imageNotHasDone.Visible = false;

            // The done value goes through GetBool with false as the fallback argument.
            if (SharedUtils.GetBool(gv.GetRowValues(e.VisibleIndex, "done"), false))
                imageHasDone.Visible = true;
            else
                imageNotHasDone.Visible = true;
        }
        catch (Exception ex)
        {
            Shared.Log.Debug("error in ASPxGridView1_HtmlRowCreated:  " + ex.Message, ex);
        }
    }
}
