/*
 * Lets a user pick a date range and employees, shows their work-code movements in a grid, and
 * writes them to a semicolon-separated text file for download. Page_Load checks access first,
 * fills the date editors from the shared filter dates on the first request, and on postbacks
 * rebinds the grid from the table kept in Session. Consult (ButtonImport_Click) checks the range,
 * resets the table with BuildFinalTable and fills it through loadData, which calls
 * AddEmployeeTaskMovements once for each selected employee. Create File (ButtonCreate_Click)
 * refuses an empty table; otherwise BuildConfFile1 writes every row and opens the file's download
 * URL. The Session table carries the rows between those two clicks, so Create File writes whatever
 * the last Consult produced.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

public partial class PrimaveraTaskManagement : BasePageExtended
{
    /// <summary>
    /// Kept in Session so the rows from one Consult are still there for the later Create File
    /// click; it is null until the first GET builds it, which is why the postback branch checks for
    /// null.
    /// </summary>
    public DataTable _finalresult22 { get { return (DataTable)Session["_finalresult22"]; } set { Session.Add("_finalresult22", value); } }
    /// <summary>
    /// Any other page that uses this name reads and writes the same Session key; on this page it is
    /// only reset to empty on each load.
    /// </summary>
    public string listEmployees { get { return (string)Session["listEmployees"]; } set { Session.Add("listEmployees", value); } }
    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
        //Validates if the user have access to wiew this page.
        bool hasExportModule = (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false);
        // The export flag is true on a cloud install or when the licence includes the export
        // module; if validation fails, the page returns before any label, date or grid is set.
        if (!ValidateUserAccess(null, hasExportModule))
        {
            return;
        }

        loadLanguageResources();

        listEmployees = "";

        // Defaults are applied only on the first GET, so postbacks keep the dates the user typed.
        if (!IsCallback && !IsPostBack)
        {
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            // An empty table is created here, so Create File before any Consult shows the no-data
            // message instead of reading a null table.
            LoadInitialData();
        }
        else
        {
            // On postbacks the table kept from the last Consult is rebound so the grid keeps its
            // rows.
            if (_finalresult22 != null)
            {
                ASPxGridView1.DataSource = _finalresult22;
                ASPxGridView1.DataBind();
            }
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Load the language resources, configurations and UI components.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.ImportExport, time.track.logic.Resources.Localization.Resx.Movements);
        SetActiveMenuItems("ParentImportExport", "PrimaveraTaskManagement");

        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.Movements;
        ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";
        ASPxLabel5.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";
        ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Consult;
        ButtonCreate.Text = time.track.logic.Resources.Localization.Resx.CreateFile;
    }

    private void LoadInitialData()
    {
        BuildFinalTable();
    }

    /// <summary>
    /// Build final table.
    /// </summary>
    private void BuildFinalTable()
    {
        // The table is rebuilt from scratch on every Consult, so rows from an earlier query never
        // carry over; each column is a string already formatted for the file.
        _finalresult22 = new System.Data.DataTable();
        _finalresult22.Columns.Add("number", typeof(string));
        _finalresult22.Columns.Add("date", typeof(string));
        _finalresult22.Columns.Add("movType", typeof(string));
        _finalresult22.Columns.Add("code", typeof(string));
    }

    protected void ButtonImport_Click(object sender, EventArgs e)
    {
        // Equal dates are allowed and give a one-day range; an end date before the start date is
        // rejected, and the previous table and grid stay as they were.
        if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
        }
        else
        {
            // The range is saved back to the shared filter dates, so the next page that reads them
            // opens with the same range.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            BuildFinalTable();

            loadData();

            ASPxGridView1.DataSource = _finalresult22;
            ASPxGridView1.DataBind();
        }
    }

    private void AddEmployeeTaskMovements(string idEmployee)
    {
        // An exception for one employee is logged and swallowed, so rows already added for that
        // employee stay and the remaining employees are still queried; for example, a null table
        // throws on .Rows and ends up here.
        try
        {
            // The end date is moved to the last second of its day, so movements on the end day are
            // included.
            System.Data.DataTable movements = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
            
            foreach (System.Data.DataRow row in movements.Rows)
            {
                // Movements without an HR employee number are left out, so employees missing that
                // number do not appear in the export.
                if (row["rhEmployeeNumber"].ToString() != "")
                {
                    _finalresult22.Rows.Add();
                    _finalresult22.Rows[_finalresult22.Rows.Count - 1]["number"] = row["rhEmployeeNumber"].ToString();
                    // The time is kept to the second, for example 2024-03-05 08:15:00.
                    _finalresult22.Rows[_finalresult22.Rows.Count - 1]["date"] = (Convert.ToDateTime(row["date"])).ToString("yyyy-MM-dd HH:mm:ss");
                    // Movements of either of these two types are exported as type 3, and all
                    // others as type 2.
                    if (row["movimentType"].ToString() == "85c61383-cda8-4aed-a743-0a4c2c2eb03b" || row["movimentType"].ToString() == "414bd01e-d4f4-4873-a2f2-30b748b36440")
                        _finalresult22.Rows[_finalresult22.Rows.Count - 1]["movType"] = "3";
                    else
                        _finalresult22.Rows[_finalresult22.Rows.Count - 1]["movType"] = "2";
                    // The work code is copied as is, so an empty code gives an empty last field in
                    // the file.
                    _finalresult22.Rows[_finalresult22.Rows.Count - 1]["code"] = row["workCode"].ToString();
                }
            }
        }
        catch (Exception e)
        {
            time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodExtraHours Primavera Soft", e);
        }
    }

    private void loadData()
    {
        // Employees are processed in the order the selection tree returns them; an empty selection
        // leaves the table empty and binds an empty grid.
        System.Collections.Generic.List<EmployeeReportDto> temp = SelectionTree.GetSelectedNodesReport();

        foreach (EmployeeReportDto item in temp)
        {
            AddEmployeeTaskMovements(item.IdEmployees.ToString());
        }
    }

    protected void ButtonCreate_Click(object sender, EventArgs e)
    {
        // An empty table, whether from no selection, no movements or no HR numbers, never creates
        // a file.
        if (_finalresult22.Rows.Count == 0)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheTableHasNoData, "Error");
        }
        else
        {
            BuildConfFile1();
        }
    }

    private void BuildConfFile1()
    {
        try
        {
            // The name carries the minute and a unique suffix, so two exports in the same minute
            // write to different paths.
            string fileName = "Primavera" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";
            time.track.utils.Shared.Log.Debug("FileName: " + fileName);

            string pathSource = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, fileName);
            // If creating the file throws, the outer catch shows the same error message and there
            // is no writer to close.
            System.IO.StreamWriter file = System.IO.File.CreateText(pathSource);

            try
            {
                for (int linha = 0; linha < _finalresult22.Rows.Count; linha++)
                {
                    // Each line is number;yyyy-MM-dd HH:mm:ss;type;work code.
                    file.WriteLine(string.Format("{0};{1};{2};{3}", _finalresult22.Rows[linha]["number"], _finalresult22.Rows[linha]["date"], _finalresult22.Rows[linha]["movType"], _finalresult22.Rows[linha]["code"]));
                }

                System.IO.FileInfo finalFile = new System.IO.FileInfo(pathSource);
                if (finalFile.Exists)
                {
                    string filePath = TimeTrackLogic.DownloadsUrl + finalFile.Name;
                    // The key is fixed, so only one download script is registered per response,
                    // which matches the single file this method writes.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + filePath + "','_blank');", true);
                }
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess, "Success");
            }
            catch (Exception e)
            {
                time.track.utils.Shared.Log.Error("BuildConfFile1", e);
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error");
            }
            // The writer is closed after the inner catch, so a failed write still releases the
            // file, which stays on disk with whatever was written before the failure.
            if (file != null) file.Close();
        }
        catch (Exception ex)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error");
            time.track.utils.Shared.Log.Error("", ex);
        }

    }
    #endregion
}
