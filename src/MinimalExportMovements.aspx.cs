/*
 * Exports the clock movements of the employees picked in the selection tree for a date range, as
 * one semicolon-separated .dat file per device code. Consulting rebuilds the session result table
 * and the session device list. AddEmployeeMovements then appends one row per movement and records
 * each distinct device code. The grid binds to that table, and later postbacks rebind it. Creating
 * files walks the device list, selects that device's rows from the table and writes them, so it
 * relies on both session values coming from the same consult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

public partial class MinimalExportMovements : BasePageExtended
{
    /// <summary>
    /// Held in Session; BuildFinalTable replaces it, AddEmployeeMovements appends to it, and the
    /// grid and BuildConfFile1 read it.
    /// </summary>
    public DataTable _finalresult { get { return (DataTable)Session["_finalresult"]; } set { Session.Add("_finalresult", value); } }
    /// <summary>
    /// Holds only the most recent employee's query result, because each AddEmployeeMovements call
    /// overwrites it.
    /// </summary>
    public DataTable _testingMovements { get { return (DataTable)Session["_testingMovements"]; } set { Session.Add("_testingMovements", value); } }
    /// <summary>
    /// Uses the same session key as MedidataVacations; it is reset to an empty string on every
    /// load, and ButtonImport_Click checks it before the interval query.
    /// </summary>
    public string listEmployees { get { return (string)Session["listEmployees"]; } set { Session.Add("listEmployees", value); } }
    #region Properties
    /// <summary>
    /// Distinct device codes in the order they were first seen; BuildConfFile1 writes one file for
    /// each entry that has rows.
    /// </summary>
    public ArrayList listDevices { get { return (ArrayList)Session["listDevices"]; }
        set { Session.Add("listDevices", value); } }
    #endregion

    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
        //Validates if the user have access to wiew this page.
        bool hasExportModule = (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false);
        // Access needs either a cloud installation or a licence with the export module; when
        // ValidateUserAccess returns false, the rest of the load is skipped, including the grid
        // rebind.
        if (!ValidateUserAccess(null, hasExportModule))
        {
            return;
        }

        loadLanguageResources();

        listEmployees = "";

        // First load only: seeds the date editors from the filters saved by the last consult,
        // audits the page view and creates an empty table and device list.
        if (!IsCallback && !IsPostBack)
        {
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            //Audit
            string ptText = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("MinimalExportMovements", "PT"));
            string engText = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("MinimalExportMovements", "EN"));
            string frText = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("MinimalExportMovements", "FR"));
            string espText = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("MinimalExportMovements", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", ptText, engText, frText, espText, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            LoadInitialData();
        }
        else
        {

            // On postbacks and callbacks the grid gets its data source again from the session
            // table, which is null only if no first load built it.
            if (_finalresult != null)
            {
                ASPxGridView1.DataSource = _finalresult;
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
        SetActiveMenuItems("ParentImportExport", "MinimalExportMovements");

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
        // The device list is reset together with the table, so both describe the same consult.
        listDevices = new System.Collections.ArrayList();

        _finalresult = new DataTable();
        _finalresult.Columns.Add("number", typeof(string));
        _finalresult.Columns.Add("date", typeof(string));
        _finalresult.Columns.Add("hour", typeof(string));
        _finalresult.Columns.Add("x", typeof(string));
        _finalresult.Columns.Add("device", typeof(string));
        _finalresult.Columns.Add("dateHour", typeof(string));
        _finalresult.Columns.Add("pd", typeof(string));
        _finalresult.Columns.Add("extractionDate", typeof(string));
    }

    protected void ButtonImport_Click(object sender, EventArgs e)
    {
        // The dates are compared including their time part; an end before the start shows an error
        // and leaves the table, the device list and the grid unchanged.
        if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
        }
        else
        {
            // Saving the range makes the next first load of this page open with the same dates.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            BuildFinalTable();

            loadData();

                // The interval query on listEmployees only replaces the rows built per employee
                // above when an employee list is set; Page_Load sets it to empty. The device
                // list always comes from the per-employee rows.
                if (!string.IsNullOrEmpty(listEmployees))
                    _finalresult = TimeTrackLogic.Logic.DbMethods.GetEmployeesMovimentsFromInterval(listEmployees, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
            // An empty result shows an informational message and still binds the grid, which then
            // shows no rows.
            if (_finalresult.Rows.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
            }

            ASPxGridView1.DataSource = _finalresult;
            ASPxGridView1.DataBind();
        }
    }

    private void loadData()
    {
        // Movements are appended one employee at a time, in the order the selection tree returns
        // them.
        List<EmployeeReportDto> temp = SelectionTree.GetSelectedNodesReport();

        foreach (EmployeeReportDto item in temp)
        {
            AddEmployeeMovements(item.IdEmployees.ToString());
        }
    }

    private void AddEmployeeMovements(string idEmployee)
    {
        // The range runs from 00:00:00 on the start day to 23:59:59 on the end day.
        DateTime start = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day, 00, 00, 00);
        DateTime end = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day, 23, 59, 59);

            _testingMovements = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, start, end, false);
        // A null or empty result adds neither rows nor devices for this employee.
        if (_testingMovements != null && _testingMovements.Rows.Count > 0)
        {
            // The extraction date is the date of this employee's first returned row, and it is
            // repeated on every one of that employee's rows.
            DateTime extractionDate = Convert.ToDateTime(_testingMovements.Rows[0]["date"]);
            for (int cnt = 0; cnt < _testingMovements.Rows.Count; cnt++)
            {
                _finalresult.Rows.Add();
                // Uses the HR employee number, and falls back to the number column when the HR
                // number is an empty string.
                if (_testingMovements.Rows[cnt]["rhEmployeeNumber"].ToString() != "")
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["number"] = _testingMovements.Rows[cnt]["rhEmployeeNumber"].ToString();
                else
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["number"] = _testingMovements.Rows[cnt]["number"].ToString();

                DateTime date = Convert.ToDateTime(_testingMovements.Rows[cnt]["date"]);
                _finalresult.Rows[_finalresult.Rows.Count - 1]["date"] = date.ToString("yyyy-MM-dd");
                // A movement at 8:05:09 gives the hour "08:05:09"; dateHour joins the date and
                // this time with no separator between them.
                _finalresult.Rows[_finalresult.Rows.Count - 1]["hour"] = date.ToString("HH:mm:ss");
                // "X" and "PD" are fixed markers written on every row.
                _finalresult.Rows[_finalresult.Rows.Count - 1]["x"] = "X";
                _finalresult.Rows[_finalresult.Rows.Count - 1]["device"] = _testingMovements.Rows[cnt]["code"].ToString();
                _finalresult.Rows[_finalresult.Rows.Count - 1]["dateHour"] = date.ToString("yyyy-MM-ddHH:mm:ss");
                _finalresult.Rows[_finalresult.Rows.Count - 1]["pd"] = "PD";
                _finalresult.Rows[_finalresult.Rows.Count - 1]["extractionDate"] = extractionDate.ToString("yyyy-MM-dd");

                // ArrayList.Contains compares strings by value, so each device code is listed only
                // once.
                if (!listDevices.Contains(_testingMovements.Rows[cnt]["code"].ToString()))
                {
                    listDevices.Add(_testingMovements.Rows[cnt]["code"].ToString());
                }

            }

        }
    }

    protected void ButtonCreate_Click(object sender, EventArgs e)
    {
        // The export reads the session table, so it reflects the last consult; with zero rows,
        // only an error is shown.
        if (_finalresult.Rows.Count == 0)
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
            // A device whose code matches no row in the current table produces no file.
            foreach (var device in listDevices)
            {
                // Single quotes in the code are doubled so the DataTable filter expression stays
                // valid; for example, O'1 is matched as 'O''1'.
                DataRow[] rows = _finalresult.Select("device = '" + device.ToString().Replace("'", "''") + "'");

                if (rows != null && rows.Length > 0)
                {
                    // The name is the device code followed by the time to the second; for example,
                    // code 7 at 14:03:22 gives a name ending in "_140322.dat".
                    string fileName = device.ToString() + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".dat";
                    time.track.utils.Shared.Log.Debug("FileName: " + fileName);
                    string pathSource = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, fileName);

                    
                    System.IO.StreamWriter file = System.IO.File.CreateText(pathSource);
                    try
                    {                        
                        string conteudoLinha;
                        foreach (var row in rows)
                        {
                            // Each line has eight fields joined by ';', in the column order
                            // BuildFinalTable declares, with no separator after the last field.
                            conteudoLinha = row["number"].ToString() + ";";
                            conteudoLinha += row["date"].ToString() + ";";
                            conteudoLinha += row["hour"].ToString() + ";";
                            conteudoLinha += row["x"].ToString() + ";";
                            conteudoLinha += row["device"].ToString() + ";";
                            conteudoLinha += row["dateHour"].ToString() + ";";
                            conteudoLinha += row["pd"].ToString() + ";";
                            conteudoLinha += row["extractionDate"].ToString();

                            file.WriteLine(conteudoLinha);
                            conteudoLinha = string.Empty;
                        }                        
                    }
                    catch (Exception e)
                    {
                        // A write failure is logged and reported, and the code still checks the
                        // file, opens it and moves on to the next device.
                        time.track.utils.Shared.Log.Error("BuildConfFile1", e);
                        ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "error");
                    }

                    System.IO.FileInfo finalFile = new System.IO.FileInfo(pathSource);
                    if (finalFile.Exists)
                    {
                        string filePath = TimeTrackLogic.DownloadsUrl + finalFile.Name;
                        // Each file registers its script under its own key, so every device's
                        // file opens.
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow" + finalFile.Name, "window.open('" + System.Web.HttpUtility.JavaScriptStringEncode(filePath) + "','_blank');", true);
                    }

                    // Closing flushes the buffered lines to disk; the browser asks for the file
                    // only after the response arrives.
                    if (file != null) file.Close();
                }
                
            }
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess, "Success");
        }
        catch (Exception ex)
        {
            // Catches failures outside a single file's write loop, such as a file that cannot be
            // created, and stops processing the remaining devices.
            time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error");
        }
    }

    #endregion
}
