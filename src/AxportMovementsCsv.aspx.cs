/*
 * Exports employee movements for a date interval to a CSV file for download. A Consult click
 * validates the dates, saves them back to EmployeeDetails as the shared filter dates, reads the
 * ids selected in the tree and queries movements into a DataTable kept in session, which the grid
 * shows and later postbacks rebind. Create File writes that table to a CSV in the downloads folder
 * and opens its URL in a new window. Access depends on the licence's export module unless the
 * installation is cloud.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class ExportMovementsCsv : BasePageExtended
{
    /// <summary>
    /// Session-held result table; it is an empty table after the first request and is replaced by
    /// each Consult query.
    /// </summary>
    public DataTable _finalresult22 { get { return (DataTable)Session["_finalresult22"]; } set { Session.Add("_finalresult22", value); } }
    /// <summary>
    /// Reset to an empty string on every page load, so it only carries the tree selection within
    /// the Consult request that fills it.
    /// </summary>
    public string listEmployees { get { return (string)Session["listEmployees"]; } set { Session.Add("listEmployees", value); } }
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

    /// <summary>
    /// Handles the page load event, validates user access, and performs initial setup
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // Cloud installations always pass; otherwise ModuleExportation decides, and a missing
        // TimeTrackLogic or licence yields false. Example: with TimeTrackLogic null, IsCloud() !=
        // true is true, the licence chain gives null, and access is refused.
        if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() != true 
            ? TimeTrackLogic?.fLicence?.ModuleExportation ?? false 
            : true))
            return;

        loadLanguageResources();

        listEmployees = "";

        if (!IsCallback && !IsPostBack)
        {
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            // Each name is the ViewPage resource with the page's resource name inserted, taken per
            // culture so the audit carries all four languages.
            var FuntionNamePt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("ExportMovementsCsv", "PT"));
            var FuntionNameEn = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("ExportMovementsCsv", "EN"));
            var FuntionNameFr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("ExportMovementsCsv", "FR"));
            var FuntionNameEs = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("ExportMovementsCsv", "ES"));

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", FuntionNamePt, FuntionNameEn, FuntionNameFr, FuntionNameEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            LoadInitialData();
        }
        else
        {
            // On postback the stored table is rebound so grid paging and sorting still have data;
            // a null table leaves the grid unbound.
            if (_finalresult22 != null)
            {
                ASPxGridView1.DataSource = _finalresult22;
                ASPxGridView1.DataBind();
            }
        }

    }

    /// <summary>
    /// Loads and configures all language-specific UI text elements on the page
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.ImportExport, Resx.Movements);
        SetActiveMenuItems("ParentImportExport", "ExportMovementsCsv");

        ConfigureGridResources(ASPxGridView1);

        //labels
        PageHeaderLabel.Text = Resx.Movements;

        ASPxLabel1.Text = Resx.EndDate + ":";
        ASPxLabel5.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.Employees + ":";
        ButtonImport.Text = Resx.Consult;
        ButtonCreate.Text = Resx.CreateFile;
    }

    private void LoadInitialData()
    {
        BuildFinalTable();
    }

    /// <summary>
    /// Initializes the DataTable structure for final results
    /// </summary>
    private void BuildFinalTable()
    {
        _finalresult22 = new DataTable();
    }

    #region START / END DATE
    protected void ButtonImport_Click(object sender, EventArgs e)
    {
        //Validações de entrada de dados
        //Testa se a data inicial é maior que a data final
        if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        // Writing the dates back makes them the default range of pages that read these filters on
        // first load.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
        //data table------------------
        BuildFinalTable();

        loadData();

        // The upper bound is the end day at midnight plus one day minus one second, so an end day
        // D covers up to D 23:59:59.
        _finalresult22 = TimeTrackLogic.Logic.DbMethods.GetEmployeesMovimentsFromInterval(listEmployees, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

        // An empty result still replaces the stored table and is bound, so Create File will then
        // report no data.
        if (_finalresult22.Rows.Count == 0)
        {
            ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
        }

        ASPxGridView1.DataSource = _finalresult22;
        ASPxGridView1.DataBind();
    }    
    #endregion

    private void loadData()
    {
        listEmployees = SelectionTree.GetSelectedIdEmployeesList();
    }

    protected void ButtonCreate_Click(object sender, EventArgs e)
    {
        // The table is empty until a Consult query returns rows, which blocks writing an empty
        // file.
        if (_finalresult22.Rows.Count == 0)
        {
            ShowAlertBox(Resx.TheTableHasNoData, "Error");
            return;
        }
        BuildConfFile1();
    }
    private void BuildConfFile1()
    {
        try
        {
            // The name carries the minute and a unique suffix, so two exports in the same minute
            // go to different file names.
            string filename = DateTime.Now.ToString("yyyy-MM-dd_HHmm") + "_" + Guid.NewGuid().ToString("N") + ".csv";

            Shared.Log.Debug("FileName: " + filename);

            string completeName = Path.Combine(TimeTrackLogic.DownloadsPath, filename);

            StreamWriter stringFileConf = File.CreateText(completeName);
            try
            {
                string text = "ID_User,DataMov";

                foreach (DataRow row in _finalresult22.Rows)
                {
                    // Each row needs 'number' and 'date' columns; with number 15 the line reads
                    // "15,""<date>""" with the date as yyyy-MM-dd HH:mm:ss.fff.
                    text += string.Format("\n\"{0},\"\"{1:yyyy-MM-dd HH:mm:ss.fff}\"\"\"", row["number"], row["date"]);
                }

                text += "\n";//Adiciona uma pequena confirmação de fim de documento

                stringFileConf.Write(text);
                FileInfo FileInfoConf = new FileInfo(completeName);

                if (FileInfoConf.Exists)
                {
                    string urlbase = TimeTrackLogic.DownloadsUrl + FileInfoConf.Name;
                    // The script runs in the browser after the response, opening the file through
                    // DownloadsUrl in a new window.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + urlbase + "','_blank');", true);
                }


                ShowAlertBox(Resx.FileCreatedSuccess, "Success");
            }
            catch (Exception ex)
            {
                Shared.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Resx.ErrorCreatingFile, "Error");
            }

            // The writer is closed after both the success and the inner error path; closing
            // flushes the written text to disk.
            if (stringFileConf != null)
                stringFileConf.Close();

        }
        catch (Exception ex)
        {
            // Reached mainly when the file cannot be created, for example if DownloadsPath does
            // not exist.
            ShowAlertBox(Resx.ErrorCreatingFile, "Error");
            Shared.Log.Error("", ex);

        }
    }

}
