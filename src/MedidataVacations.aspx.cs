/*
 * Lists the vacation periods of the employees picked in the selection tree for a chosen date
 * range, and writes them to a pipe-separated text file for download. Consulting rebuilds a
 * DataTable kept in Session and fills it with one row per vacation returned by
 * getEmployeeVacationsByPeriod. The grid is bound to that table, and later postbacks rebind the
 * same table so the grid keeps its rows. Creating the file reads only that session table, so the
 * file reflects the last consult or the empty table built on first load.
 */
using DataLayer;
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

public partial class MedidataVacations : BasePageExtended
{
    /// <summary>
    /// Held in Session under a fixed key, so the table lasts between requests; BuildFinalTable
    /// replaces it, and both the grid and the export read it back.
    /// </summary>
    public DataTable _finalresultForm { get { return (DataTable)Session["_finalresultForm"]; } set { Session.Add("_finalresultForm", value); } }
    /// <summary>
    /// Uses the same session key as the property of the same name on MinimalExportMovements;
    /// Page_Load resets it to an empty string on every request, and nothing in this page reads it.
    /// </summary>
    public string listEmployees { get { return (string)Session["listEmployees"]; } set { Session.Add("listEmployees", value); } }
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
        // audits the page view and creates an empty result table.
        if (!IsCallback && !IsPostBack)
        {
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            //Audit
            string ptText = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("MedidataVacations", "PT"));
            string engText = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("MedidataVacations", "EN"));
            string frText = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("MedidataVacations", "FR"));
            string espText = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("MedidataVacations", "ES"));
      	    // Records the page view in four languages, together with the current user's id and the
      	    // source "Portal".
      	    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", ptText, engText, frText, espText, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            LoadInitialData();

        }
        else
        {

            // On postbacks and callbacks the grid gets its data source again from the session
            // table; the table is null only if the first load never built it.
            if (_finalresultForm != null)
            {
                ASPxGridView1.DataSource = _finalresultForm;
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
        SetActiveMenuItems("ParentImportExport", "MedidataVacations");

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
        // Assigning a new table discards the previous consult's rows; AddEmployeeVacations fills
        // these columns and BuildConfFile1 writes them.
        _finalresultForm = new DataTable();
        _finalresultForm.Columns.Add("idColumn", typeof(int));
        _finalresultForm.Columns.Add("numFunc", typeof(int));
        _finalresultForm.Columns.Add("beginDate", typeof(string));
        _finalresultForm.Columns.Add("endDate", typeof(string));
        _finalresultForm.Columns.Add("nDays", typeof(string));
        _finalresultForm.Columns.Add("year", typeof(string));
    }

    protected void ButtonImport_Click(object sender, EventArgs e)
    {
        // The dates are compared including their time part; an end before the start shows an error
        // and leaves the table and the grid as they were.
        if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
        }
        else
        {
            // Saving the range makes the next first load of this page open with the same dates.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // The table is rebuilt before loading, so each consult starts from zero rows instead
            // of adding to the previous result.
            BuildFinalTable();

            loadData();

            ASPxGridView1.DataSource = _finalresultForm;
            ASPxGridView1.DataBind();
        }
    }

    private void loadData()
    {
        // Rows are added in the order the selection tree returns the employees; with nothing
        // selected, the table stays empty.
        List<EmployeeReportDto> temp = SelectionTree.GetSelectedNodesReport();

        foreach (EmployeeReportDto item in temp)
        {
            AddEmployeeVacations(item.IdEmployees.ToString());
        }
    }

    private void AddEmployeeVacations(string idEmployee)
    {
        // Restarts at zero for each employee, so idColumn numbers rows only within one employee's
        // vacations.
        int idColumn = 0;
        DateTime beginDate = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day);
        // Covers the whole end day: midnight after the end date, minus one second, gives 23:59:59
        // of that day.
        DateTime endDate = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day).AddDays(1).AddSeconds(-1);

        //Get employee's vacations
        DataTable vacationsTable = TimeTrackLogic.Logic.DbMethods.getEmployeeVacationsByPeriod(idEmployee, beginDate, endDate);
        // A null or empty result adds nothing for this employee.
        if (vacationsTable != null && vacationsTable.Rows.Count > 0)
        {
            for (int cnt = 0; cnt < vacationsTable.Rows.Count; cnt++)
            {

                DateTime value = Convert.ToDateTime(vacationsTable.Rows[cnt]["startDate"]);
                // Builds year/month/day with a two-digit month and day; for example, month 3 and
                // day 7 give "/03/07".
                string bDate = value.Year.ToString() + "/";
                if (value.Month < 10)
                {
                    bDate += "0" + value.Month.ToString() + "/";
                }
                else
                {
                    bDate += value.Month.ToString() + "/";
                }
                if (value.Day < 10)
                {
                    bDate += "0" + value.Day.ToString();
                }
                else
                {
                    bDate += value.Day.ToString();
                }

                // The end date is formatted the same way as the start date.
                value = Convert.ToDateTime(vacationsTable.Rows[cnt]["endDate"]);
                string eDate = value.Year.ToString() + "/";
                if (value.Month < 10)
                {
                    eDate += "0" + value.Month.ToString() + "/";
                }
                else
                {
                    eDate += value.Month.ToString() + "/";
                }
                if (value.Day < 10)
                {
                    eDate += "0" + value.Day.ToString();
                }
                else
                {
                    eDate += value.Day.ToString();
                }


                // The number of days may be fractional, so it is read as a double.
                double vDays = Convert.ToDouble(vacationsTable.Rows[cnt]["numberDays"]);

                _finalresultForm.Rows.Add();
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["idColumn"] = idColumn;
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["beginDate"] = bDate;
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["endDate"] = eDate;
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["numFunc"] = Convert.ToInt32(vacationsTable.Rows[cnt]["number"]);
                // The year field is always an empty string, so the last field of every exported
                // line is blank.
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["year"] = "";
                // The "#0.0" format keeps one decimal and a leading zero: 0.5 gives "0.5" and 3
                // gives "3.0". The decimal separator follows the current culture, so it may be a
                // comma.
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["nDays"] = vDays.ToString("#0.0");

                idColumn++;
            }
        }
    }

    protected void ButtonCreate_Click(object sender, EventArgs e)
    {
        // The export reads the session table, so it reflects the last consult; with zero rows,
        // only an error is shown.
        if (_finalresultForm.Rows.Count == 0)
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
            string fileName = "MEDIDATA_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";
            time.track.utils.Shared.Log.Debug("FileName: " + fileName);

            string pathSource = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, fileName);
            // CreateText overwrites any existing file at that path; a failure here goes to the
            // outer handler.
            System.IO.StreamWriter file = System.IO.File.CreateText(pathSource);
            try
            {
                string conteudoLinha;
                for (int linha = 0; linha < _finalresultForm.Rows.Count; linha++)
                {
                    // Each line has five fields joined by '|': numFunc, beginDate, endDate, nDays
                    // and year.
                    conteudoLinha = _finalresultForm.Rows[linha]["numFunc"].ToString();
                    conteudoLinha += "|";
                    conteudoLinha += _finalresultForm.Rows[linha]["beginDate"].ToString();
                    conteudoLinha += "|";
                    conteudoLinha += _finalresultForm.Rows[linha]["endDate"].ToString();
                    conteudoLinha += "|";
                    // Replaces a culture comma with a dot, so "2,5" is written as "2.5".
                    conteudoLinha += _finalresultForm.Rows[linha]["nDays"].ToString().Replace(Convert.ToChar(","), Convert.ToChar("."));
                    conteudoLinha += "|";
                    conteudoLinha += _finalresultForm.Rows[linha]["year"].ToString();

                    file.WriteLine(conteudoLinha);
                    conteudoLinha = string.Empty;
                }
                System.IO.FileInfo finalFile = new System.IO.FileInfo(pathSource);
                // The page opens the file through the downloads URL in a new browser window once
                // the response reaches the client.
                if (finalFile.Exists)
                {
                    string filePath = TimeTrackLogic.DownloadsUrl + finalFile.Name;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + filePath + "','_blank');", true);
                }
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess, "Success");
            }
            catch (Exception e)
            {
                // A failure while writing is logged and reported, and the writer is still closed
                // below.
                time.track.utils.Shared.Log.Error("BuildConfFile1", e);
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error");
            }
            if (file != null) file.Close();
        }
        catch (Exception ex)
        {
            // Reached when creating the file fails, or for any other error outside the write loop.
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error");
            time.track.utils.Shared.Log.Error("", ex);
        }
    }
    #endregion
}
