/*
 * Lets a user upload two XML exports, preview them in grids and write them into the schedule data.
 * The daily-plan file goes in through ASPxUploadControl1 and is parsed by ASPxButtonConsult1_Click
 * into dtExcel5, keeping one row per schedule code; ButtonImport_Click then saves each row as a
 * schedule through AddSchedule and rebuilds its break. The work-plan file goes in through
 * UploadControl and is parsed by ASPxButtonConsult_Click into dtExcel6, one row per employee and
 * day; ASPxButton2_Click groups those rows by employee, makes sure each employee has a profile and
 * writes a 31-day month schedule. The uploaded file paths and both tables live in session state,
 * so the expected order is upload, then consult, then import, with Page_Load rebinding the grids
 * from session on every postback.
 */
using DataLayer;
using DevExpress.Web;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using time.track.logic.Resources.Localization;
using time.track.logic;
using static time.track.utils.Shared;

namespace time.track_portal.ImportExport
{
    public partial class TSRImport : BasePageExtended
    {
        /// <summary>
        /// Parsed daily-plan rows kept in session across postbacks; the getter returns null until
        /// LoadInitialData has run for this session, and Session.Add replaces any table already
        /// stored under the key.
        /// </summary>
        public DataTable dtExcel5 { get { return (DataTable)Session["dtExcel5"]; } set { Session.Add("dtExcel5", value); } }
        /// <summary>
        /// Parsed work-plan rows, one per employee and day, kept in session the same way as
        /// dtExcel5 and filled by ASPxButtonConsult_Click.
        /// </summary>
        public DataTable dtExcel6 { get { return (DataTable)Session["dtExcel6"]; } set { Session.Add("dtExcel6", value); } }

        //VARS

        public string TSRImportFileName
        {
            // Full server path of the uploaded work-plan file, set by
            // UploadControl_FileUploadComplete and read by ASPxButtonConsult_Click; it stays null
            // until a file has been uploaded in this session.
            get
            {

                return (string)Session["TSRImportFileName"];
            }
            set
            {
                Session.Add("TSRImportFileName", value);
            }
        }

        /// <summary>
        /// Full server path of the uploaded daily-plan file, set by
        /// ASPxUploadControl1_FileUploadComplete and read by ASPxButtonConsult1_Click.
        /// </summary>
        public string TSRImportFileName1
        {
            get
            {

                return (string)Session["TSRImportFileName1"];
            }
            set
            {
                Session.Add("TSRImportFileName1", value);
            }
        }

        //EVENTS
        protected void Page_Load(object sender, EventArgs e)
        {
            // Outside the cloud the page needs the licence's ModuleExportation flag, and a missing
            // TimeTrackLogic or licence counts as false; in the cloud the check is passed true.
            // When access is refused the handler stops here, before any state is touched.
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() != true ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true)) return;


            // Runs on every request, postbacks included, so breadcrumb, menu, grid and button
            // texts are set before either branch below.
            loadLanguageResources();

            // Only a plain first GET reaches this block: it creates fresh empty session tables,
            // audits the view, refreshes the temp path and returns without binding the grids.
            if (!IsCallback && !IsPostBack)
            {
                // Replaces both session tables, so reopening the page drops any preview built
                // earlier in the same session.
                LoadInitialData();

                //rm
                string swPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias", "PT"));
                // The same audit text is built in four languages because addSystemAudit takes one
                // string per language.
                string swEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias", "EN"));
                string swFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias", "FR"));
                string swES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("TsrSoftwareIpssMisericórdias", "ES"));
                // Records that the current user opened the page, under a fixed event identifier
                // string.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", swPT, swEN, swFR, swES,
                    TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                //rm
                UpdateTempPath();

                return;
            }


            // On postbacks and callbacks the grids are rebound from the session tables each time,
            // so they keep their rows between round trips and the focused-row reads in the delete
            // handlers see the same data that was previewed.
            if (dtExcel5 != null)
            {
                ASPxGridView1.Visible = true;
                ASPxGridView1.DataSource = dtExcel5;
                ASPxGridView1.DataBind();
            }

            if (dtExcel6 != null)
            {
                ASPxGridView2.Visible = true;
                ASPxGridView2.DataSource = dtExcel6;
                ASPxGridView2.DataBind();
            }
        }

        //LOAD RESOURCES
        private void loadLanguageResources()
        {
            // Breadcrumb and menu state mark this page inside the import/export section.
            UpdateBreadcrumbText(Resx.ImportExport, Resx.TsrSoftwareIpssMisericórdias);

            SetActiveMenuItems("ParentImportExport", "TSRImport");

            // Both grids get localised texts on every request, matching the per-request binding in
            // Page_Load.
            ConfigureGridResources(ASPxGridView1);
            ConfigureGridResources(ASPxGridView2);

            PageHeaderLabel.Text = Resx.TsrSoftwareIpssMisericórdias;

            // Label1 heads the daily-plan section and Label3 the work-plan section; each section
            // has its own delete and import button.
            Label1.Text = Resx.ImportPlansDaily;
            Label3.Text = Resx.ImportWorkPlans;

            ASPxButton9.Text = Resx.Delete;
            ASPxButton3.Text = Resx.Delete;
            ASPxButton2.Text = Resx.Import;
            ASPxButton1.Text = Resx.Import;
        }

        /// <summary>
        /// Defines the column layouts both parsers and both import handlers depend on. In dtExcel5
        /// the four DateTime columns h1 to h4 receive Expr1 to Expr4 in that order. In dtExcel6 the
        /// employee column is a string filled with the numeric employee code, and idSchedule holds
        /// the schedule id, or "0" when no schedule with that name exists.
        /// </summary>
        private void LoadInitialData()
        {
            dtExcel5 = new DataTable();
            dtExcel5.Columns.Add("id", typeof(System.Int32));
            dtExcel5.Columns.Add("name", typeof(System.String));
            dtExcel5.Columns.Add("h1", typeof(System.DateTime));
            dtExcel5.Columns.Add("h2", typeof(System.DateTime));
            dtExcel5.Columns.Add("h3", typeof(System.DateTime));
            dtExcel5.Columns.Add("h4", typeof(System.DateTime));

            dtExcel6 = new DataTable();
            dtExcel6.Columns.Add("id", typeof(System.Int32));
            dtExcel6.Columns.Add("year", typeof(System.Int32));
            dtExcel6.Columns.Add("month", typeof(System.Int32));
            dtExcel6.Columns.Add("day", typeof(System.Int32));
            dtExcel6.Columns.Add("employee", typeof(System.String));
            dtExcel6.Columns.Add("emplName", typeof(System.String));
            dtExcel6.Columns.Add("schedule", typeof(System.String));
            dtExcel6.Columns.Add("idSchedule", typeof(System.String));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Nothing to import until ASPxButtonConsult1_Click has filled the table; the user is
            // told to preview the file first.
            if (dtExcel5.Rows.Count == 0)
            {
                ShowAlertBox(Resx.ThereAreNoPlansToImportDiariesPleaseViewTheFirst, "Error", "");
                return;
            }

            bool existsOne = false;
            // A default DateTime, passed to AddSchedule and addSchedulesBreaks for every time
            // argument the import has no value for.
            DateTime dtNull = new DateTime();
            for (int i = 0; i < dtExcel5.Rows.Count; i++)
            {
                string scheduleName = dtExcel5.Rows[i]["name"].ToString();
                DataTable dtSchedule = TimeTrackLogic.Logic.DbMethods.GetScheduleByName(scheduleName);
                if (dtSchedule != null && dtSchedule.Rows.Count > 0)
                {
                    existsOne = true;
                    break;
                }
            }


            // Each row becomes one schedule, named after its session code, and rows are processed
            // in the order they were parsed.
            for (int i = 0; i < dtExcel5.Rows.Count; i++)
            {
                string scheduleName = dtExcel5.Rows[i]["name"].ToString();
                DateTime entryHour = Convert.ToDateTime(dtExcel5.Rows[i]["h1"]);
                DateTime exitHour = Convert.ToDateTime(dtExcel5.Rows[i]["h2"]);
                DateTime startPause = Convert.ToDateTime(dtExcel5.Rows[i]["h3"]);
                DateTime endPause = Convert.ToDateTime(dtExcel5.Rows[i]["h4"]);

                // Midnight on the date of h1; a time equal to it means "not set". A row whose four
                // times are all midnight is skipped here, and the parser already drops such rows.
                var dateTemp = new DateTime(entryHour.Year, entryHour.Month, entryHour.Day, 0, 0, 0);

                if (!(entryHour == dateTemp && exitHour == dateTemp && startPause == dateTemp && endPause == dateTemp))
                {
                    // No pause (h3 and h4 both at midnight): the schedule is one continuous block
                    // from h1 to h2 and gets no break.
                    if (startPause == dateTemp && endPause == dateTemp)
                    {
                        // A block that crosses midnight has its start moved back one day so the
                        // span comes out positive; for example h1 at 22:00 and h2 at 06:00 on the
                        // same date gives 8 hours.
                        if (entryHour > exitHour)
                        {
                            entryHour = entryHour.AddDays(-1);
                        }

                        var wTime = exitHour - entryHour;
                        // Only the hours, minutes and seconds of the span are kept, on a date
                        // fixed in the code, so a span of 24 hours or more loses its whole days.
                        // An 8-hour span is passed as 08:00.
                        AddSchedule(scheduleName, new DateTime(1800, 1, 1, wTime.Hours, wTime.Minutes, wTime.Seconds), entryHour, exitHour, dtNull, dtNull, dtNull, dtNull, false);
                    }
                    else
                    {
                        // With a pause both pairs are corrected for crossing midnight on their
                        // own: h1 against h2, and h3 against h4.
                        if (entryHour > exitHour)
                        {
                            entryHour = entryHour.AddDays(-1);
                        }

                        if (startPause > endPause)
                        {
                            startPause = startPause.AddDays(-1);
                        }

                        // Work time is the first span plus the second span. With h1 09:00, h2
                        // 13:00, h3 14:00 and h4 18:00 this gives 4 h + 4 h = 8 h, stored as
                        // 08:00.
                        var pTime = endPause - startPause;

                        var wTime = exitHour - entryHour;
                        wTime += pTime;

                        // The schedule runs from h1 to h4, and the returned id, from either the
                        // update or the insert path, is used for the break operations that follow.
                        var idSchedule = AddSchedule(scheduleName, new DateTime(1800, 1, 1, wTime.Hours, wTime.Minutes, wTime.Seconds), entryHour, endPause, dtNull, dtNull, dtNull, dtNull, false);
                        // Breaks are listed before DelSchedulesBreaks runs, because the list
                        // supplies the idBreaks values still needed to delete each break record.
                        // Importing the same plan again therefore replaces its break instead of
                        // adding another.
                        var BreaksList = TimeTrackLogic.Logic.DbMethods.getSchedulesBreaks(idSchedule);
                        if (BreaksList != null && BreaksList.Rows.Count > 0)
                        {
                            TimeTrackLogic.Logic.DbMethods.DelSchedulesBreaks(idSchedule);
                            for (int index = 0; index < BreaksList.Rows.Count; index++)
                            {
                                var idBreak = BreaksList.Rows[index]["idBreaks"].ToString();
                                TimeTrackLogic.Logic.DbMethods.DelBreak(idBreak);
                            }
                        }

                        // Adds a single break under a fixed identifier string, passing h2 and h3,
                        // the gap between the two worked spans, as its times.
                        TimeTrackLogic.Logic.DbMethods.addSchedulesBreaks(idSchedule, "2651fc27-3a15-446d-8b5f-9d1e14e61e2d", dtNull, exitHour, startPause, dtNull, dtNull, dtNull, dtNull, true, false);
                    }
                }
            }

            // The audit text lists every row's schedule name followed by " ; ", including rows
            // skipped above because all their times were midnight.
            string doMess = "";
            for (int i = 0; i < dtExcel5.Rows.Count; i++)
            {
                doMess = doMess + dtExcel5.Rows[i]["name"].ToString() + " ; ";
            }
            string swPT = string.Format(Shared.Rm_GetString("ImportDailyPlans", "PT"), doMess);
            string swEN = string.Format(Shared.Rm_GetString("ImportDailyPlans", "EN"), doMess);
            string swFR = string.Format(Shared.Rm_GetString("ImportDailyPlans", "FR"), doMess);
            string swES = string.Format(Shared.Rm_GetString("ImportDailyPlans", "ES"), doMess);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", swPT, swEN, swFR, swES,
                TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            // Success is shown once the loop has run; calls that fail inside the loop throw before
            // this line is reached.
            ShowAlertBox(Resx.DataAddedSuccessfully, "Success", "");
        }

        /// <summary>
        /// Upserts a schedule by name. Exactly one match is updated and its id returned; zero
        /// matches, or more than one, lead to an insert whose id comes from addSchedules. Both
        /// paths pass the same fixed display and option values and today's date in the date-typed
        /// settings. Only the name, work hours, the four times and isIsento come from the caller.
        /// </summary>
        private string AddSchedule(string scheduleName, DateTime workHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isIsento)
        {
            DataTable dtSchedule = TimeTrackLogic.Logic.DbMethods.GetScheduleByName(scheduleName);
            if (dtSchedule != null && dtSchedule.Rows.Count == 1)
            {
                //Update
                string idSchedule = dtSchedule.Rows[0]["idSchedules"].ToString();

                string swPT = string.Format(Shared.Rm_GetString("ScheduleIntegration", "PT"), "TSR", scheduleName);
                string swEN = string.Format(Shared.Rm_GetString("ScheduleIntegration", "EN"), "TSR", scheduleName);
                string swFR = string.Format(Shared.Rm_GetString("ScheduleIntegration", "FR"), "TSR", scheduleName);
                string swES = string.Format(Shared.Rm_GetString("ScheduleIntegration", "ES"), "TSR", scheduleName);
                // Update and insert are audited under different fixed event identifiers, both with
                // "TSR" and the schedule name filled into the ScheduleIntegration text.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", swPT, swEN, swFR, swES,
                    TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                // The long fixed argument list matches the one in the insert call below; a change
                // to one call normally needs the same change in the other so updated and new
                // schedules end up alike.
                TimeTrackLogic.Logic.DbMethods.UpdateSchedules(idSchedule,
                    scheduleName,
                    workHours,
                    entryHour, exitHour,
                    startEntryHour,
                    stopEntryHour,
                    startExitHour,
                    stopExitHour,
                    isIsento,
                    "White",
                    1,
                    1,
                    "",
                    "Black",
                    false,
                    false,
                    new DateTime(),
                    new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0),
                    false,
                    "",
                    new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0),
                    false,
                    DateTime.Now.Date,
                    DateTime.Now.Date,
                    false,
                    DateTime.Now.Date,
                    DateTime.Now.Date,
                    DateTime.Now.Date,
                    true,
                    true,
                    false,
                    false,
                    DateTime.Now.Date,
                    false,
                    DateTime.Now.Date,
                    DateTime.Now.Date,
                    false);
                // The caller uses this id to delete and re-add the schedule's breaks.
                return idSchedule;
            }

            //Insert
            string sw1PT = string.Format(Shared.Rm_GetString("ScheduleIntegration", "PT"), "TSR", scheduleName);
            // Reached when the name matched no schedule, or more than one.
            string sw1EN = string.Format(Shared.Rm_GetString("ScheduleIntegration", "EN"), "TSR", scheduleName);
            string sw1FR = string.Format(Shared.Rm_GetString("ScheduleIntegration", "FR"), "TSR", scheduleName);
            string sw1ES = string.Format(Shared.Rm_GetString("ScheduleIntegration", "ES"), "TSR", scheduleName);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", sw1PT, sw1EN, sw1FR, sw1ES,
                TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            // The returned string is used as a schedule id by ButtonImport_Click without being
            // checked.
            return TimeTrackLogic.Logic.DbMethods.addSchedules(scheduleName, workHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isIsento
                , "White", 1, 1, "", "Black", false, false, new DateTime(), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0), false, "", new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0), false,
                DateTime.Now.Date, DateTime.Now.Date, false, DateTime.Now.Date, DateTime.Now.Date, DateTime.Now.Date, true, true, false, false, DateTime.Now.Date, false, DateTime.Now.Date, DateTime.Now.Date, false);
        }

        //GRIDS
        protected void ASPxButton9_Click(object sender, EventArgs e)
        {
            try
            {
                // FocusedRowIndex is -1 when no row is focused, and then nothing is deleted or
                // audited.
                int rowLine = ASPxGridView1.FocusedRowIndex;
                if (rowLine != -1)
                {
                    ASPxGridView1.GetRowValues(rowLine, "id").ToString();
                    // The name is read before DeleteRow so the audit entry can still name the
                    // removed plan.
                    string schedName = ASPxGridView1.GetRowValues(rowLine, "name").ToString();
                    // The grid is bound to dtExcel5 from session, so removing the row keeps that
                    // plan out of the later import.
                    ASPxGridView1.DeleteRow(rowLine);

                    string swPT = string.Format(Shared.Rm_GetString("DailyPlan", "PT") + " {0}", schedName);
                    string swEN = string.Format(Shared.Rm_GetString("DailyPlan", "EN") + " {0}", schedName);
                    string swFR = string.Format(Shared.Rm_GetString("DailyPlan", "FR") + " {0}", schedName);
                    string swES = string.Format(Shared.Rm_GetString("DailyPlan", "ES") + " {0}", schedName);
                    // Logs the removal with the DailyPlan text and the schedule name; an exception
                    // anywhere in the try block ends the handler with no alert and no audit entry.
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", swPT, swEN, swFR, swES,
                        TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same as ASPxButton9_Click, applied to the work-plan grid bound to dtExcel6; the audit
        /// names the row's schedule column.
        /// </summary>
        protected void ASPxButton3_Click(object sender, EventArgs e)
        {
            try
            {
                int rowLine = ASPxGridView2.FocusedRowIndex;
                if (rowLine != -1)
                {
                    ASPxGridView2.GetRowValues(rowLine, "id").ToString();
                    string schedName = ASPxGridView2.GetRowValues(rowLine, "schedule").ToString();
                    ASPxGridView2.DeleteRow(rowLine);
                    string swPT = string.Format(Shared.Rm_GetString("DailyPlan", "PT") + " {0}", schedName);
                    string swEN = string.Format(Shared.Rm_GetString("DailyPlan", "EN") + " {0}", schedName);
                    string swFR = string.Format(Shared.Rm_GetString("DailyPlan", "FR") + " {0}", schedName);
                    string swES = string.Format(Shared.Rm_GetString("DailyPlan", "ES") + " {0}", schedName);
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", swPT, swEN, swFR, swES,
                        TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
            }
            catch (Exception ex)
            {
            }
        }

        protected void ASPxButton2_Click(object sender, EventArgs e)
        {
            // Nothing to import until ASPxButtonConsult_Click has filled the table.
            if (dtExcel6.Rows.Count == 0)
            {
                ShowAlertBox(Resx.ThereAreNoPlansToImportWorkPleaseViewTheFirst, "Error", "");
                return;
            }

            // Find all the data and updtare it.
            Hashtable completeData = new Hashtable();
            // First pass: groups rows by employee number and makes sure every employee exists and
            // has a profile. No month schedule is written until this pass has finished without
            // returning.
            for (int i = 0; i < dtExcel6.Rows.Count; i++)
            {
                string idEmployee = "0";
                // Starts at a fixed profile id. It changes only when the employee is found and
                // GetEmployeeProfile returns something else; if it still equals this value, a new
                // profile is created below.
                string idProfile = "88ef540a-3a00-4187-9cd8-89bd5877e692";
                // The employee column holds the numeric code as a string; Convert.ToInt32 throws
                // on anything that is not a number.
                int employeeNumber = Convert.ToInt32(dtExcel6.Rows[i]["employee"]);
                // The Contains check means each employee is filtered, looked up and given a
                // profile only once, however many days they have in the file.
                if (!completeData.Contains(employeeNumber))
                {
                    //Filter
                    completeData.Add(employeeNumber, Utils.FilterTable(dtExcel6, "employee = '" + employeeNumber.ToString() + "'"));

                    // verificar se já exite perfil
                    //Get Employee Info
                    DataTable dtEmployee = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromNumber(employeeNumber, false, false);
                    if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                    {
                        idEmployee = dtEmployee.Rows[0]["idEmployees"].ToString();
                        idProfile = TimeTrackLogic.Logic.DbMethods.GetEmployeeProfile(idEmployee, DateTime.Now);
                    }

                    
                    // An employee missing from the application stops the whole import. Profiles
                    // already created for employees met earlier in this loop stay in place.
                    if (idEmployee == "0")
                    {
                        ShowAlertBox(Resx.ThereAreNotAddedToTheEmployeeApplicationAddThemOrElemineThemFromTheList, "Error", "");
                        return;
                    }
                    
                    // criar um perfil
                    if (idProfile == "88ef540a-3a00-4187-9cd8-89bd5877e692")
                    {
                        // The new profile is named after the employee number; the ids "1", "0" and
                        // "-1" are taken as a failed creation.
                        idProfile = TimeTrackLogic.Logic.Core.AddProfileDto(employeeNumber.ToString(), "TSR Import", "", "", true, true).IdProfile.ToString();
                        if (idProfile != "1" && idProfile != "0" && idProfile != "-1")
                        {
                            // Makes the new profile current and links it for a fixed wide date
                            // range. The result of ChangeEmployeeProfile is checked only after
                            // addEmployeeProfile has run.
                            var result = TimeTrackLogic.Logic.DbMethods.ChangeEmployeeProfile(idEmployee, idProfile);

                            TimeTrackLogic.Logic.DbMethods.addEmployeeProfile(idEmployee, idProfile, new DateTime(1900, 1, 1), new DateTime(2100, 1, 1));
                            if (result == -1)
                            {
                                ShowAlertBox(Resx.ErrorFoundPleaseContactTheAdministrator, "Error", "");
                                return;
                            }
                        }
                        else
                        {
                            ShowAlertBox(Resx.ErrorFoundPleaseContactTheAdministrator, "Error", "");
                            return;
                        }
                    }
                }
            }


            // Second pass, one month schedule per employee. Hashtable keys come back in no fixed
            // order, so employees are not processed in file order.
            foreach (int employeeNumber in completeData.Keys)
            {
                // Rows[0] is read without a check because the first pass has already returned for
                // any employee it could not find.
                string idEmployee = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromNumber(employeeNumber, false, false).Rows[0]["idEmployees"].ToString();
                DataTable dt = (DataTable)completeData[employeeNumber];
                // Zero means "not set yet". The first row fixes the year and month, and rows from
                // any other year or month are skipped, so one call writes at most one month per
                // employee. Rows for months 3, 3 and 4 of the same year write only month 3.
                int month = 0;
                int year = 0;
                // Each day starts with the value 1, so days that have no row in the file are
                // written as "1".
                Hashtable monthSchedule = BuildMonthHashTable();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //Check Data
                    int auxEmployeeNumber = Convert.ToInt32(dt.Rows[i]["employee"]);
                    int auxYear = Convert.ToInt32(dt.Rows[i]["year"]);
                    int auxMonth = Convert.ToInt32(dt.Rows[i]["month"]);
                    int auxDay = Convert.ToInt32(dt.Rows[i]["day"]);
                    string auxIdSchedule = dt.Rows[i]["idSchedule"].ToString();

                    // A row whose schedule name was not found during parsing stops the import.
                    // Month schedules already written for earlier employees are kept.
                    if (auxIdSchedule == "0")
                    {
                        ShowAlertBox(Resx.TheDailyPlanWithTheName + " " + dt.Rows[i]["schedule"] + " " + Resx.OtFoundPleaseAddIt, "Error", "");
                        return;
                    }
                    if (employeeNumber == auxEmployeeNumber)
                    {
                        if (year == 0)
                        {
                            year = auxYear;
                        }
                        else
                        {
                            if (year != auxYear)
                            {
                                continue;
                            }
                        }

                        if (month == 0)
                        {
                            month = auxMonth;
                        }
                        else
                        {
                            if (month != auxMonth)
                            {
                                continue;
                            }
                        }
                        // A later row for the same day overwrites the earlier one.
                        monthSchedule[auxDay] = auxIdSchedule;
                    }
                }

                //Add to database
                string idEmployeeProfile = TimeTrackLogic.Logic.DbMethods.GetEmployeeProfile(idEmployee, new DateTime(year, month, 1));

                string idProfileMonthSchedule = "0";
                // An existing month schedule for this profile, month and year is updated in place.
                // Otherwise, after the check below, a new one is inserted and then linked to the
                // profile.
                DataTable dtMonthSchedule = TimeTrackLogic.Logic.DbMethods.getProfileMonthSchedules(idEmployeeProfile, month, year);
                if (dtMonthSchedule != null && dtMonthSchedule.Rows.Count > 0)
                {
                    idProfileMonthSchedule = dtMonthSchedule.Rows[0]["idMonthSchedules"].ToString();
                    // The Hashtable keys are boxed ints, and literals such as 01 are ints, so each
                    // lookup hits the key BuildMonthHashTable added; all 31 days are always sent.
                    TimeTrackLogic.Logic.DbMethods.updateMonthSchedules(idProfileMonthSchedule,
                        monthSchedule[01].ToString(), monthSchedule[02].ToString(), monthSchedule[03].ToString(), monthSchedule[04].ToString(), monthSchedule[05].ToString(), monthSchedule[06].ToString(),
                        monthSchedule[07].ToString(), monthSchedule[08].ToString(), monthSchedule[09].ToString(), monthSchedule[10].ToString(), monthSchedule[11].ToString(), monthSchedule[12].ToString(),
                        monthSchedule[13].ToString(), monthSchedule[14].ToString(), monthSchedule[15].ToString(), monthSchedule[16].ToString(), monthSchedule[17].ToString(), monthSchedule[18].ToString(),
                        monthSchedule[19].ToString(), monthSchedule[20].ToString(), monthSchedule[21].ToString(), monthSchedule[22].ToString(), monthSchedule[23].ToString(), monthSchedule[24].ToString(),
                        monthSchedule[25].ToString(), monthSchedule[26].ToString(), monthSchedule[27].ToString(), monthSchedule[28].ToString(), monthSchedule[29].ToString(), monthSchedule[30].ToString(), monthSchedule[31].ToString()
                        );
                }

                // Still "0" means no month schedule was found, so the insert path runs.
                if (idProfileMonthSchedule == "0")
                {
                    idProfileMonthSchedule = TimeTrackLogic.Logic.DbMethods.addMonthSchedules(
                        monthSchedule[01].ToString(), monthSchedule[02].ToString(), monthSchedule[03].ToString(), monthSchedule[04].ToString(), monthSchedule[05].ToString(), monthSchedule[06].ToString(),
                        monthSchedule[07].ToString(), monthSchedule[08].ToString(), monthSchedule[09].ToString(), monthSchedule[10].ToString(), monthSchedule[11].ToString(), monthSchedule[12].ToString(),
                        monthSchedule[13].ToString(), monthSchedule[14].ToString(), monthSchedule[15].ToString(), monthSchedule[16].ToString(), monthSchedule[17].ToString(), monthSchedule[18].ToString(),
                        monthSchedule[19].ToString(), monthSchedule[20].ToString(), monthSchedule[21].ToString(), monthSchedule[22].ToString(), monthSchedule[23].ToString(), monthSchedule[24].ToString(),
                        monthSchedule[25].ToString(), monthSchedule[26].ToString(), monthSchedule[27].ToString(), monthSchedule[28].ToString(), monthSchedule[29].ToString(), monthSchedule[30].ToString(), monthSchedule[31].ToString()
                        );
                    // "0" and "-1" from addMonthSchedules are taken as a failed insert.
                    if (idProfileMonthSchedule == "0" || idProfileMonthSchedule == "-1")
                    {
                        ShowAlertBox(Resx.ErrorInsertingDataInTheDatabasePleaseContactTheAdministrator, "Error", "");
                        return;
                    }
                    // addProfileMonthSchedule returns 0 on success; any other value stops the
                    // import.
                    if (TimeTrackLogic.Logic.DbMethods.addProfileMonthSchedule(year, month, idEmployeeProfile, idProfileMonthSchedule) != 0)
                    {
                        ShowAlertBox(Resx.ErrorInsertingDataInTheDatabasePleaseContactTheAdministrator, "Error", "");
                        return;
                    }
                }
            }

            // The audit lists the employee number of every row, so an employee appears once for
            // each imported day.
            string doMess = "";
            for (int i = 0; i < dtExcel6.Rows.Count; i++)
            {
                doMess = doMess + dtExcel6.Rows[i]["employee"].ToString() + " ; ";
            }

            string swPT = string.Format(Shared.Rm_GetString("ImportDailyWorks", "PT"), doMess);
            string swEN = string.Format(Shared.Rm_GetString("ImportDailyWorks", "EN"), doMess);
            string swFR = string.Format(Shared.Rm_GetString("ImportDailyWorks", "FR"), doMess);
            string swES = string.Format(Shared.Rm_GetString("ImportDailyWorks", "ES"), doMess);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", swPT, swEN, swFR, swES,
                TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            ShowAlertBox(Resx.DataAddedSuccessfully, "Success", "");
        }

        /// <summary>
        /// Returns int keys 1 to 31, each with the value 1. All 31 slots exist whatever the length
        /// of the month, so days past the month's end are sent as "1".
        /// </summary>
        private Hashtable BuildMonthHashTable()
        {
            Hashtable table = new Hashtable();
            for (int i = 1; i < 32; i++)
            {
                // Keys are added as int, so lookups must also use int keys, as ASPxButton2_Click
                // does.
                table.Add(i, 1);
            }

            return table;
        }

        protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            // Path.GetFileName keeps only the file name from the client's path, so a later upload
            // with the same name overwrites the saved file.
            TSRImportFileName = tempPath + "\\" + System.IO.Path.GetFileName(e.UploadedFile.FileName);
            // The path saved in session is what ASPxButtonConsult_Click opens later.
            e.UploadedFile.SaveAs(TSRImportFileName);
        }

        protected void ASPxUploadControl1_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            // Same as UploadControl_FileUploadComplete, for the daily-plan file read by
            // ASPxButtonConsult1_Click.
            TSRImportFileName1 = tempPath + "\\" + System.IO.Path.GetFileName(e.UploadedFile.FileName);
            e.UploadedFile.SaveAs(TSRImportFileName1);
            // Shows the daily-plan section label once a file has been received.
            Label1.Visible = true;
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            XmlTextReader reader;
            try
            {
                // A null path, meaning nothing was uploaded yet, raises ArgumentNullException, and
                // an empty path raises ArgumentException; both get the invalid-file message.
                reader = new XmlTextReader(TSRImportFileName);
            }
            catch (ArgumentNullException)
            {
                ShowAlertBox(Resx.TheSelectedFileIsInvalidPleaseSelectAnother, "Error", "");
                return;
            }
            catch (ArgumentException)
            {
                ShowAlertBox(Resx.TheSelectedFileIsInvalidPleaseSelectAnother, "Error", "");
                return;
            }
            // With no resolver the reader fetches no external resources such as DTDs or external
            // entities.
            reader.XmlResolver = null;

            // Counts every complete record, including ones dropped below as empty, so the ids in
            // the grid can have gaps.
            int globalId = 0;
            // Clears the previous preview before parsing, so consulting a file twice does not
            // duplicate rows.
            dtExcel6.Rows.Clear();
            using (reader)
            while (reader.Read())
            {
                // Expects each Consulta2 record to be indented XML whose children come in a fixed
                // order: Ano, Mês, Dia, one extra text element, CódigoFunc, CódigoSectTurno, then
                // Expr1 to Expr4. A name that does not match skips the record silently.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    try
                    {
                        if (reader.Name == "Consulta2")
                        {
                            // The first Read lands on the whitespace after the Consulta2 start tag
                            // and the second on its first child element.
                            reader.Read();
                            reader.Read();

                            if (reader.Name == "Ano")
                            {
                                // ReadElementContentAsInt leaves the reader just past the end tag,
                                // on whitespace, so a single Read reaches the next sibling
                                // element.
                                int year = reader.ReadElementContentAsInt();
                                int month = 0;
                                int day = 0;
                                int employeeCode = 0;
                                string sessionCode = string.Empty;

                                reader.Read();
                                if (reader.Name == "Mês")
                                {
                                    month = reader.ReadElementContentAsInt();

                                    reader.Read();
                                    if (reader.Name == "Dia")
                                    {
                                        day = reader.ReadElementContentAsInt();

                                        // From the whitespace after Dia, these five reads pass
                                        // over one element together with its text and end tag, and
                                        // then the whitespace that follows it, landing on
                                        // CódigoFunc.
                                        reader.Read();
                                        reader.Read();
                                        reader.Read();
                                        reader.Read();
                                        reader.Read();
                                        if (reader.Name == "CódigoFunc")
                                        {
                                            employeeCode = reader.ReadElementContentAsInt();

                                            reader.Read();
                                            if (reader.Name == "CódigoSectTurno")
                                            {
                                                sessionCode = reader.ReadElementContentAsString();

                                                DateTime sessionWorkingHours = new DateTime();
                                                DateTime sessionEntryHour = new DateTime();
                                                DateTime sessionExitHour = new DateTime();
                                                DateTime sessionEndPause = new DateTime();
                                                DateTime tempDate = new DateTime();

                                                reader.Read();
                                                if (reader.Name == "Expr1")
                                                {
                                                    // Expr1 to Expr4 must parse as XML dateTime values;
                                                    // a value that does not throws, and the catch below
                                                    // logs it and moves on to the next element.
                                                    sessionWorkingHours = reader.ReadElementContentAsDateTime();

                                                    reader.Read();
                                                    if (reader.Name == "Expr2")
                                                    {
                                                        sessionEntryHour = reader.ReadElementContentAsDateTime();

                                                        reader.Read();
                                                        if (reader.Name == "Expr3")
                                                        {
                                                            sessionExitHour = reader.ReadElementContentAsDateTime();
                                                            reader.Read();
                                                            if (reader.Name == "Expr4")
                                                            {
                                                                sessionEndPause = reader.ReadElementContentAsDateTime();

                                                                globalId++;

                                                                // Kept as the displayed name when the employee code
                                                                // is not found. idSchedule stays "0" when no
                                                                // schedule carries the session code, which makes
                                                                // ASPxButton2_Click refuse the import.
                                                                string name = "Não encontrado!";
                                                                string idSchedule = "0";

                                                                DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromNumber(employeeCode, false, false);
                                                                if (dt != null && dt.Rows.Count > 0)
                                                                {
                                                                    name = dt.Rows[0]["name"].ToString();
                                                                }

                                                                // Schedules are matched by name, the same name
                                                                // ButtonImport_Click gives the schedules it creates
                                                                // from the daily-plan file.
                                                                DataTable dtSchedule = TimeTrackLogic.Logic.DbMethods.GetScheduleByName(sessionCode);
                                                                if (dtSchedule != null && dtSchedule.Rows.Count > 0)
                                                                {
                                                                    idSchedule = dtSchedule.Rows[0]["idSchedules"].ToString();
                                                                }

                                                                // Midnight on Expr4's date; a record whose four
                                                                // times all equal it carries no plan and is not
                                                                // added.
                                                                tempDate = new DateTime(sessionEndPause.Year, sessionEndPause.Month, sessionEndPause.Day);

                                                                if (!(sessionWorkingHours == tempDate && sessionEntryHour == tempDate && sessionExitHour == tempDate && sessionEndPause == tempDate))
                                                                {
                                                                    // Values follow dtExcel6's column order; the numeric
                                                                    // employee code goes into the string employee
                                                                    // column.
                                                                    dtExcel6.Rows.Add(new object[] { globalId, year, month, day, employeeCode, name, sessionCode, idSchedule });
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A parse error in one record is logged and the loop goes on with the
                        // following nodes, so one bad record does not stop the rest.
                        time.track.utils.Shared.Log.Error("Integration_TSR - MonthSchedule Error parsing XML.", ex);
                    }
                }
            }

            // An empty result leaves the import button and the grid as they were.
            if (dtExcel6.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheXmlFileContainsNoInformationAboutWorkPlans, "Error", "");
                return;
            }

            // The work-plan import button is enabled only after a parse that produced at least one
            // row.
            ASPxButton2.Enabled = true;
            ASPxGridView2.Visible = true;
            ASPxGridView2.DataSource = dtExcel6;
            ASPxGridView2.DataBind();
        }

        protected void ASPxButtonConsult1_Click(object sender, EventArgs e)
        {
            XmlTextReader reader;

            // Holds the session codes already added, so only the first record for each code
            // reaches dtExcel5.
            ArrayList PlanList = new ArrayList();
            try
            {
                // A null or empty path gets the same handling as in ASPxButtonConsult_Click.
                reader = new XmlTextReader(TSRImportFileName1);
            }
            catch (ArgumentNullException)
            {
                ShowAlertBox(Resx.TheSelectedFileIsInvalidPleaseSelectAnother, "Error", "");
                return;
            }
            catch (ArgumentException)
            {
                ShowAlertBox(Resx.TheSelectedFileIsInvalidPleaseSelectAnother, "Error", "");
                return;
            }
            reader.XmlResolver = null;
            int globalId = 0;
            // Clears the previous preview so consulting a file again does not duplicate rows.
            dtExcel5.Rows.Clear();
            using (reader)
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    try
                    {

                        // Each Chorários record is expected to hold CódigoSectTurno followed by
                        // Expr1 to Expr4 in that order.
                        if (reader.Name == "Chorários") //         ser for um elemento vai ler o seu conteudo 
                        {
                            reader.Read();
                            // The first Read lands on the whitespace after the start tag and the
                            // second on the first child element.
                            reader.Read(); //   ler o seguinte (Não sei pq mas tem que ser 2x) 

                            if (reader.Name == "CódigoSectTurno") // sendo esse elemento
                            {
                                string sessionCode = reader.ReadElementContentAsString();

                                DateTime sessionWorkingHours = new DateTime();
                                DateTime sessionEntryHour = new DateTime();
                                DateTime sessionExitHour = new DateTime();
                                DateTime sessionEndPause = new DateTime();

                                reader.Read();
                                if (reader.Name == "Expr1")
                                {
                                    sessionWorkingHours = reader.ReadElementContentAsDateTime();

                                    reader.Read();
                                    if (reader.Name == "Expr2")
                                    {
                                        sessionEntryHour = reader.ReadElementContentAsDateTime();

                                        reader.Read();
                                        if (reader.Name == "Expr3")
                                        {
                                            sessionExitHour = reader.ReadElementContentAsDateTime();
                                            reader.Read();
                                            if (reader.Name == "Expr4")
                                            {
                                                sessionEndPause = reader.ReadElementContentAsDateTime();
                                                globalId++;
                                                DateTime tempDate = new DateTime(sessionEndPause.Year, sessionEndPause.Month, sessionEndPause.Day);
                                                // Records whose four times are all midnight on
                                                // Expr4's date carry no plan and are dropped.
                                                if (!(sessionWorkingHours == tempDate && sessionEntryHour == tempDate && sessionExitHour == tempDate && sessionEndPause == tempDate))
                                                {
                                                    // When a code appears again, the first record's
                                                    // times are kept and later ones are ignored.
                                                    if (!PlanList.Contains(sessionCode))
                                                    {
                                                        PlanList.Add(sessionCode);
                                                        // Expr1 to Expr4 go into h1 to h4 in that order, and
                                                        // ButtonImport_Click reads h1 to h4 as entry, exit,
                                                        // pause start and pause end.
                                                        dtExcel5.Rows.Add(new object[] { globalId, sessionCode, sessionWorkingHours, sessionEntryHour, sessionExitHour, sessionEndPause });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                        }
                    }

                    catch (Exception ex)
                    {
                        // A parse error in one record is logged and parsing continues with the
                        // following nodes.
                        time.track.utils.Shared.Log.Error("Integration_TSR - Error parsing XML.", ex);
                    }
                }

            }

            // Unlike the work-plan preview, an empty result here also disables the daily-plan
            // import button.
            if (dtExcel5.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheXmlFileContainsNoInformationAboutWorkPlans, "Error", "");
                ASPxButton1.Enabled = false;
                return;
            }

            // Import is enabled only once at least one distinct plan has been parsed.
            ASPxButton1.Enabled = true;
            ASPxGridView1.Visible = true;
            ASPxGridView1.DataSource = dtExcel5;
            ASPxGridView1.DataBind();
        }

        #region Variáveis

        /// <summary>
        /// Control fields for the page markup; the handlers above read and set these controls by
        /// these names.
        /// </summary>
        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ASPxButtonConsult;
        protected ASPxButton ASPxButtonConsult1;
        protected Label Label1;
        protected ASPxUploadControl ASPxUploadControl1;
        protected ASPxGridView ASPxGridView1;
        protected ASPxButton ASPxButton9;
        protected ASPxButton ASPxButton1;
        protected Label Label3;
        protected ASPxUploadControl UploadControl;
        protected ASPxGridView ASPxGridView2;
        protected ASPxButton ASPxButton3;
        protected ASPxButton ASPxButton2;

        #endregion
    }
}
