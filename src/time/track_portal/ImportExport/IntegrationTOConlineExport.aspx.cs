/*
 * Builds a payroll-style spreadsheet from time-tracking data for the selected employees, using a
 * workbook template the user uploads. The upload handler saves the template to the temp folder and
 * stores its name and path in session. From there the Import button creates or updates reasons
 * from the template's "items" sheet, and the Consult button fills the session-held table with
 * extra hours, absences and vacations for the chosen period and shows it in the grid. The Export
 * button copies the template to a new downloads folder, maps each table row onto the lookup
 * sheets, appends the rows to the first worksheet and opens the file in a new window. Import and
 * Export both need an uploaded template, and Export writes whatever rows the last Consult left in
 * the table.
 */
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using static time.track.logic.Utils;
using DevExpress.Web;

namespace time.track_portal.ImportExport
{
    public partial class IntegrationTOConlineExport : BasePageExtended
    {
        /// <summary>
        /// Result table kept in session, so it survives postbacks and callbacks. Its columns are
        /// created only on the first non-postback load. Each Consult clears it and the row builders
        /// below append to it. Export reads it as it is.
        /// </summary>
        public DataTable dtTOConline { get { return (DataTable)Session["dtTOConline"]; } set { Session.Add("dtTOConline", value); } }
        /// <summary>
        /// File name of the uploaded template, without folder. It names the exported copy and is
        /// shown in the file text box.
        /// </summary>
        public string filenameTocExport { get { return (string)Session["filenameTocExport"]; } set { Session.Add("filenameTocExport", value); } }
        /// <summary>
        /// Full temp path of the uploaded template. Import and Export both show an error and stop
        /// while it is null or empty.
        /// </summary>
        public string fullPathTocExport { get { return (string)Session["fullPathTocExport"]; } set { Session.Add("fullPathTocExport", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // When not running in the cloud, access needs the export module licence flag, and a
            // null logic object or licence counts as no access. In the cloud the module check
            // passes. On failure nothing else in the page is set up.
            if (!ValidateUserAccess(null, (bool?)TimeTrackLogic?.IsCloud() != true ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true))
                return;

            loadLanguageResources();

            // The grid is given its data source again on each postback and callback so that it has
            // rows to work with. Before the first load has created the table, the grid is left
            // alone.
            if (IsCallback || IsPostBack)
            {
                if (dtTOConline != null)
                {
                    ASPxGridView1.KeyFieldName = "id";
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtTOConline;
                    ASPxGridView1.DataBind();
                }
            }
            else
            {
                // Only on the first load is the session state reset, so a template uploaded on an
                // earlier visit in the same session is not reused.
                AddViewPageAudit("TOConline");

                UpdateTempPath();
                fullPathTocExport = "";
                filenameTocExport = "";

                // Every column is a string. Value keeps a comma decimal separator here, and Export
                // turns it back into a dot.
                dtTOConline = new DataTable();
                dtTOConline.Columns.Add("number", typeof(string)); // nr. interno
                dtTOConline.Columns.Add("code", typeof(string)); // código motivo, horas normais, extra manhã, ...
                dtTOConline.Columns.Add("value", typeof(string));
                dtTOConline.Columns.Add("unit", typeof(string));  // d ou h
                dtTOConline.Columns.Add("year", typeof(string));
                dtTOConline.Columns.Add("month", typeof(string));
                dtTOConline.Columns.Add("yearRef", typeof(string));
                dtTOConline.Columns.Add("monthRef", typeof(string));
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "TOConline");
            SetActiveMenuItems("ParentImportExport", "TOConlineExport");
            PageHeaderLabel.Text = "TOConline";
        }

        /// <summary>
        /// Reads the uploaded template's "items" sheet, where column A holds "code - name" and
        /// column B holds the unit. Each row whose unit is "h" or "d" becomes a reason or updates
        /// an existing one.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(fullPathTocExport))
            {
                ShowAlertBox(Resx.PleaseSelectTheDestinationFile, "Error");
                return;
            }

            try
            {
                FileInfo existingFile = new FileInfo(fullPathTocExport);
                using (ExcelPackage package = new ExcelPackage(existingFile))
                {
                    foreach (ExcelWorksheet workSheet in package.Workbook.Worksheets)
                    {
                        if (workSheet.Name == "items")
                        { 
                            // Rows are read from row 1 until the first empty cell in column A, so
                            // a blank row ends the read even if more items follow.
                            for (int rowIndex = 1; workSheet.Cells[rowIndex, 1].Value != null; rowIndex++)
                            {
                                // A row whose column B is empty throws here. The outer catch then
                                // reports an error, but reasons already saved from earlier rows
                                // stay saved.
                                string unit = workSheet.Cells[rowIndex, 2].Value.ToString();
                                if (unit == "h" || unit == "d")
                                {
                                    // Splits on every dash but uses only the first two parts. "HE1
                                    // - Extra" gives code "HE1" and name "Extra", while "A - B -
                                    // C" gives name "B". Text without a dash is skipped.
                                    string[] sSplit = workSheet.Cells[rowIndex, 1].Value.ToString().Split('-');
                                    if (sSplit.Length > 1)
                                    {
                                        string motiveName = sSplit[1].Trim();
                                        string motiveCode = sSplit[0].Trim();
                                        bool unitIsDay = unit == "d";
                                        // Reasons are looked up by code in the cached list. A new
                                        // reason is saved and then added to both in-memory lists,
                                        // so a later row with the same code in this import takes
                                        // the update path instead of inserting again.
                                        ReasonDto reason = TimeTrackLogic.Logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.Code == motiveCode);
                                        if (reason == null)
                                        {
                                            reason = new ReasonDto { Name = motiveName, Code = motiveCode, ExportedInDays = unitIsDay };
                                            TimeTrackLogic.Logic.Database.AddReasonDto(reason);
                                            TimeTrackLogic.Logic.AuxiliarTables.Reasons.Add(reason);
                                            TimeTrackLogic.Logic.EmployeeDetails.ReasonList.Add(reason);
                                        }
                                        else
                                        {
                                            // The database is written only when the name or the
                                            // day/hour unit actually changed.
                                            if (reason.Name != motiveName || reason.ExportedInDays != unitIsDay)
                                            {
                                                reason.Name = motiveName;
                                                reason.ExportedInDays = unitIsDay;
                                                TimeTrackLogic.Logic.Database.UpdateReasonDto(reason);
                                                if (TimeTrackLogic.Logic.EmployeeDetails.ReasonList.FirstOrDefault(r => r.IdReasons == reason.IdReasons) != null)
                                                    SharedUtils.DeepClone(reason);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }

                // Reported after the whole sheet is processed, including when rows were skipped
                // for an unknown unit or a missing dash.
                ShowAlertBox(Resx.ProcessImportCompleted, "Success");

            }
            catch (Exception ex)
            {
                Log.Error("", ex);
                ShowAlertBox(Resx.ErrorProcessingInformation, "Error");
            }


        }


        /// <summary>
        /// Checks the input, then rebuilds the session table for every selected employee and binds
        /// it to the grid.
        /// </summary>
        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            // An end date earlier than the start date is rejected. Equal dates are allowed and
            // cover a single day.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }


            // The table is cleared first so that repeated queries replace rows instead of adding
            // to them.
            dtTOConline.Rows.Clear();

            loadData();

            if (dtTOConline.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
            }

            ASPxGridView1.DataSource = dtTOConline;
            ASPxGridView1.DataBind();

        }

        private void loadData()
        {
            // Each selected employee's id is passed on as a string. All three data kinds are
            // collected for one employee before the next employee starts.
            foreach (EmployeeReportDto node in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeExtraHoursAbsencesAndVacations(node.IdEmployees.ToString());
            }
        }

        /// <summary>
        /// The radio value picks the data: "1" extra hours, "2" absences, "3" vacations, "0" all
        /// three. Each kind runs in its own try block, so a failure is logged and the other kinds
        /// still run. Every period ends at the end date plus one day minus one second, so an end
        /// date of 31 March covers up to 23:59:59 that day.
        /// </summary>
        private void AddEmployeeExtraHoursAbsencesAndVacations(string idEmployee)
        {
            bool isAllFactors = false;
            DataTable res;
            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {
                    isAllFactors = true;
                }
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 | isAllFactors)
                {
                    res = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");
                    if (res != null && res.Rows.Count > 0)
                    {
                       // We add option to exclude extra hours below a parameterized minimum value in order to balance this with TOConline 
                        int nMinConsiderExtraHours = 0;
                        // The employee parameter list is scanned by name, and the last
                        // "minExtraHoursToExport" row wins. If reading it throws, the error is
                        // logged and the value found so far (0 if none) is used.
                        try
                        {
                            DataTable resParam = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if(resParam != null && resParam.Rows.Count > 0)
                            {
                                for (int j = 0; j < resParam.Rows.Count; j++)
                                {
                                    if (resParam.Rows[j]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        nMinConsiderExtraHours = Convert.ToInt32(resParam.Rows[j]["value"]);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("", ex);
                        } 

                        for (int i = 0; i < res.Rows.Count; i++)
                        {
                            // The HR employee number replaces the internal number when it is
                            // neither empty nor "0". The absence and vacation sections below apply
                            // the same rule.
                            string emplNumber = res.Rows[i]["number"].ToString();
                            if (res.Rows[i]["rhEmployeeNumber"].ToString() != "" && res.Rows[i]["rhEmployeeNumber"].ToString() != "0")
                            {
                                emplNumber = res.Rows[i]["rhEmployeeNumber"].ToString();
                            }
                            DateTime extraHoursDate = Convert.ToDateTime(res.Rows[i]["date"]);
                            // The work summary is fetched for the single day of the extra hours.
                            // That day is exported only when the first summary row marks the extra
                            // hours as approved.
                            DataTable tableResume = TimeTrackLogic.Logic.DbMethods.GetWorkResume(extraHoursDate.Date, extraHoursDate.Date.AddDays(1).AddSeconds(-1), idEmployee, "", false, false, false, false, false, false);
                            if (tableResume != null && tableResume.Rows.Count > 0)
                            {
                                if (Convert.ToBoolean(tableResume.Rows[0]["extraHoursAproved"]))
                                {
                                    string extraHoursQuantity = res.Rows[i]["quantity"].ToString();
                                    // The minimum is subtracted from the quantity rather than used
                                    // as a plain cut-off. With a minimum of 1, 2.5 hours becomes
                                    // "1.50", while 0.5 or exactly 1 hour gives nothing and is
                                    // skipped. If the quantity cannot be read, the original text
                                    // is exported.
                                    if (nMinConsiderExtraHours > 0)
                                    {
                                        try
                                        {
                                            double actualQuantity = SharedUtils.GetDouble(res.Rows[i]["quantity"], 0);
                                            if (nMinConsiderExtraHours > actualQuantity)
                                            {
                                                continue;
                                            }
                                            double newQuantity = actualQuantity - nMinConsiderExtraHours;
                                            if (newQuantity > 0)
                                            {
                                                // The two-decimal format follows the current
                                                // culture's decimal separator.
                                                extraHoursQuantity = String.Format("{0:0.00}", newQuantity);
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Error("", ex);
                                        }                                        
                                    }
                                    // Year and month hold the date the export is run, while
                                    // yearRef and monthRef hold the month the hours belong to.
                                    dtTOConline.Rows.Add();
                                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["number"] = emplNumber;
                                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["code"] = res.Rows[i]["code"];
                                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["value"] = extraHoursQuantity;
                                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["unit"] = "h";
                                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["year"] = DateTime.Now.Year;
                                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["month"] = DateTime.Now.Month;
                                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["yearRef"] = extraHoursDate.Year;
                                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["monthRef"] = extraHoursDate.Month;
                                }
                            }

                        }
                    }
                     
                }

            }
            catch (Exception ex)
            {
                Log.Error("Adding GetEmployeeDatePeriodExtraHours Primavera Soft", ex);
            }
            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 | isAllFactors)
                {
                    res = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                    if (res != null && res.Rows.Count > 0)
                    {
                        if (res != null && res.Rows.Count > 0)
                        {
                            for (int i = 0; i < res.Rows.Count; i++)
                            {
                                string emplNumber = res.Rows[i]["number"].ToString();
                                if (res.Rows[i]["rhEmployeeNumber"].ToString() != "" && res.Rows[i]["rhEmployeeNumber"].ToString() != "0")
                                {
                                    emplNumber = res.Rows[i]["rhEmployeeNumber"].ToString();
                                }
                                // Only the start date sets the reference month, so an absence that
                                // crosses months is counted in the month it starts.
                                DateTime dateAbsence = Convert.ToDateTime(res.Rows[i]["startDate"]);
                                dtTOConline.Rows.Add();
                                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["number"] = emplNumber;
                                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["code"] = res.Rows[i]["codeReason"];
                                // The hours and minutes fields become decimal hours, so 3 h 30 min
                                // gives 3.5.
                                TimeSpan timeHours = new TimeSpan(Convert.ToInt32(res.Rows[i]["hours"]), Convert.ToInt32(res.Rows[i]["minutes"]), 0);
                                double nTotal_h = timeHours.TotalHours;
                                nTotal_h = Math.Round(nTotal_h, 2);
                                string exportType = "h";
                                // For reasons exported in days the value defaults to 1 day. When a
                                // schedule exists for the start date, the value is the absence as
                                // a share of the schedule's minimum work hours, using only that
                                // field's time of day. For example, 3 h 30 over 7 h gives 0.5, and
                                // an exact match gives 1.
                                if (Convert.ToBoolean(res.Rows[i]["exportedInDays"]))
                                {
                                    exportType = "d";
                                    nTotal_h = 1;
                                    DataTable oDtSched;
                                    bool isDefaultSched, isSubSched;
                                    if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(res.Rows[i]["idEmployee"].ToString(), Convert.ToDateTime(res.Rows[i]["startDate"]), out oDtSched, out isDefaultSched, out isSubSched))
                                    {
                                        DateTime schedHoursByDay = Convert.ToDateTime(oDtSched.Rows[0]["minWorkHours"]);
                                        if (schedHoursByDay.Hour == timeHours.Hours && schedHoursByDay.Minute == timeHours.Minutes)
                                        {
                                            nTotal_h = 1;
                                        }
                                        else
                                        {
                                            TimeSpan schedTimeSpan = new TimeSpan(schedHoursByDay.Hour, schedHoursByDay.Minute, 0);
                                            nTotal_h = timeHours.TotalHours / schedTimeSpan.TotalHours;
                                            nTotal_h = Math.Round(nTotal_h, 2);
                                        }
                                    }
                                }
                                // The number is converted with the current culture, then any dot
                                // becomes a comma, so 3.5 is stored as "3,5".
                                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["value"] = nTotal_h.ToString().Replace('.', ',');
                                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["unit"] = exportType;
                                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["year"] = DateTime.Now.Year;
                                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["month"] = DateTime.Now.Month;
                                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["yearRef"] = dateAbsence.Year;
                                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["monthRef"] = dateAbsence.Month;
                            }
                        }
                    }
                    res = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Adding GetEmployeeDatePeriodAbsences Primavera Soft", ex);
            }
            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("3") == 0 | isAllFactors)
                {
                    res = TimeTrackLogic.Logic.DbMethods.getEmployeeVacationsByPeriodToPrimavera(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
                    if (res != null && res.Rows.Count > 0)
                    {
                        for (int i = 0; i < res.Rows.Count; i++)
                        {
                            string emplNumber = res.Rows[i]["number"].ToString();
                            if (res.Rows[i]["rhEmployeeNumber"].ToString() != "" && res.Rows[i]["rhEmployeeNumber"].ToString() != "0")
                            {
                                emplNumber = res.Rows[i]["rhEmployeeNumber"].ToString();
                            }
                            DateTime startVacationsDate = Convert.ToDateTime(res.Rows[i]["startDate"]);
                            DateTime endVacationsDate = Convert.ToDateTime(res.Rows[i]["endDate"]);
                            int nDays = Convert.ToInt32(res.Rows[i]["numberDays"]);

                            // Three overlaps are handled. If the vacation starts inside the range,
                            // it is counted from its start. If only its end is inside, the start
                            // moves forward to the range start. If the range lies inside the
                            // vacation, the start also moves forward. For example, with range
                            // 10–20 and a vacation from 5–25, days 10 to 20 are exported.
                            // Vacations wholly outside the range are not exported.
                            if (startVacationsDate.Date >= ASPxDateEdit1.Date.Date && startVacationsDate.Date <= ASPxDateEdit2.Date.Date)
                            {
                                calcVacationsDaysToExport(emplNumber, idEmployee, startVacationsDate, endVacationsDate, res, i);
                            }
                            else if (endVacationsDate.Date >= ASPxDateEdit1.Date.Date && endVacationsDate.Date <= ASPxDateEdit2.Date.Date)
                            {
                                // Moves forward one day at a time and keeps the time of day, which
                                // the hour calculation later reads.
                                while (ASPxDateEdit1.Date.Date > startVacationsDate.Date)
                                    startVacationsDate = startVacationsDate.AddDays(1);
                                calcVacationsDaysToExport(emplNumber, idEmployee, startVacationsDate, endVacationsDate, res, i);
                            }
                            else if (ASPxDateEdit1.Date.Date > startVacationsDate.Date)
                            {
                                if (ASPxDateEdit1.Date.Date < endVacationsDate.Date)
                                {
                                    if (ASPxDateEdit2.Date.Date < endVacationsDate.Date)
                                    {
                                        if (ASPxDateEdit2.Date.Date > startVacationsDate.Date)
                                        {
                                            while (ASPxDateEdit1.Date.Date > startVacationsDate.Date)
                                                startVacationsDate = startVacationsDate.AddDays(1);
                                            calcVacationsDaysToExport(emplNumber, idEmployee, startVacationsDate, endVacationsDate, res, i);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    res = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Adding GetEmployeeDatePeriodAbsences Primavera Soft", ex);
            }

        }

        /// <summary>
        /// Adds one row per vacation day from the given start while the day is inside both the
        /// query range and the vacation, so the caller only has to move the start into the range.
        /// The reference month comes from each day, so a vacation that crosses a month boundary is
        /// split between months.
        /// </summary>
        private void calcVacationsDaysToExport(string emplNumber, string idEmployee, DateTime startVacationsDate, DateTime endVacationsDate, DataTable resF, int i)
        {
            while (startVacationsDate.Date >= ASPxDateEdit1.Date.Date && startVacationsDate.Date <= ASPxDateEdit2.Date.Date && startVacationsDate.Date <= endVacationsDate.Date)
            {
                // Only the time part of this value is used, which gives the default of 8 hours per
                // day.
                DateTime timeOfVacations = new DateTime(2001, 1, 1, 8, 0, 0);
                // Unless vacations without a schedule are allowed by parameter, a day with no
                // employee schedule adds no row.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsWithoutSchedule == false && TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, startVacationsDate, out DataTable oDtSched, out bool isDefaultSched, out bool isSubSched) == false)
                {
                    startVacationsDate = startVacationsDate.AddDays(1);
                    continue;
                } 
                dtTOConline.Rows.Add();
                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["number"] = emplNumber;
                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["code"] = TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsCode;  
                TimeSpan t = new TimeSpan(timeOfVacations.Hour, timeOfVacations.Minute, timeOfVacations.Second);
                double nTotal_h = t.TotalHours;
                // A single-day vacation with a time of day is measured from its own hours; for
                // example 09:00 to 13:30 gives 4.5 hours.
                if (startVacationsDate.Date == endVacationsDate.Date && startVacationsDate.Hour > 0)
                {
                    TimeSpan t1 = new TimeSpan(startVacationsDate.Hour, startVacationsDate.Minute, startVacationsDate.Second);
                    t = new TimeSpan(endVacationsDate.Hour, endVacationsDate.Minute, endVacationsDate.Second) - t1;
                    nTotal_h = t.TotalHours;
                }
                nTotal_h = Math.Round(nTotal_h, 2);
                // A result of 0 hours, such as equal start and end times, falls back to 8 hours. A
                // single day starting at midnight keeps the 8-hour default from above.
                if (nTotal_h == 0) nTotal_h = 8;
                // In day mode the value is "0,5" when the vacation's day count is a half (written
                // with either separator) and "1" otherwise, for each exported day. The hour mode
                // stores the hours with a comma separator.
                if (ASPxCheckBoxVacationsOnDays.Checked)
                {
                    if (resF.Rows[i]["numberDays"].ToString().Replace('.', ',') == "0,5")
                    {
                        dtTOConline.Rows[dtTOConline.Rows.Count - 1]["value"] = "0,5";
                    }
                    else
                    {
                        dtTOConline.Rows[dtTOConline.Rows.Count - 1]["value"] = "1";
                    }
                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["unit"] = "d";
                }
                else
                {
                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["value"] = nTotal_h.ToString().Replace('.', ',');
                    dtTOConline.Rows[dtTOConline.Rows.Count - 1]["unit"] = "h";
                }
                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["year"] = DateTime.Now.Year;
                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["month"] = DateTime.Now.Month;
                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["yearRef"] = startVacationsDate.Year;
                dtTOConline.Rows[dtTOConline.Rows.Count - 1]["monthRef"] = startVacationsDate.Month;
                startVacationsDate = startVacationsDate.AddDays(1);
            }
        }

        /// <summary>
        /// Export works only on a template already uploaded in this session. The table contents
        /// come from the last Consult.
        /// </summary>
        protected void ASPxButtonExport_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(fullPathTocExport))
            {
                ShowAlertBox(Resx.PleaseSelectTheDestinationFile, "Error");
                return;
            }
            BuildExcelFile();
        }

        /// <summary>
        /// Works on a copy placed in a new folder with a random 8-character name under the
        /// downloads path, so the uploaded template stays unchanged and each export gets its own
        /// URL. The lookup sheets items, employees, years and months are read from column A,
        /// starting at row 1, up to the first empty cell.
        /// </summary>
        private void BuildExcelFile()
        {
            try
            {
                string randomPath = RandomString(8);
                string fullPath = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, randomPath, filenameTocExport);
                EnsureDirectoryExists(fullPath);
                File.Copy(fullPathTocExport, fullPath);

                FileInfo existingFile = new FileInfo(fullPath);
                using (ExcelPackage package = new ExcelPackage(existingFile))
                {
                    ExcelWorkbook workBook = package.Workbook;

                    List<string> dataTOConlineTbEmployee = new List<string>();
                    List<string> dataTOConlineTbItem = new List<string>();
                    List<string> dataTOConlineTbYear = new List<string>();
                    List<string> dataTOConlineTbMonth = new List<string>();
                    foreach (ExcelWorksheet workSheet in workBook.Worksheets)
                    {
                        if (workSheet.Name == "items")
                        {
                            for (int rowIndex = 1; workSheet.Cells[rowIndex, 1].Value != null; rowIndex++)
                            {
                                dataTOConlineTbItem.Add(workSheet.Cells[rowIndex, 1].Value.ToString());
                            }
                        }
                        else
                        if (workSheet.Name == "employees")
                        {
                            for (int rowIndex = 1; workSheet.Cells[rowIndex, 1].Value != null; rowIndex++)
                            {
                                dataTOConlineTbEmployee.Add(workSheet.Cells[rowIndex, 1].Value.ToString());
                            }
                        }
                        else
                        if (workSheet.Name == "years")
                        {
                            for (int rowIndex = 1; workSheet.Cells[rowIndex, 1].Value != null; rowIndex++)
                            {
                                dataTOConlineTbYear.Add(workSheet.Cells[rowIndex, 1].Value.ToString());
                            }
                        }
                        else
                        if (workSheet.Name == "months")
                        {
                            for (int rowIndex = 1; workSheet.Cells[rowIndex, 1].Value != null; rowIndex++)
                            {
                                dataTOConlineTbMonth.Add(workSheet.Cells[rowIndex, 1].Value.ToString());
                            }
                        }

                    }

                    // Data goes into the first worksheet, starting at row 5. Rows that already
                    // have a value in column A are skipped, so new rows are appended after the
                    // template's existing content.
                    ExcelWorksheet oSheet = workBook.Worksheets.FirstOrDefault();
                    int rowItems = 5;
                    for (int i = 0; i < dtTOConline.Rows.Count; i++)
                    {
                        while (oSheet.Cells[rowItems, 1].Value != null) rowItems = rowItems + 1;
                        // Employees and items are matched by the prefix "value -", so number "12"
                        // matches "12 - Name" but not "123 - Name". Years are matched by prefix
                        // without a dash. List.Find returns the first match, or null when nothing
                        // matches.
                        string idEmployee = dataTOConlineTbEmployee.Find(x => x.StartsWith($"{dtTOConline.Rows[i]["number"]} -"));
                        string idItem = dataTOConlineTbItem.Find(x => x.StartsWith($"{dtTOConline.Rows[i]["code"]} -"));
                        string idYear = dataTOConlineTbYear.Find(x => x.StartsWith($"{dtTOConline.Rows[i]["year"]}"));
                        string idYearRef = dataTOConlineTbYear.Find(x => x.StartsWith($"{dtTOConline.Rows[i]["yearRef"]}"));
                        // Months are matched by the name from GetMonthFromInt. If that returns
                        // null, the empty prefix matches the first month in the list.
                        string idMonth = dataTOConlineTbMonth.Find(x => x.ToLower().StartsWith(GetMonthFromInt(Convert.ToInt32(dtTOConline.Rows[i]["month"])) ?? ""));
                        string idMonthRef = dataTOConlineTbMonth.Find(x => x.StartsWith(GetMonthFromInt(Convert.ToInt32(dtTOConline.Rows[i]["monthRef"])) ?? ""));

                        // A row with any lookup missing is silently left out, and the output row
                        // advances only when a row is written.
                        if (idItem != null && idEmployee != null && idYear != null && idYearRef != null && idMonth != null && idMonthRef != null)
                        {
                            oSheet.Cells[rowItems, 1].Value = idEmployee;
                            oSheet.Cells[rowItems, 2].Value = idItem;
                            // The comma stored in the table is turned back into a dot, and the
                            // value is written to the cell as text.
                            oSheet.Cells[rowItems, 3].Value = dtTOConline.Rows[i]["value"].ToString().Replace(",", ".");
                            oSheet.Cells[rowItems, 4].Value = dtTOConline.Rows[i]["unit"].ToString();
                            oSheet.Cells[rowItems, 5].Value = idYear;
                            oSheet.Cells[rowItems, 6].Value = idMonth;
                            oSheet.Cells[rowItems, 7].Value = idYearRef;
                            oSheet.Cells[rowItems, 8].Value = idMonthRef;
                            rowItems++;
                        }
                    }

                    package.Save();

                }

                if (existingFile.Exists)
                {
                    // The download URL is the downloads base URL plus the random folder and file
                    // name, and a startup script opens it in a new browser window.
                    string url = $@"{TimeTrackLogic.DownloadsUrl}" + randomPath + "/" + existingFile.Name;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                }

            }
            catch (Exception ex)
            {
                // Failures are only logged, and the user gets no alert or download.
                Log.Error("", ex);
            }


        }

        protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            // Only the file-name part of the uploaded name is kept. The file is saved under the
            // temp path, and both session values are set for the Import and Export handlers.
            filenameTocExport = Path.GetFileName(e.UploadedFile.FileName);
            fullPathTocExport = tempPath + "\\" + filenameTocExport;
            e.UploadedFile.SaveAs(fullPathTocExport);
        }

        protected void ASPxButtonHideConsult_Click(object sender, EventArgs e)
        {
            // Enables Import and shows the uploaded template's name in the file text box.
            ButtonImport.Enabled = true;
            ASPxTextBoxFile.Text = filenameTocExport;
        }

    }
}
