/*
 * Records absences for one or more selected employees, either creating new ones or updating an
 * existing one. The caller passes the employee, dates, comments and reason in through session
 * values. On the first request the page fills the reason list, preselects the session employee,
 * and then either loads the stored absence or sets both dates to the session edit date. Saving
 * goes through the selected employees one at a time. For each one it widens full-day ranges to the
 * schedule's day-change time, rejects overlaps with absences or holidays, checks the reason quota
 * and approval, writes through ProcessAbsencesToDB and reports the returned code. An uploaded
 * document is saved to a temporary folder, and its path goes into the text box that saving reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.Configuration;
using System.Web.UI;
using System.Linq;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using log4net;
using DevExpress.XtraPrinting;


using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class PanelAddAbsences : BasePageExtended {
    /// <summary>
    /// The value "-1" selects the create branch in ButtonAdd_Click, and any other value is the id
    /// of the absence being edited. Page_Load treats both null and "-1" as a new absence.
    /// </summary>
    public string idAbsencesTreatment { get { return (string)Session["idAbsencesTreatment"]; } set { Session.Add("idAbsencesTreatment", value); } }
    /// <summary>
    /// Returns DateTime.MinValue when the session key is unset, so Page_Load can assign it to the
    /// date editors without a null cast.
    /// </summary>
    public DateTime dateEmployeeEdit { get { return Session["dateEmployeeEdit"] == null ? DateTime.MinValue : (DateTime)Session["dateEmployeeEdit"]; } set { Session.Add("dateEmployeeEdit", value); } }
    /// <summary>
    /// Must hold Guid text on the first request. Guid.Parse in Page_Load throws on null or
    /// malformed text, and the catch there logs the error, skipping employee preselection and
    /// BindDetails.
    /// </summary>
    public string idEmployeesAux { get { return (string)Session["idEmployeesAux"]; } set { Session.Add("idEmployeesAux", value); } }
    /// <summary>
    /// Read with Convert.ToDateTime in BindDetails, so this one string supplies both the date and
    /// the time of day shown in the editors.
    /// </summary>
    public string startDateAbsences { get { return (string)Session["startDateAbsences"]; } set { Session.Add("startDateAbsences", value); } }
    public string endDateAbsences { get { return (string)Session["endDateAbsences"]; } set { Session.Add("endDateAbsences", value); } }
    public string comments { get { return (string)Session["comments"]; } set { Session.Add("comments", value); } }
    /// <summary>
    /// Overwritten from the reason combo on every save, and later parsed with Guid.Parse, so it
    /// must be Guid text.
    /// </summary>
    public string reason { get { return (string)Session["reason"]; } set { Session.Add("reason", value); } }
    /// <summary>
    /// Assigned as the combo's selected value in BindDetails; it must match an IdReasons value from
    /// ReasonList to show a selection.
    /// </summary>
    public string idReasons { get { return (string)Session["idReasons"]; } set { Session.Add("idReasons", value); } }
    /// <summary>
    /// Instance field, so it only lasts for one request. BindDetails and UploadFileDocument each
    /// set it and copy it into ASPxTextBoxDocFile, and that text box is what the save reads.
    /// </summary>
    private string fileName;

    /// <summary>
    /// The access check runs before anything else. Labels and the upload handler are set on every
    /// request, while data loading only happens on the initial non-callback, non-postback request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        try {
            if (!ValidateUserAccess()) return;
            loadLanguageResources();
            // Attaches a client-side change handler to the file input on each request, so it is
            // present after every postback render.
            FileUploadDocument.Attributes["onchange"] = "UploadFileDocument(this)";
            // Limiting initialization to the first request keeps user-entered values intact across
            // postbacks and callbacks.
            if (!IsCallback && !IsPostBack) {
                AddViewPageAudit("Absences");
                LoadInitData();
                UpdateTempPath();
                // Looks up the session employee in the cached employee list; when no match is
                // found, the selection tree is left unchanged.
                EmployeeDto emp = TimeTrackLogic.Logic.AuxiliarTables.Employees.FirstOrDefault(r => r.IdEmployees == Guid.Parse(idEmployeesAux));
                if (emp != null) SelectionTree.SetCustomSelection(new List<TreeDto> { new TreeDto { Id = emp.IdEmployees, Name = emp.Name } });
                // An edit loads the saved values; otherwise both dates default to the session edit
                // date (MinValue when unset).
                if (idAbsencesTreatment != "-1" && idAbsencesTreatment != null) {
                    BindDetails(idAbsencesTreatment);
                }
                else {
                    ASPxDateEdit1.Date = dateEmployeeEdit;
                    ASPxDateEdit2.Date = dateEmployeeEdit;
                }
            }
        }
        catch (Exception ex) { Shared.Log.Error(ex.Message, ex); }
    }

    /// <summary>
    /// Builds a string of the requested length by drawing each character independently from 36
    /// uppercase letters and digits. Length 0 gives an empty string.
    /// </summary>
    public static string RandomString(int length) {
        var random = new Random();
        return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
          .Select(s => s[random.Next(s.Length)]).ToArray());
    }

    // --------------------------------------------------------------------------

    private void LoadInitData() {
        // Binds reasons by name for display and IdReasons for value. Selecting index 0 means a new
        // absence always carries a reason value when ButtonAdd_Click reads it.
        ASPxComboBoxMotivo.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ReasonList;
        ASPxComboBoxMotivo.TextField = "Name";
        ASPxComboBoxMotivo.ValueField = "IdReasons";
        ASPxComboBoxMotivo.DataBind();
        ASPxComboBoxMotivo.SelectedIndex = 0;
    }

    /// <summary>
    /// idProfile is the absence id. Editors are filled from session strings first, then the stored
    /// justification file name is looked up for that id.
    /// </summary>
    private void BindDetails(string idProfile) {
        ASPxDateEdit1.Date = Convert.ToDateTime(startDateAbsences);
        ASPxDateEdit2.Date = Convert.ToDateTime(endDateAbsences);
        // The time editors receive the full DateTime, but saving only uses their time of day.
        ASPxTimeEditStartHour.DateTime = Convert.ToDateTime(startDateAbsences);
        ASPxTimeEditEndHour.DateTime = Convert.ToDateTime(endDateAbsences);
        ASPxTextBoxDescription.Text = comments;
        ASPxComboBoxMotivo.Value = idReasons;
        // Only the first row's justificationName is used. Any read error is swallowed and leaves
        // fileName null, so the text box shows empty.
        DataTable dtd = TimeTrackLogic.Logic.DbMethods.getJustificationNameFromDatabase(idProfile);
        if (dtd != null && dtd.Rows.Count > 0) {
            try {
                fileName = dtd.Rows[0]["justificationName"].ToString();
            }
            catch { }
        }
        ASPxTextBoxDocFile.Text = fileName;
    }

    // --------------------------------------------------------------------------

    /// <summary>
    /// Load language resources for GUI components
    /// </summary>
    private void loadLanguageResources() {
        // The asterisk marks employee selection as the required field.
        ASPxLabelEmployees.Text = "*" + Resx.Employees + ":";
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Return;
        ASPxLabelDateStart.Text = Resx.StartDate + ":";        ASPxLabelDateEnd.Text = Resx.EndDate + ":";
        ASPxLabelReason.Text = Resx.Reason + ":";        ASPxLabelDescription.Text = Resx.Description + ":";
        ASPxCheckBoxDaysFollow.Text = Resx.AllDays;
        ASPxLabelFilePath.Text = Resx.AttachDocument + ":";
    }

    // --------------------------------------------------------------------------

    /// <summary>
    /// Add absence to database
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e) {
        // Stored in session because both branches below pass it to the contingent checks and
        // Guid.Parse it for the write.
        reason = ASPxComboBoxMotivo.Value.ToString();

        // Combines the date of one editor with the time of another; for example, day D with a
        // start time of 08:30 gives D at 08:30.
        DateTime start = ASPxDateEdit1.Date.Date.Add(ASPxTimeEditStartHour.DateTime.TimeOfDay);
        DateTime end = ASPxDateEdit2.Date.Date.Add(ASPxTimeEditEndHour.DateTime.TimeOfDay);
        List<Guid> ids = null;

        // "-1" creates new absences with all set to true. Any other value updates the absence with
        // that id, with all set to false.
        if (idAbsencesTreatment == "-1") {
            bool StartPreviousDay = false;
            bool isento = false;
            DateTime StartDayDateTime = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);
            // Collects id and number per selected employee; the number is only used in the alert
            // messages.
            DataTable employees = new DataTable();
            employees.Columns.Add("idEmp", typeof(string));
            employees.Columns.Add("numberEmp", typeof(int));

            foreach (EmployeeReportDto col in SelectionTree.GetSelectedNodesReport()) employees.Rows.Add(col.IdEmployees.ToString(), col.Number);
            bool all = true;
            bool allDaysFollow = ASPxCheckBoxDaysFollow.Checked;
            string description = ASPxTextBoxDescription.Text;
            string documentSource = ASPxTextBoxDocFile.Text;
            DataTable dt1 = null;
            // Keeps the entered interval so that each employee's schedule shift starts from the
            // original values rather than the previous employee's adjusted ones.
            DateTime baseStart = start, baseEnd = end;

            try {

                if (employees != null) {
                    for (int i = 0; i < employees.Rows.Count; i++) {
                        start = baseStart;
                        end = baseEnd;
                        StartDayDateTime = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);
                        string idEmp = employees.Rows[i]["idEmp"].ToString();
                        string nEmp = employees.Rows[i]["numberEmp"].ToString();
                        // Schedule data is also read when "all days" is checked, even without a
                        // schedule for that day. dtDay may then be null or empty, which the next
                        // check guards against.
                        if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmp, start, out DataTable dtDay, out bool nextDayOut, out bool isHoliday) || allDaysFollow) {
                            if (dtDay != null && dtDay.Rows.Count > 0) {
                                try {
                                    // hourToChangeDay is the time the schedule's day begins. If it
                                    // is missing or unparsable, StartDayDateTime stays at
                                    // midnight.
                                    DateTime dt = Convert.ToDateTime(dtDay.Rows[0]["hourToChangeDay"]);
                                    StartDayDateTime = new DateTime(start.Year, start.Month, start.Day, dt.Hour, dt.Minute, dt.Second);
                                }
                                catch { }

                                try {
                                    StartPreviousDay = Convert.ToBoolean(dtDay.Rows[0]["startPreviousDay"]);
                                }
                                catch (Exception ex) {
                                    Shared.Log.Error("Error: startPreviousDay not defined. Use default (false)", ex);
                                }

                                try {
                                    // isento is passed to the overlap check below; when the read
                                    // fails, the value already held is kept.
                                    isento = Convert.ToBoolean(dtDay.Rows[0]["isento"]);
                                }
                                catch (Exception ex) {
                                    Shared.Log.Error("Error: startPreviousDay not defined. Use default (false)", ex);
                                }

                            }
                        }
                        // A 00:00 to 23:59 range means whole days, so both ends move by the
                        // day-change time. For example, with hourToChangeDay at 06:00, 00:00 to
                        // 23:59 becomes 06:00 to 05:59 on the following day.
                        if (start.Hour == 0 && start.Minute == 0 && end.Hour == 23 && end.Minute == 59) {
                            start = start.AddHours(StartDayDateTime.Hour);
                            start = start.AddMinutes(StartDayDateTime.Minute);
                            end = end.AddHours(StartDayDateTime.Hour);
                            end = end.AddMinutes(StartDayDateTime.Minute);
                        }

                        // Any overlapping absence whose id differs from the one being edited stops
                        // the whole save. Employees handled in earlier iterations stay written.
                        if (TimeTrackLogic.Logic.Core.IsEmployeeOnAbsenceForDate(idEmp, start, out dt1, start, end, isento)) {
                            for (int j = 0; j < dt1.Rows.Count; j++) {
                                if (dt1.Rows[j]["idAbsences"].ToString() != idAbsencesTreatment) {
                                    ShowAlertBox(Resx.AlreadyThereIsAnAbsenceInThisPeriodOfTimeForTheEmployeeNumber + " " + nEmp + "!", "Warning", "");
                                    return;
                                }
                            }
                        }
                        // A holiday anywhere in the adjusted range also stops the save at this
                        // employee.
                        if (alreadyExistsVacations(idEmp, start, end)) {
                            ShowAlertBox(Resx.ThereAreAlreadyHolidaysInThisTimePeriodForTheEmployeeNumber + " " + nEmp + "!", "Warning", "");
                            return;
                        }


                        // Stays false on create, since there is no previously stored reason whose
                        // contingent could be released.
                        bool flag = false;

                        // A non-empty message means the reason's quota would be exceeded; it is
                        // shown and the loop ends.
                        string messageExceed = TimeTrackLogic.Logic.Core.CheckReasonsContingent(idEmp, nEmp, reason, start, end, allDaysFollow, all, flag, string.Empty);
                        if (messageExceed != "") { ShowAlertBox(messageExceed, "Info", ""); return; }

                        // The approval check is skipped for users whose AdminApprovalBool is set.
                        if (!TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool) TimeTrackLogic.Logic.Core.CheckApprovedOrNot("absences", idAbsencesTreatment, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmp, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, all, true);

                        // On create the id is "-1", which is not a Guid, so Guid.Empty is passed
                        // as the absence id.
                        if (!Guid.TryParse(idAbsencesTreatment, out Guid idAbsencesTreatment1)) idAbsencesTreatment1 = Guid.Empty;

                        // Returns a list of result codes. ids is overwritten by each employee's
                        // call, so after the loop it holds the last employee's ids.
                        ArrayList ret = TimeTrackLogic.Logic.Core.ProcessAbsencesToDB(Guid.Parse(idEmp), start, end, Guid.Parse(reason), description, true, all, idAbsencesTreatment1, allDaysFollow, documentSource, true, true, out ids, "", "");
                        // Codes are tested in this fixed order, so the first match wins. An empty
                        // list and codes -4, -5 and -1 stop the loop. Codes -2, -3, -6 and 99 warn
                        // and continue with the next employee.
                        if (ret.Count == 0) { ShowAlertBox(Resx.AbsencesWereNotAddedToTheEmployeeWithTheNumber + " " + nEmp + "! " + Resx.ThisMayNotHaveSetHoursForTheSDaySInQuestion, "Warning", ""); return; }
                        else if (ret.Contains(-2)) { ShowAlertBox(Resx.NotHaveTheMinimumNumberOfDaysSelectedToUseThisAbsence + " " + nEmp, "Warning", ""); }
                        else if (ret.Contains(-3)) { ShowAlertBox(Resx.HaveSelectedMoreDaysThanAllowedToBeAbleToUseThisAbsenceReason + " " + nEmp, "Warning", ""); }
                        else if (ret.Contains(-4)) { ShowAlertBox(Resx.DoNotHaveTheMinimumTimeSelectedSoYouCanUseThisAbsenceRatio, "Warning", ""); return; }
                        else if (ret.Contains(-5)) { ShowAlertBox(Resx.SelectedLongerThanAllowedToBeAbleToUseThisAbsenceRatio, "Warning", ""); return; }
                        else if (ret.Contains(-6)) { ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", ""); }
                        else if (ret.Contains(-1)) { ShowAlertBox(Resx.ErrorOnInsertingAbsenceToTheEmployeeWithTheNumber + " " + nEmp + "!", "Error", ""); return; }
                        else if (ret.Contains(99)) { ShowAlertBox(Resx.CannotSelectMoreDaysThanTheDaysYouHaveAvailable + " " + nEmp, "Warning", ""); }
                        else { ShowAlertBox(Resx.TheAbsenceOfTheEmployeeWithTheNumber + " " + nEmp + " " + Resx.ThereWhereAddedF, "Success", ""); }
                    }
                }

            }

            catch (Exception ex) { Shared.Log.Error("Error: ", ex); }

        } else {
            // Mirrors the create branch, with three differences: all is false, the old reason's
            // contingent is released when the reason changes, and the edited id is passed on.
            bool StartPreviousDay = false;
            bool isento = false;
            DateTime StartDayDateTime = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);
            DataTable employees = new DataTable();
            employees.Columns.Add("idEmp", typeof(string));
            employees.Columns.Add("numberEmp", typeof(int));

            foreach (EmployeeReportDto col in SelectionTree.GetSelectedNodesReport()) employees.Rows.Add(col.IdEmployees.ToString(), col.Number);
            bool all = false;
            bool allDaysFollow = ASPxCheckBoxDaysFollow.Checked;
            string description = ASPxTextBoxDescription.Text;
            string documentSource = ASPxTextBoxDocFile.Text;
            DataTable dt1 = null;
            DateTime baseStart = start, baseEnd = end;

            try {

                if (employees != null) {
                    for (int i = 0; i < employees.Rows.Count; i++) {
                        start = baseStart;
                        end = baseEnd;
                        StartDayDateTime = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);
                        string idEmp = employees.Rows[i]["idEmp"].ToString();
                        string nEmp = employees.Rows[i]["numberEmp"].ToString();
                        if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmp, start, out DataTable dtDay, out bool nextDayOut, out bool isHoliday) || allDaysFollow) {
                            if (dtDay != null && dtDay.Rows.Count > 0) {
                                try {
                                    DateTime dt = Convert.ToDateTime(dtDay.Rows[0]["hourToChangeDay"]);
                                    StartDayDateTime = new DateTime(start.Year, start.Month, start.Day, dt.Hour, dt.Minute, dt.Second);
                                }
                                catch { }

                                try {
                                    StartPreviousDay = Convert.ToBoolean(dtDay.Rows[0]["startPreviousDay"]);
                                }
                                catch (Exception ex) {
                                    Shared.Log.Error("Error: startPreviousDay not defined. Use default (false)", ex);
                                }

                                try {
                                    isento = Convert.ToBoolean(dtDay.Rows[0]["isento"]);
                                }
                                catch (Exception ex) {
                                    Shared.Log.Error("Error: startPreviousDay not defined. Use default (false)", ex);
                                }

                            }
                        }
                        if (start.Hour == 0 && start.Minute == 0 && end.Hour == 23 && end.Minute == 59) {
                            start = start.AddHours(StartDayDateTime.Hour);
                            start = start.AddMinutes(StartDayDateTime.Minute);
                            end = end.AddHours(StartDayDateTime.Hour);
                            end = end.AddMinutes(StartDayDateTime.Minute);
                        }

                        if (TimeTrackLogic.Logic.Core.IsEmployeeOnAbsenceForDate(idEmp, start, out dt1, start, end, isento)) {
                            for (int j = 0; j < dt1.Rows.Count; j++) {
                                if (dt1.Rows[j]["idAbsences"].ToString() != idAbsencesTreatment) {
                                    ShowAlertBox(Resx.AlreadyThereIsAnAbsenceInThisPeriodOfTimeForTheEmployeeNumber + " " + nEmp + "!", "Warning", "");
                                    return;
                                }
                            }
                        }
                        if (alreadyExistsVacations(idEmp, start, end)) {
                            ShowAlertBox(Resx.ThereAreAlreadyHolidaysInThisTimePeriodForTheEmployeeNumber + " " + nEmp + "!", "Warning", "");
                            return;
                        }


                        bool flag = false;
                        try {
                            if (!all) {
                                // Loads the stored absence. If its reason differs from the new
                                // one, flag is set and the old reason's contingent for this range
                                // is deleted before the quota check. A missing row throws and is
                                // logged, leaving flag unchanged.
                                DataTable dt = TimeTrackLogic.Logic.DbMethods.GetAbsence(idAbsencesTreatment);
                                if (dt.Rows[0]["reason"].ToString() != reason) {
                                    flag = true;
                                    TimeTrackLogic.Logic.Core.DeleteEmployeeContingent(dt.Rows[0]["reason"].ToString(), idEmp, start, end, allDaysFollow);
                                }
                            }
                        }
                        catch (Exception ex) {
                            Shared.Log.Error("", ex);
                        }

                        // Passing flag and the edited id lets the contingent check account for the
                        // absence being replaced.
                        string messageExceed = TimeTrackLogic.Logic.Core.CheckReasonsContingent(idEmp, nEmp, reason, start, end, allDaysFollow, all, flag, idAbsencesTreatment);
                        if (messageExceed != "") { ShowAlertBox(messageExceed, "Info", ""); return; }

                        if (!TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool) TimeTrackLogic.Logic.Core.CheckApprovedOrNot("absences", idAbsencesTreatment, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmp, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, all, true);
                        // Here the session id is normally a real Guid, so the existing absence is
                        // targeted for the update.
                        if (!Guid.TryParse(idAbsencesTreatment, out Guid idAbsencesTreatment1)) idAbsencesTreatment1 = Guid.Empty;
                        ArrayList ret = TimeTrackLogic.Logic.Core.ProcessAbsencesToDB(Guid.Parse(idEmp), start, end, Guid.Parse(reason), description, true, all, idAbsencesTreatment1, allDaysFollow, documentSource, true, true, out ids, "", "");

                        // Result codes are handled exactly as in the create branch.
                        if (ret.Count == 0) { ShowAlertBox(Resx.AbsencesWereNotAddedToTheEmployeeWithTheNumber + " " + nEmp + "! " + Resx.ThisMayNotHaveSetHoursForTheSDaySInQuestion, "Warning", ""); return; }
                        else if (ret.Contains(-2)) { ShowAlertBox(Resx.NotHaveTheMinimumNumberOfDaysSelectedToUseThisAbsence + " " + nEmp, "Warning", ""); }
                        else if (ret.Contains(-3)) { ShowAlertBox(Resx.HaveSelectedMoreDaysThanAllowedToBeAbleToUseThisAbsenceReason + " " + nEmp, "Warning", ""); }
                        else if (ret.Contains(-4)) { ShowAlertBox(Resx.DoNotHaveTheMinimumTimeSelectedSoYouCanUseThisAbsenceRatio, "Warning", ""); return; }
                        else if (ret.Contains(-5)) { ShowAlertBox(Resx.SelectedLongerThanAllowedToBeAbleToUseThisAbsenceRatio, "Warning", ""); return; }
                        else if (ret.Contains(-6)) { ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", ""); }
                        else if (ret.Contains(-1)) { ShowAlertBox(Resx.ErrorOnInsertingAbsenceToTheEmployeeWithTheNumber + " " + nEmp + "!", "Error", ""); return; }
                        else if (ret.Contains(99)) { ShowAlertBox(Resx.CannotSelectMoreDaysThanTheDaysYouHaveAvailable + " " + nEmp, "Warning", ""); }
                        else { ShowAlertBox(Resx.TheAbsenceOfTheEmployeeWithTheNumber + " " + nEmp + " " + Resx.ThereWhereAddedF, "Success", ""); }
                    }
                }
            }

            catch (Exception ex) {
                Shared.Log.Error("Error: ", ex);
            }
        }
    }

    // --------------------------------------------------------------------------
    private bool alreadyExistsVacations(string idEmployee, DateTime startDate, DateTime endDate) {
        // Steps one day at a time from startDate and queries up to endDate, returning at the first
        // non-empty result. For example, 06:00 on day 1 to 05:59 on day 3 queries at day 1 06:00
        // and day 2 06:00, then stops. When startDate is not earlier than endDate, no query runs
        // and the result is false.
        for (DateTime startDateAux = startDate; startDateAux < endDate; startDateAux = startDateAux.AddDays(1)) {
            DataTable dtvac = TimeTrackLogic.Logic.DbMethods.GetEmployeeVacationFromDate(idEmployee, startDateAux, endDate);
            if (dtvac != null && dtvac.Rows.Count > 0) {
                return true;
            }
        }
        return false;
    }

    // --------------------------------------------------------------------------

    /// <summary>
    /// Redirect back to the month plan edit page
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e) {
        Page.Response.Redirect("~/Schedules/PanelEditMonthPlane.aspx");
    }

    // --------------------------------------------------------------------------
    protected void UploadFileDocument(object sender, EventArgs e) {
        // GetFileName keeps only the file name part of the posted name, so the file is written
        // directly under tempPath.
        fileName = System.IO.Path.GetFileName(FileUploadDocument.FileName);
        string caminhoFinal = tempPath + "\\" + fileName;
        FileUploadDocument.SaveAs(caminhoFinal);
        Label1.Visible = true;
        // The full saved path goes into the text box, which ButtonAdd_Click reads as
        // documentSource.
        ASPxTextBoxDocFile.Text = caminhoFinal;
    }
}
