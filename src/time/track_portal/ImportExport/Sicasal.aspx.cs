/*
 * Exports the clock movements of selected employees between two dates to a text file for the
 * Sicasal system. The Consult button (ButtonImport) validates the dates, stores them as the
 * default filters and fills a session-held table. That table has one row per movement: an 8-digit
 * zero-padded employee number, a yyyyMMdd date and an HHmmss time. The Create button then writes
 * those rows to a file in the downloads folder and opens it in a new browser window. A consult
 * must come first, because creating checks that the table has rows.
 */
#region

using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Resx = time.track.logic.Resources.Localization.Resx;

#endregion

namespace time.track_portal.ImportExport;

public class Sicasal : BasePageExtended
{
    /// <summary>
    /// Session-held result table, created empty on the first load and cleared at each consult. Both
    /// the grid and the exported file read from it.
    /// </summary>
    public DataTable _finalresult18 { get { return (DataTable)Session["_finalresult18"]; } set { Session.Add("_finalresult18", value); } }
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;

    protected ASPxButton ButtonImport;
    protected ASPxLabel ASPxLabel2;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel5;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel1;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxGridView ASPxGridView1;

    protected ASPxButton ButtonCreate;

    /*---------------PAGE LOAD------------------*/

    protected void Page_Load(object sender, EventArgs e)
    {
        // Access requires either a cloud deployment or the exportation module in the licence.
        if (!ValidateUserAccess(null,
                (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false)))
            return;

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            // The date pickers start from the filter dates kept for the user, which
            // ButtonImport_Click writes back after each valid consult.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            var table = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("Sicasal", "PT"));
            var table1 = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("Sicasal", "EN"));
            var table2 = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("Sicasal", "FR"));
            var table3 = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("Sicasal", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", table, table1, table2, table3, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // The return skips the rebind below, since the new table is empty. Postbacks rebind
            // the stored rows so grid paging keeps working.
            LoadInitialData();
            return;
        }

        if (_finalresult18 != null)
        {
            ASPxGridView1.DataSource = _finalresult18;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.ImportExport, Resx.Sicasal);
        SetActiveMenuItems("ParentImportExport", "Sicasal");
        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = Resx.Sicasal;
        ASPxLabel1.Text = Resx.EndDate + ":";
        ASPxLabel5.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.Employees + ":";
        ButtonImport.Text = Resx.Consult;
        ButtonCreate.Text = Resx.CreateFile;
    }


    /*-----------------------------INITIAL DATA TABLE----------------------------------*/

    private void LoadInitialData()
    {
        BuildFinalTable();
    }

    /*-----------------------CREATE FINAL RESULT TABLE-----------------------*/

    private void BuildFinalTable()
    {
        // Builds three string columns whose values AddEmployeeMovements formats so that
        // generateFile can concatenate them without separators.
        _finalresult18 = new DataTable();
        _finalresult18.Columns.Add("number", typeof(string));
        _finalresult18.Columns.Add("date", typeof(string));
        _finalresult18.Columns.Add("time", typeof(string));
    }

    /*--------------------------------FILL DATA TABLE-------------------------*/

    protected void ButtonImport_Click(object sender, EventArgs e)
    {
        // An end date earlier than the start date is rejected before any filter or table state
        // changes. Equal dates are allowed and cover a single day.
        if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
        // Clearing keeps repeated consults from adding to earlier results.
        _finalresult18.Clear();

        var table = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "PT"), time.track.logic.Shared.Rm_GetString("Sicasal", "PT"),
            SelectionTree.DdNodes.Text,
            ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var table1 = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "EN"), time.track.logic.Shared.Rm_GetString("Sicasal", "EN"),
            SelectionTree.DdNodes.Text,
            ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var table2 = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "FR"), time.track.logic.Shared.Rm_GetString("Sicasal", "FR"),
            SelectionTree.DdNodes.Text,
            ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var table3 = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "ES"), time.track.logic.Shared.Rm_GetString("Sicasal", "ES"),
            SelectionTree.DdNodes.Text,
            ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", table, table1, table2, table3, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        loadData();
        ASPxGridView1.DataSource = _finalresult18;
        ASPxGridView1.DataBind();
    }

    private void loadData()
    {
        // Adds movements for each selected employee in turn, so rows are grouped by employee in
        // selection order.
        foreach (var t in SelectionTree.GetSelectedNodesReport()) AddEmployeeMovements(t.IdEmployees.ToString());
    }

    private void AddEmployeeMovements(string idEmployee)
    {
        // The range runs from 00:00:00 on the start day to 23:59:59 on the end day, so both whole
        // days are included.
        var utcTime = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day, 0, 0,
            0);
        var utcTime2 = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day, 23, 59,
            59);

        var dt = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, utcTime, utcTime2);

        for (var i = 0; i < dt.Rows.Count; i++)
        {
            _finalresult18.Rows.Add();
            var number = dt.Rows[i]["number"].ToString();
            // Left-pads the number with zeros up to 8 characters: "123" becomes "00000123".
            // Numbers of 8 or more characters are left unchanged.
            for (; number.Length < 8; number = "0" + number)
            {
            }

            _finalresult18.Rows[_finalresult18.Rows.Count - 1]["number"] = number;
            _finalresult18.Rows[_finalresult18.Rows.Count - 1]["date"] =
                Convert.ToDateTime(dt.Rows[i]["date"]).ToString("yyyyMMdd");
            // The time part keeps 24-hour format with seconds: 08:30:15 becomes "083015".
            _finalresult18.Rows[_finalresult18.Rows.Count - 1]["time"] =
                Convert.ToDateTime(dt.Rows[i]["date"]).ToString("HHmmss");
        }
    }

    /*------------------Create file-----------------*/
    protected void ButtonCreate_Click(object sender, EventArgs e)
    {
        // Requires a prior consult that produced rows. An empty table stops here with an alert.
        if (_finalresult18.Rows.Count == 0)
        {
            ShowAlertBox(Resx.TheTableHasNoData, "Error", "");
            return;
        }

        BuildConfFile1();
    }

    /*------------------------------Create txt file-------*/

    private void BuildConfFile1()
    {
        try
        {
            var table = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Sicasal");
            var table1 = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Sicasal");
            var table2 = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Sicasal");
            var table3 = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Sicasal");
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", table, table1, table2, table3, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // The name holds the year and the unpadded month, so a second export in the same month
            // replaces the first file, because File.CreateText overwrites it.
            var FilePath = Path.Combine(TimeTrackLogic.DownloadsPath,
                "Integration_Sicasal_" + DateTime.Now.Year + "_" + DateTime.Now.Month + ".txt");
            Utils.EnsureDirectoryExists(FilePath);
            // Reads the grid's data source, which Page_Load binds to the session table on every
            // postback.
            generateFile(FilePath, (DataTable)ASPxGridView1.DataSource);
            var fileInfo = new FileInfo(FilePath);
            // The browser opens the file through DownloadsUrl only when the file exists on disk.
            if (fileInfo.Exists)
            {
                var path = TimeTrackLogic.DownloadsUrl + fileInfo.Name;
                ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow",
                    "window.open('" + path + "','_blank');", true);
            }

            // generateFile catches and logs its own errors, so the catch below only handles
            // failures in the audit, path or script steps.
            ShowAlertBox(Resx.FileCreatedSuccess, "Success", "");
        }
        catch
        {
            ShowAlertBox(Resx.ErrorCreatingFile, "Error", "");
        }
    }

    public void generateFile(string fileName, DataTable dtSource)
    {
        try
        {
            var streamWriter = File.CreateText(fileName);

            var sb = new StringBuilder();

            // Each row becomes one line of number, date and time with no separator, for example
            // "00000123" followed by 8 date digits and "083015", 22 characters in total.
            for (var i = 0; i < dtSource.Rows.Count; i++)
            {
                sb.Append(dtSource.Rows[i]["number"]);
                sb.Append(dtSource.Rows[i]["date"]);
                sb.Append(dtSource.Rows[i]["time"]);
                streamWriter.WriteLine(sb);
                // A fresh builder for each row keeps earlier rows out of the next line.
                sb = new StringBuilder();
            }

            if (streamWriter != null)
                streamWriter.Close();
        }
        catch (Exception e)
        {
            time.track.utils.Shared.Log.Error("BuildConfFile1", e);
        }
    }
}
