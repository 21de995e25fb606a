/*
 * Shows the pending records of the employee held in session in five grids (movements, absences,
 * vacations, overtime and package hours) and lets the user approve, delete or edit them.
 * LoadInitData queries each list for the day taken from the treatment table, stores each DataTable
 * in session and binds it. Postbacks and callbacks rebind the grids from those session tables
 * without querying again. Each approve or delete handler reads the selected grid keys, finds their
 * rows in the session table, skips locked days, writes a four-language audit entry and updates the
 * database. It then alerts each affected employee once, optionally recalculates, and reloads
 * through LoadInitData. Overtime edits are held in the session table by RowUpdating and reach the
 * database only through ButtonSave_Click, which audits the fields that changed.
 */
using System;
using System.Data;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.utils;
using System.Linq;
using System.Collections.Generic;
using time.track.logic.Resources.Localization;
using System.Runtime.CompilerServices;
using System.Data.OleDb;
using LogicShared = time.track.logic.Shared;
using Shared = time.track.logic.Shared;

public partial class PanelEditApprovals : BasePageExtended
{
    /// <summary>
    /// Public text fields that loadLanguageResources sets from resources on every request, before
    /// any branch of Page_Load.
    /// </summary>
    public String delete;
    public String yes;
    public String no;
    /// <summary>
    /// Fixed heading text; unlike the other text fields it is not reassigned anywhere in this
    /// class.
    /// </summary>
    protected String textMoviments = "Aprovações";
    /// <summary>
    /// Confirmation prompts that stay empty until loadLanguageResources fills them from resources.
    /// </summary>
    protected String questionApprove = "";
    protected String questionDelete = "";

    /// <summary>
    /// The access check comes first, so nothing is loaded or bound for a user who fails it. A first
    /// plain request audits the view and queries fresh data. Every postback or callback only
    /// rebinds the grids from the session tables, so grid selection and editing work on the same
    /// rows the user was shown. Any exception is logged and swallowed, and the page renders with
    /// whatever was already bound.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Returns before language resources or data are loaded when ValidateUserAccess returns
            // false.
            if (!ValidateUserAccess()) return;

            // Runs on callbacks and postbacks too, because captions and prompt fields are not kept
            // between requests in this class.
            this.loadLanguageResources();

            // Only a request that is neither a callback nor a postback triggers the database
            // queries; both kinds of round trip take the else branch.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Approvals");
                // The view audit is written once per fresh page load, never on round trips.
                LoadInitData();
            }
            else
            {
                // A session table is null until LoadInitData stores it, and LoadInitData does not
                // store a null query result, so a grid is rebound only when its table exists.
                if (sessionDataTableApprovals != null)
                {
                    ASPxGridView1.DataSource = sessionDataTableApprovals;
                    ASPxGridView1.DataBind();
                }

                if (sessionDataTableAbsences != null)
                {
                    ASPxGridViewAbsences.DataSource = sessionDataTableAbsences;
                    ASPxGridViewAbsences.DataBind();
                }

                if (sessionDataTableVacations != null)
                {
                    ASPxGridViewVacations.DataSource = sessionDataTableVacations;
                    ASPxGridViewVacations.DataBind();
                }

                if (sessionDataTableExtraHours != null)
                {
                    ASPxGridViewExtraHours.DataSource = sessionDataTableExtraHours;
                    ASPxGridViewExtraHours.DataBind();
                }

                if (sessionDataTablePackageHours != null)
                {
                    ASPxGridViewPackageHours.DataSource = sessionDataTablePackageHours;
                    ASPxGridViewPackageHours.DataBind();
                }

            }
        }
        catch (Exception ex) { Shared.Log.Error(ex.Message, ex); }

    }

    /// <summary>
    /// Applies localized texts to the five grids and the tab captions. The tabs are addressed by
    /// position, so each caption goes to the tab at index 0 to 4 in that order.
    /// </summary>
    private void loadLanguageResources()
    {
        this.ConfigureGridResources(this.ASPxGridView1);
        this.ConfigureGridResources(this.ASPxGridViewAbsences);
        this.ConfigureGridResources(this.ASPxGridViewVacations);
        this.ConfigureGridResources(this.ASPxGridViewExtraHours);
        this.ConfigureGridResources(this.ASPxGridViewPackageHours);

        this.ASPxPageControl1.TabPages[0].Text = Resx.Movements;
        this.ASPxPageControl1.TabPages[1].Text = Resx.Absences;
        this.ASPxPageControl1.TabPages[2].Text = Resx.Vacations;
        this.ASPxPageControl1.TabPages[3].Text = Resx.ExtraHours;
        this.ASPxPageControl1.TabPages[4].Text = Resx.PackageHours;

        this.ButtonSave.Text = Resx.Save;
        // The two prompts and the delete, confirm and cancel words are plain fields here,
        // refreshed on each request.
        this.questionApprove = Resx.WantApproveSelectedRecords;
        this.questionDelete = Resx.WantDeleteSelectedRecords;
        this.delete = Resx.DeleteQuestion;
        this.yes = Resx.Confirm;
        this.no = Resx.Cancel;
    }

    /// <summary>
    /// Queries the five pending lists for the employee in idEmployeeEdit and the day chosen through
    /// idExceptionTrated, stores each result in its session property and binds it. When
    /// idExceptionTrated is "-1" or no treatment row matches, date, startOfDay and endOfDay all
    /// stay DateTime.MinValue and the queries run with those values. It is called from the first
    /// load and at the end of every approve and delete handler, so after an action the grids show
    /// fresh data from the database.
    /// </summary>
    private void LoadInitData()
    {
        // Users without the admin-approval flag get the checkbox forced off and disabled, so the
        // handlers' admin branch, which tests Checked, is not taken for them.
        if (!EmployeeDetails.User.AdminApprovalBool)
        {
            this.ASPxCheckBoxAdminApproval.Checked = false;
            this.ASPxCheckBoxAdminApproval.Enabled = false;
        }

        // DateTime.MinValue is the fallback for all three bounds when no treatment row is found.
        DateTime startOfDay = DateTime.MinValue;
        DateTime endOfDay = DateTime.MinValue;
        DateTime date = DateTime.MinValue;

        // Select returns an empty array when no idWorkResume matches, and the length check then
        // keeps the MinValue defaults.
        if (idExceptionTrated != "-1")
        {
            DataRow[] rows = dtResultTreatment.Select($"idWorkResume = '{idExceptionTrated}'");
            if (rows != null && rows.Length > 0)
            {
                date = Convert.ToDateTime(rows[0]["date"]);
                startOfDay = Convert.ToDateTime(rows[0]["startOfDay"]);
                endOfDay = Convert.ToDateTime(rows[0]["endOfDay"]);
            }
        }

        // Movements and absences use the startOfDay to endOfDay interval from the treatment row.
        // Vacations use only date, and overtime and package hours use the whole calendar day of
        // date.
        DataTable dtApprovals = Logic.DbMethods.GetLastEmployeeMovimentsFromintervalToApproveAdmin(idEmployeeEdit, startOfDay, endOfDay);
        // A null result leaves the previous session table in place, so later round trips rebind
        // the earlier rows for this grid.
        if (dtApprovals != null)
        {
            sessionDataTableApprovals = dtApprovals;
            ASPxGridView1.DataSource = sessionDataTableApprovals;
            ASPxGridView1.DataBind();
        }

        DataTable dtAbsences = Logic.DbMethods.GetAbsencesToApproveAdminByDate(idEmployeeEdit, startOfDay, endOfDay);
        if (dtAbsences != null)
        {
            sessionDataTableAbsences = dtAbsences;
            ASPxGridViewAbsences.DataSource = sessionDataTableAbsences;
            ASPxGridViewAbsences.DataBind();
        }


        // Vacations are queried by the single date, not by the interval used for movements and
        // absences.
        DataTable dtVacationsApprove = Logic.DbMethods.GetVacationsToApproveAdminByDate(idEmployeeEdit, date);
        if (dtVacationsApprove != null)
        {
            sessionDataTableVacations = dtVacationsApprove;
            ASPxGridViewVacations.DataSource = sessionDataTableVacations;
            ASPxGridViewVacations.DataBind();
        }

        // The window runs from midnight to one second before the next midnight. For example, a
        // date of day D at 14:00 gives D 00:00:00 to D 23:59:59. The remaining flag arguments are
        // fixed literals.
        DataTable dtWorkResume = Logic.DbMethods.GetWorkResume(date.Date, date.Date.AddDays(1).AddSeconds(-1), idEmployeeEdit, "", false, false, false, true, false, false);
        if (dtWorkResume != null)
        {
            sessionDataTableExtraHours = dtWorkResume;
            ASPxGridViewExtraHours.DataSource = sessionDataTableExtraHours;
            ASPxGridViewExtraHours.DataBind();
        }

        // Package hours use the same one-day window as overtime.
        DataTable dtPackageHours = Logic.DbMethods.GetHoursPackageToApprove(idEmployeeEdit, date.Date, date.Date.AddDays(1).AddSeconds(-1));
        // totalHours is a text column added to the queried table so the grid can show the minute
        // total as hours and minutes.
        dtPackageHours.Columns.Add("totalHours", typeof(string));

        if (dtPackageHours != null)
        {
            foreach (DataRow dr in dtPackageHours.Rows)
            {
                // total is read as a whole number of minutes and formatted with hh:mm, so 95 gives
                // "01:35". The hh specifier shows only the hours component, so 1500 minutes (one
                // day and one hour) shows as "01:00".
                dr["totalHours"] = TimeSpan.FromMinutes(Convert.ToInt32(dr["total"])).ToString(@"hh\:mm");
            }

            sessionDataTablePackageHours = dtPackageHours;
            ASPxGridViewPackageHours.DataSource = sessionDataTablePackageHours;
            ASPxGridViewPackageHours.DataBind();
        }
    }

    /// <summary>
    /// Stores the clicked button's command argument in session, then registers a startup script
    /// that calls the client function showPanel after the response loads.
    /// </summary>
    protected void ImageEditProfile_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        idApprovalsTreatment = e.CommandArgument.ToString();
        ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanel", "showPanel();", true);
    }

    /// <summary>
    /// Approves each selected movement. For each row it skips locked days and writes an audit
    /// entry. It then either approves directly as admin when the checkbox is ticked, or goes
    /// through the approval chain. Each successful update raises count and adds the employee once
    /// to idsEmployees, which drives the alerts. A failure inside one row is logged and the loop
    /// moves on to the next row.
    /// </summary>
    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
    {
        try
        {
            List<Object> selectedValues = ASPxGridView1.GetSelectedFieldValues("idMoviments");
            if (selectedValues.Count == 0)
            {
                // With nothing selected, the method warns and stops before any database call,
                // recalculation or reload.
                this.ShowAlertBox(Resx.YouHaveToChooseTheDataToApprove, "Warning");
                return;
            }
            else
            {
                int count = 0;
                // Set when any row still needs another approver; it switches the final message to
                // Info and appends a sentence about pending records.
                bool hasRecsNotApproved = false;
                // Distinct employee ids whose records were updated. The Contains check keeps each
                // id once, so an employee with several selected rows gets one set of alerts.
                List<String> idsEmployees = new List<string>();
                foreach (Object value in selectedValues)
                {

                    // The selected key is looked up in the session table that was shown, so
                    // employee and date come from the displayed data; a key with no matching row
                    // is skipped without a message.
                    DataRow[] rows = sessionDataTableApprovals.Select(String.Format("idMoviments = '{0}'", value.ToString()));
                    if (rows.Length > 0)
                    {
                        String idMoviment = value.ToString();
                        String idEmp = rows[0]["idEmployees"].ToString();
                        // The per-row try keeps an exception in one row, such as an employee
                        // lookup that returns no rows, from stopping the rest of the selection.
                        try
                        {
                            DateTime dateTime = Convert.ToDateTime(rows[0]["date"]);

                            // A row is skipped when its day is locked for everyone, or when the
                            // record belongs to the current user and the day is locked to
                            // employees. For example, a supervisor approving their own movement on
                            // an employee-locked day is blocked, while the same day for another
                            // employee is not. ShowAlertBox is called once per skipped row.
                            if (Logic.DbMethods.CheckIfDayIsLocked(idEmp, dateTime) || (idEmp == EmployeeDetails.Employee.IdEmployees.ToString() && Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmp, dateTime)))
                            {
                                this.ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                                continue;
                            }

                            DataTable dtEmployee = Logic.DbMethods.getEmployee(idEmp);
                            // The audit text is built in four languages from one resource key,
                            // using the movement date and the name from the first row of
                            // getEmployee. The DateTime is passed unformatted, so its rendering
                            // follows the resource format and the current culture.
                            string strPT = string.Format(LogicShared.Rm_GetString("DateMovementApprovedForEmployee", "PT"), dateTime, dtEmployee.Rows[0]["name"]);
                            string strEN = string.Format(LogicShared.Rm_GetString("DateMovementApprovedForEmployee", "EN"), dateTime, dtEmployee.Rows[0]["name"]);
                            string strFR = string.Format(LogicShared.Rm_GetString("DateMovementApprovedForEmployee", "FR"), dateTime, dtEmployee.Rows[0]["name"]);
                            string strES = string.Format(LogicShared.Rm_GetString("DateMovementApprovedForEmployee", "ES"), dateTime, dtEmployee.Rows[0]["name"]);

                            // The audit is written before the update is attempted, so it is
                            // recorded even when the chain withholds approval or the update
                            // returns a failure. Every approve handler in this file passes this
                            // same first argument, and every delete handler passes another one.
                            Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", strPT, strEN, strFR, strES, EmployeeDetails.User.IdUsers.ToString(), "Portal");
                            // Admin approval skips CheckApprovedOrNot and AddOrUpdateApprovals and
                            // sets the admin-approved flag directly.
                            if (ASPxCheckBoxAdminApproval.Checked)
                            {
                                // A result of 0 or more counts as success; a negative result
                                // leaves the row uncounted and its employee unalerted.
                                if (Logic.DbMethods.updateMovimentApprovedAdmin(idMoviment, true) >= 0)
                                {
                                    count++;

                                    if (!idsEmployees.Contains(idEmp))
                                    {
                                        idsEmployees.Add(idEmp);
                                    }
                                }
                            }
                            else
                            {
                                // approve stays true for users with the admin-approval flag, so
                                // they approve directly with updateMovimentApproved even when the
                                // checkbox is not ticked.
                                bool approve = true;

                                if (!EmployeeDetails.User.AdminApprovalBool)
                                {
                                    // For other users, CheckApprovedOrNot decides whether this
                                    // approver's action completes the approval, and
                                    // AddOrUpdateApprovals records the decision. A return of -2
                                    // marks the record as needing another approval and skips both
                                    // the update and the tracking check below.
                                    approve = Core.CheckApprovedOrNot("moviments", idMoviment, EmployeeDetails.Employee.IdEmployees.ToString(), idEmp, EmployeeDetails.User.AutomaticApproval, false, true);
                                    int resAdd = Core.AddOrUpdateApprovals("moviments", idMoviment, EmployeeDetails.Employee.IdEmployees.ToString(), idEmp, approve, true);
                                    if (resAdd == -2)
                                    {
                                        hasRecsNotApproved = true;
                                        continue;
                                    }
                                }

                                // approve false leaves the record pending for another approver: it
                                // is flagged for the message but not updated.
                                if (!approve)
                                    hasRecsNotApproved = true;
                                else
                                {
                                    // The normal approved flag is set here, unlike the admin flag
                                    // set by updateMovimentApprovedAdmin in the checkbox branch.
                                    if (Logic.DbMethods.updateMovimentApproved(idMoviment, true) >= 0)
                                    {
                                        count++;

                                        if (!idsEmployees.Contains(idEmp))
                                        {
                                            idsEmployees.Add(idEmp);
                                        }
                                    }

                                }

                            }

                            // Runs for each row that passed the lock check, whether or not the
                            // update succeeded, except rows skipped by a -2 result. The flags are
                            // true, false here and false, true in the delete handler.
                            Core.CheckTrackingRequests(idMoviment, "moviments", idEmp, true, false);
                        }
                        catch (Exception ex)
                        {
                            Shared.Log.Error("", ex);
                        }
                    }
                }

                // Alerts are sent after the loop so each affected employee gets them once. Two
                // alerts with different identifiers go out, each linking to that employee's
                // movements for today's date, not the movement's own date.
                for (int i = 0; i < idsEmployees.Count; i++)
                {
                    Core.needToSendAlert(idsEmployees[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idsEmployees[i] + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Movement, "", -1);

                    Core.needToSendAlert(idsEmployees[i], "9b2888f4-b719-4c9c-9201-3964eab4e3e6", DateTime.Now, "", "", "", "", "", "", Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idsEmployees[i] + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Movement, "", -1);
                }

                // The count shown covers only successful updates. For example, 3 selected rows
                // with 1 locked and 1 left pending by the chain report 1.
                if (hasRecsNotApproved)
                {
                    this.ShowAlertBox(Resx.ApprovalCompletedApprovedM + " " + count.ToString() + " " + Resx.NewSMovementS + Resx.ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval, "Info");
                }
                else
                {
                    this.ShowAlertBox(Resx.ApprovalCompletedApprovedM + " " + count.ToString() + " " + Resx.NewSMovementS, "Success");
                }


                // vérifier si le recalcul est lancé
                if (Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    // Recalculation uses dateEmployeeEdit from session as both start and end, a
                    // single day, whatever the dates of the rows just changed.
                    Core.RecalcData(idEmployee: idEmployeeEdit, startDate: dateEmployeeEdit, endDate: dateEmployeeEdit);

                }
                // The reload re-queries and replaces the session tables, so the grids drop
                // processed rows and later round trips rebind fresh data.
                this.LoadInitData();
            }
        }
        catch (Exception ex) { Shared.Log.Error("", ex); }
    }

    /// <summary>
    /// Marks the selected movements as ignored through setMovimentIgnored. Here the date parsing
    /// and lock check sit outside any per-row try, so an exception there reaches the outer catch.
    /// That ends the whole loop with no message, alerts, recalculation or reload.
    /// </summary>
    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
    {
        try
        {
            // Uses the same grid and key column as movement approval.
            List<Object> selectedValues = ASPxGridView1.GetSelectedFieldValues("idMoviments");
            if (selectedValues.Count == 0)
            {
                this.ShowAlertBox(Resx.YouMustChooseTheDataToDelete, "Warning");
                return;
            }
            else
            {
                int count = 0;
                List<String> idsEmployees = new List<string>();
                foreach (Object value in selectedValues)
                {

                    DataRow[] rows = sessionDataTableApprovals.Select(String.Format("idMoviments = '{0}'", value.ToString()));
                    if (rows.Length > 0)
                    {
                        String idMoviment = value.ToString();
                        String idEmp = rows[0]["idEmployees"].ToString();
                        // The date goes through its string form, which Convert.ToDateTime parses
                        // with the current culture.
                        DateTime dateTime = Convert.ToDateTime(rows[0]["date"].ToString());
                        // Same lock rule as approval: locked for everyone, or locked to employees
                        // when the record is the current user's own.
                        if (Logic.DbMethods.CheckIfDayIsLocked(idEmp, dateTime) || (idEmp == EmployeeDetails.Employee.IdEmployees.ToString() && Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmp, dateTime)))
                        {
                            this.ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                            continue;
                        }


                        // Only the audit is guarded here. If it throws, the error is logged and
                        // the row is still marked ignored below.
                        try
                        {
                            DataTable dtEmployee = Logic.DbMethods.getEmployee(idEmp);

                            // Unlike movement approval, the date is formatted as yyyy-MM-dd before
                            // it goes into the audit text.
                            string strPT = string.Format(LogicShared.Rm_GetString("DateMovimentForEmployee", "PT"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);
                            string strEN = string.Format(LogicShared.Rm_GetString("DateMovimentForEmployee", "EN"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);
                            string strFR = string.Format(LogicShared.Rm_GetString("DateMovimentForEmployee", "FR"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);
                            string strES = string.Format(LogicShared.Rm_GetString("DateMovimentForEmployee", "ES"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);

                            // Delete handlers share this first audit argument, which differs from
                            // the one used by the approve handlers.
                            Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", strPT, strEN, strFR, strES, EmployeeDetails.User.IdUsers.ToString(), "Portal");
                        }
                        catch (Exception ex)
                        {
                            Shared.Log.Error("", ex);
                        }

                        // setMovimentIgnored with true is how movements are removed here; 0 or
                        // more counts as success.
                        if (Logic.DbMethods.setMovimentIgnored(idMoviment, true) >= 0)
                        {
                            count++;
                            if (!idsEmployees.Contains(idEmp))
                            {
                                idsEmployees.Add(idEmp);
                            }
                        }

                        // Called for every row that passed the lock check, with flags false, true,
                        // the reverse of the approval call.
                        Core.CheckTrackingRequests(idMoviment, "moviments", idEmp, false, true);
                    }
                }


                // The same two alert identifiers as approval, sent with the Disapproved text.
                for (int i = 0; i < idsEmployees.Count; i++)
                {
                    Core.needToSendAlert(idsEmployees[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idsEmployees[i] + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Movement, "", -1);

                    Core.needToSendAlert(idsEmployees[i], "9b2888f4-b719-4c9c-9201-3964eab4e3e6", DateTime.Now, "", "", "", "", "", "", Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idsEmployees[i] + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Movement, "", -1);
                }

                // There is no Info variant, since deletion has no approval chain that could leave
                // rows pending.
                this.ShowAlertBox(Resx.ProcessConcludedHaveBeenDeleted + " " + count.ToString() + " " + Resx.Movements, "Success");

                // vérifier si le recalcul est lancé
                if (Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    Core.RecalcData(idEmployee: idEmployeeEdit, startDate: dateEmployeeEdit, endDate: dateEmployeeEdit);

                }
                this.LoadInitData();
            }
        }
        catch (Exception ex) { Shared.Log.Error("", ex); }
    }

    /// <summary>
    /// Approves selected absences, using the justification from the hidden field SendA or a fixed
    /// Portuguese phrase when it is empty. The flow matches movement approval, but there is no
    /// per-row try, so an exception in one row ends processing at the outer catch. It also collects
    /// the reason name of each employee's first counted absence for the alerts.
    /// </summary>
    protected void ASPxButtonApproveSelectedAbsences_Click(object sender, EventArgs e)
    {
        String justification = this.SendA.Value;

        // The default covers null and empty values, not a value made only of spaces.
        if (String.IsNullOrEmpty(justification))
        {
            justification = "Ausência aprovada ";
        }
        try
        {
            // Absence grid keys come from the idAbsences column.
            List<Object> selectedValues = ASPxGridViewAbsences.GetSelectedFieldValues("idAbsences");
            if (selectedValues.Count == 0)
            {
                this.ShowAlertBox(Resx.YouMustChooseTheAbsencesToApprove, "Warning");
                return;
            }
            else
            {
                // reasonsNames is kept parallel to idsEmployees so the alert loop can read both at
                // the same index.
                int count = 0;
                bool hasRecsNotApproved = false;
                List<String> idsEmployees = new List<string>();
                List<string> reasonsNames = new List<string>();
                foreach (Object value in selectedValues)
                {

                    // Absence rows carry idEmployee and idReasons, not the idEmployees column of
                    // the movement and vacation tables.
                    DataRow[] rows = sessionDataTableAbsences.Select(String.Format("idAbsences = '{0}'", value.ToString()));
                    if (rows.Length > 0)
                    {
                        String idAbsence = value.ToString();
                        String idEmp = rows[0]["idEmployee"].ToString();
                        String idReason = rows[0]["idReasons"].ToString();
                        string reasonName = rows[0]["nameReason"].ToString();

                        string starDateStr = rows[0]["startDate"].ToString();
                        string endDateStr = rows[0]["endDate"].ToString();

                        // Only the start date is tested against locks; the end date is kept as
                        // text for the audit.
                        DateTime startDate = Convert.ToDateTime(starDateStr);
                        if (Logic.DbMethods.CheckIfDayIsLocked(idEmp, startDate) || (idEmp == EmployeeDetails.Employee.IdEmployees.ToString() && Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmp, startDate)))
                        {
                            this.ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                            continue;
                        }

                        // If getEmployee returns no rows, the Rows[0] access throws, and with no
                        // per-row try the remaining selection is not processed.
                        DataTable dtEmployee = Logic.DbMethods.getEmployee(idEmp);

                        // Start and end go into the audit as the raw text taken from the row.
                        string strPT = string.Format(LogicShared.Rm_GetString("AbsenceApprovedEmployee", "PT"), starDateStr, endDateStr, dtEmployee.Rows[0]["name"]);
                        string strEN = string.Format(LogicShared.Rm_GetString("AbsenceApprovedEmployee", "EN"), starDateStr, endDateStr, dtEmployee.Rows[0]["name"]);
                        string strFR = string.Format(LogicShared.Rm_GetString("AbsenceApprovedEmployee", "FR"), starDateStr, endDateStr, dtEmployee.Rows[0]["name"]);
                        string strES = string.Format(LogicShared.Rm_GetString("AbsenceApprovedEmployee", "ES"), starDateStr, endDateStr, dtEmployee.Rows[0]["name"]);

                        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", strPT, strEN, strFR, strES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

                        if (ASPxCheckBoxAdminApproval.Checked)
                        {
                            // Admin approval sends the justification and the reason id along with
                            // the approved flag.
                            if (Logic.DbMethods.updateAbsencesApprovedAdmin(idAbsence, true, justification, idReason) >= 0)
                            {
                                count++;

                                if (!idsEmployees.Contains(idEmp))
                                {
                                    idsEmployees.Add(idEmp);
                                    // A reason name is added only with a new employee id, so index
                                    // i in both lists refers to the same employee. It holds the
                                    // reason of that employee's first counted absence: an employee
                                    // with reasons X then Y gets one entry, X.
                                    reasonsNames.Add(reasonName);
                                }
                            }
                        }
                        else
                        {
                            bool approve = true;

                            if (!EmployeeDetails.User.AdminApprovalBool)
                            {
                                // Same approval chain as for movements, with the table name
                                // "absences".
                                approve = Core.CheckApprovedOrNot("absences", idAbsence, EmployeeDetails.Employee.IdEmployees.ToString(), idEmp, EmployeeDetails.User.AutomaticApproval, false, true);
                                int resAdd = Core.AddOrUpdateApprovals("absences", idAbsence, EmployeeDetails.Employee.IdEmployees.ToString(), idEmp, approve, true);
                                if (resAdd == -2)
                                {
                                    hasRecsNotApproved = true;
                                    continue;
                                }
                            }

                            if (!approve)
                                hasRecsNotApproved = true;
                            else
                            {
                                // Direct approval also passes the justification and reason id, as
                                // the admin branch does.
                                if (Logic.DbMethods.updateAbsencesApproved(idAbsence, true, justification, idReason) >= 0)
                                {
                                    count++;

                                    if (!idsEmployees.Contains(idEmp))
                                    {
                                        idsEmployees.Add(idEmp);
                                        reasonsNames.Add(reasonName);
                                    }
                                }

                            }

                        }

                        // Tracking is checked for every row that passed the lock check, except
                        // rows that returned -2.
                        Core.CheckTrackingRequests(idAbsence, "absences", idEmp, true, false);
                    }
                }

                for (int i = 0; i < idsEmployees.Count; i++)
                {
                    // The alert goes to idsEmployees[i] with that employee's collected reason
                    // name, while the link's idEmployee parameter is idEmployeeEdit from session.
                    Core.needToSendAlert(idsEmployees[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Resx.Approved, "AbsencesVacations/FormConsultAbsences.aspx?idEmployee=" + idEmployeeEdit + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Absence, reasonsNames[i], -1);
                    Core.needToSendAlert(idsEmployees[i], "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc", DateTime.Now, "", "", "", "", "", "", Resx.Approved, "AbsencesVacations/FormConsultAbsences.aspx?idEmployee=" + idEmployeeEdit + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Absence, reasonsNames[i], -1);
                }

                if (hasRecsNotApproved)
                {
                    this.ShowAlertBox(Resx.ApprovalCompletedApprovedF + " " + count.ToString() + " " + Resx.NewAbsences + Resx.ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval, "Info");
                }
                else
                {
                    // Uses the feminine approval resource and the absences word, unlike the
                    // movement message.
                    this.ShowAlertBox(Resx.ApprovalCompletedApprovedF + " " + count.ToString() + " " + Resx.NewAbsences, "Success");
                }

                // vérifier si le recalcul est lancé
                if (Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    Core.RecalcData(idEmployee: idEmployeeEdit, startDate: dateEmployeeEdit, endDate: dateEmployeeEdit);

                }
                this.LoadInitData();
            }
        }
        catch (Exception ex) { Shared.Log.Error("", ex); }
    }

    /// <summary>
    /// Deletes the selected absences through deleteEmployeeAbsencesWithJustification using the
    /// SendA text. Unlike approval, no default text is applied, so an empty hidden field is passed
    /// as it is. Reason names are collected under the same first-per-employee rule.
    /// </summary>
    protected void ASPxButtonDeleteSelectedAbsences_Click(object sender, EventArgs e)
    {
        String justification = this.SendA.Value;

        try
        {
            List<Object> selectedValues = ASPxGridViewAbsences.GetSelectedFieldValues("idAbsences");
            if (selectedValues.Count == 0)
            {
                this.ShowAlertBox(Resx.YouMustChooseAbsencesToDelete, "Warning");
                return;
            }
            else
            {
                int count = 0;
                List<String> idsEmployees = new List<string>();
                List<string> reasonsNames = new List<string>();
                foreach (Object value in selectedValues)
                {

                    DataRow[] rows = sessionDataTableAbsences.Select(String.Format("idAbsences = '{0}'", value.ToString()));
                    if (rows.Length > 0)
                    {
                        string idAbs = value.ToString();
                        string idEmp = rows[0]["idEmployee"].ToString();
                        string reasonName = rows[0]["nameReason"].ToString();
                        // startDate is parsed for the lock check, while endDate stays as text.
                        DateTime startDate = Convert.ToDateTime(rows[0]["startDate"]);
                        string endDate = rows[0]["endDate"].ToString();

                        if (Logic.DbMethods.CheckIfDayIsLocked(idEmp, startDate) || (idEmp == EmployeeDetails.Employee.IdEmployees.ToString() && Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmp, startDate)))
                        {
                            this.ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                            continue;
                        }


                        DataTable dtEmployee = Logic.DbMethods.getEmployee(idEmp);

                        // startDate goes in as a DateTime and endDate as text, so the two ends of
                        // the period may be rendered differently in the audit.
                        string strPT = string.Format(LogicShared.Rm_GetString("AbsenceFromToForEmployee", "PT"), startDate, endDate, dtEmployee.Rows[0]["name"]);
                        string strEN = string.Format(LogicShared.Rm_GetString("AbsenceFromToForEmployee", "EN"), startDate, endDate, dtEmployee.Rows[0]["name"]);
                        string strFR = string.Format(LogicShared.Rm_GetString("AbsenceFromToForEmployee", "FR"), startDate, endDate, dtEmployee.Rows[0]["name"]);
                        string strES = string.Format(LogicShared.Rm_GetString("AbsenceFromToForEmployee", "ES"), startDate, endDate, dtEmployee.Rows[0]["name"]);

                        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", strPT, strEN, strFR, strES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

                        // 0 or more counts as success; the justification is forwarded to the
                        // delete call.
                        if (Logic.DbMethods.deleteEmployeeAbsencesWithJustification(idEmp, idAbs, justification) >= 0)
                        {
                            count++;

                            if (!idsEmployees.Contains(idEmp))
                            {
                                idsEmployees.Add(idEmp);
                                reasonsNames.Add(reasonName);
                            }
                        }

                        // Tracking flags false, true mark this as a removal, matching the other
                        // delete handlers.
                        Core.CheckTrackingRequests(idAbs, "absences", idEmp, false, true);
                    }
                }

                for (int i = 0; i < idsEmployees.Count; i++)
                {

                    // As in approval, the recipient is idsEmployees[i], while the link parameter
                    // is idEmployeeEdit.
                    Core.needToSendAlert(idsEmployees[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Resx.Disapproved, "AbsencesVacations/FormConsultAbsences.aspx?idEmployee=" + idEmployeeEdit + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Absence, reasonsNames[i], -1);
                    Core.needToSendAlert(idsEmployees[i], "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc", DateTime.Now, "", "", "", "", "", "", Resx.Disapproved, "AbsencesVacations/FormConsultAbsences.aspx?idEmployee=" + idEmployeeEdit + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Absence, reasonsNames[i], -1);
                }

                // An exclamation mark is appended after the absences word in the message.
                this.ShowAlertBox(Resx.ProcessConcludedHaveBeenDeleted + " " + count.ToString() + " " + Resx.Absences + "!", "Success");

                // vérifier si le recalcul est lancé
                if (Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    Core.RecalcData(idEmployee: idEmployeeEdit, startDate: dateEmployeeEdit, endDate: dateEmployeeEdit);

                }
                this.LoadInitData();
            }
        }
        catch (Exception ex) { Shared.Log.Error("", ex); }
    }

    /// <summary>
    /// Approves selected vacations with the justification from SendB, passed as it is even when
    /// empty. The flow matches absence approval without reason names. Alerts link to the employee's
    /// vacation page for the current year.
    /// </summary>
    protected void ASPxButtonApproveSelectedVacations_Click(object sender, EventArgs e)
    {
        String justification = this.SendB.Value;
        try
        {
            List<Object> selectedValues = ASPxGridViewVacations.GetSelectedFieldValues("idVacations");
            if (selectedValues.Count == 0)
            {
                this.ShowAlertBox(Resx.YouHaveToChooseTheHolidaysToApprove, "Warning");
                return;
            }
            else
            {
                int count = 0;
                bool hasRecsNotApproved = false;
                List<String> idsEmployees = new List<string>();
                foreach (Object value in selectedValues)
                {
                    // Vacation rows use idVacations as key and idEmployees for the employee.
                    DataRow[] rows = sessionDataTableVacations.Select(String.Format("idVacations = '{0}'", value.ToString()));
                    if (rows.Length > 0)
                    {
                        String idVac = value.ToString();
                        String idEmp = rows[0]["idEmployees"].ToString();

                        DateTime startDate = Convert.ToDateTime(rows[0]["startDate"]);
                        string endDate = rows[0]["endDate"].ToString();
                        // Only the start date is tested against locks.
                        if (Logic.DbMethods.CheckIfDayIsLocked(idEmp, startDate) || (idEmp == EmployeeDetails.Employee.IdEmployees.ToString() && Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmp, startDate)))
                        {
                            this.ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                            continue;
                        }

                        DataTable dtEmployee = Logic.DbMethods.getEmployee(idEmp);

                        // startDate is passed as a DateTime and endDate as text.
                        string strPT = string.Format(LogicShared.Rm_GetString("VacationsApprovedEmployee", "PT"), startDate, endDate, dtEmployee.Rows[0]["name"]);
                        string strEN = string.Format(LogicShared.Rm_GetString("VacationsApprovedEmployee", "EN"), startDate, endDate, dtEmployee.Rows[0]["name"]);
                        string strFR = string.Format(LogicShared.Rm_GetString("VacationsApprovedEmployee", "FR"), startDate, endDate, dtEmployee.Rows[0]["name"]);
                        string strES = string.Format(LogicShared.Rm_GetString("VacationsApprovedEmployee", "ES"), startDate, endDate, dtEmployee.Rows[0]["name"]);

                        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", strPT, strEN, strFR, strES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

                        // approve is declared outside the branches because the tracking call below
                        // receives it. It is true for admin approval and for users with the
                        // admin-approval flag, and the chain's result otherwise.
                        bool approve = true;
                        if (ASPxCheckBoxAdminApproval.Checked)
                        {
                            // The admin update takes the justification before the flag, an
                            // argument order that differs from the absence methods.
                            if (Logic.DbMethods.updateVacationsApprovedAdmin(idVac, justification, true) >= 0)
                            {
                                count++;
                                if (!idsEmployees.Contains(idEmp))
                                {
                                    idsEmployees.Add(idEmp);
                                }
                            }
                        }
                        else
                        {
                            if (!EmployeeDetails.User.AdminApprovalBool)
                            {
                                // Same approval chain as for movements, with the table name
                                // "vacations".
                                approve = Core.CheckApprovedOrNot("vacations", idVac, EmployeeDetails.Employee.IdEmployees.ToString(), idEmp, EmployeeDetails.User.AutomaticApproval, false, true);
                                int resAdd = Core.AddOrUpdateApprovals("vacations", idVac, EmployeeDetails.Employee.IdEmployees.ToString(), idEmp, approve, true);
                                if (resAdd == -2)
                                {
                                    hasRecsNotApproved = true;
                                    continue;
                                }
                            }

                            if (!approve)
                                hasRecsNotApproved = true;
                            else
                            {
                                if (Logic.DbMethods.updateVacationsApproved(idVac, justification, true) >= 0)
                                {
                                    count++;
                                    if (!idsEmployees.Contains(idEmp))
                                    {
                                        idsEmployees.Add(idEmp);
                                    }
                                }
                            }

                        }

                        // Vacations pass approve instead of a fixed true, so a vacation left
                        // pending by the chain is passed as false. Rows that returned -2 do not
                        // reach this call.
                        Core.CheckTrackingRequests(idVac, "vacations", idEmp, approve, false);
                    }
                }

                for (int i = 0; i < idsEmployees.Count; i++)
                {
                    // Two alerts per employee, linking to the vacation page filtered by the
                    // current year.
                    Core.needToSendAlert(idsEmployees[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Resx.Approved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idsEmployees[i] + "&year=" + DateTime.Now.Year.ToString(), "", TimeTrackLogic.PortalUrl, Resx.Vacations, "", -1);

                    Core.needToSendAlert(idsEmployees[i], "48dedf33-5a46-4842-a112-01c15a3f46bb", DateTime.Now, "", "", "", "", "", "", Resx.Approved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idsEmployees[i] + "&year=" + DateTime.Now.Year.ToString(), "", TimeTrackLogic.PortalUrl, Resx.Vacations, "", -1);
                }

                if (hasRecsNotApproved)
                {
                    this.ShowAlertBox(Resx.ApprovalCompletedApprovedF + " " + count.ToString() + " " + Resx.NewVacationS + Resx.ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval, "Info");
                }
                else
                {
                    this.ShowAlertBox(Resx.ApprovalCompletedApprovedF + " " + count.ToString() + " " + Resx.NewVacationS, "Success");
                }


                // vérifier si le recalcul est lancé
                if (Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    Core.RecalcData(idEmployee: idEmployeeEdit, startDate: dateEmployeeEdit, endDate: dateEmployeeEdit);

                }
                this.LoadInitData();
            }
        }
        catch (Exception ex) { Shared.Log.Error("", ex); }
    }

    /// <summary>
    /// Deletes selected vacations through deleteEmployeeVacationsWithJustification with the SendB
    /// text. This handler runs no day-lock check before deleting, and it sends three alerts per
    /// affected employee instead of two.
    /// </summary>
    protected void ASPxButtonDeleteSelectedVacations_Click(object sender, EventArgs e)
    {
        String justification = this.SendB.Value;

        try
        {
            List<Object> selectedValues = ASPxGridViewVacations.GetSelectedFieldValues("idVacations");
            if (selectedValues.Count == 0)
            {
                this.ShowAlertBox(Resx.YouHaveToChooseTheHolidaysToEliminate, "Warning");
                return;
            }
            else
            {
                int count = 0;
                List<String> idsEmployees = new List<string>();
                foreach (Object value in selectedValues)
                {

                    DataRow[] rows = sessionDataTableVacations.Select(String.Format("idVacations = '{0}'", value.ToString()));
                    if (rows.Length > 0)
                    {
                        String idVac = value.ToString();
                        String idEmp = rows[0]["idEmployees"].ToString();
                        // Both dates stay as text from the row and go into the audit as they are.
                        string start = rows[0]["startDate"].ToString();
                        string end = rows[0]["endDate"].ToString();

                        DataTable dtEmployee = Logic.DbMethods.getEmployee(idEmp);

                        string strPT = string.Format(LogicShared.Rm_GetString("VacationsToEmployee", "PT"), start, end, dtEmployee.Rows[0]["name"]);
                        string strEN = string.Format(LogicShared.Rm_GetString("VacationsToEmployee", "EN"), start, end, dtEmployee.Rows[0]["name"]);
                        string strFR = string.Format(LogicShared.Rm_GetString("VacationsToEmployee", "FR"), start, end, dtEmployee.Rows[0]["name"]);
                        string strES = string.Format(LogicShared.Rm_GetString("VacationsToEmployee", "ES"), start, end, dtEmployee.Rows[0]["name"]);

                        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", strPT, strEN, strFR, strES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

                        // 0 or more counts as success and adds the employee once for alerts.
                        if (Logic.DbMethods.deleteEmployeeVacationsWithJustification(idEmp, idVac, justification) >= 0)
                        {
                            count++;
                            if (!idsEmployees.Contains(idEmp))
                            {
                                idsEmployees.Add(idEmp);
                            }
                        }

                        // Runs for every row found in the session table, whether or not the delete
                        // succeeded.
                        Core.CheckTrackingRequests(idVac, "vacations", idEmp, false, true);
                    }
                }

                for (int i = 0; i < idsEmployees.Count; i++)
                {
                    Core.needToSendAlert(idsEmployees[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idsEmployees[i] + "&year=" + DateTime.Now.Year.ToString(), "", TimeTrackLogic.PortalUrl, Resx.Vacations, "", -1);

                    Core.needToSendAlert(idsEmployees[i], "48dedf33-5a46-4842-a112-01c15a3f46bb", DateTime.Now, "", "", "", "", "", "", Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idsEmployees[i] + "&year=" + DateTime.Now.Year.ToString(), "", TimeTrackLogic.PortalUrl, Resx.Vacations, "", -1);

                    // A third alert identifier is sent only when vacations are deleted.
                    Core.needToSendAlert(idsEmployees[i], "08d8268f-7d1f-4cc5-9380-0238302a9f21", DateTime.Now, "", "", "", "", "", "", Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idsEmployees[i] + "&year=" + DateTime.Now.Year.ToString(), "", TimeTrackLogic.PortalUrl, Resx.Vacations, "", -1);
                }

                this.ShowAlertBox(Resx.ProcessConcludedHaveBeenDeleted + " " + count.ToString() + " " + Resx.Vacations + "!", "Success");

                // vérifier si le recalcul est lancé
                if (Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    Core.RecalcData(idEmployee: idEmployeeEdit, startDate: dateEmployeeEdit, endDate: dateEmployeeEdit);

                }
                this.LoadInitData();
            }
        }
        catch (Exception ex) { Shared.Log.Error("", ex); }
    }

    /// <summary>
    /// Writes every overtime row in the session table to the database, not only the edited ones. It
    /// audits the rows whose approval, compensation, fundament or notes differ from the row's
    /// original version. AcceptChanges after each write makes the current values the new original,
    /// so a second save with no edits audits nothing. An exception stops the loop: rows already
    /// written stay saved and accepted, and an error box is shown.
    /// </summary>
    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        try
        {
            // A null or empty table shows an error and makes no database call.
            if (sessionDataTableExtraHours == null || sessionDataTableExtraHours.Rows.Count == 0)
            {
                this.ShowAlertBox(Resx.ThereIsNoDataToSave, "Error");
                return;
            }

            for (int i = 0; i < sessionDataTableExtraHours.Rows.Count; i++)
            {
                string idWorkresume = sessionDataTableExtraHours.Rows[i]["idWorkResume"].ToString();

                bool val = false;
                // DBNull, or any value Convert.ToBoolean cannot read, becomes false, so an unset
                // approval is saved as not approved.
                try { val = Convert.ToBoolean(sessionDataTableExtraHours.Rows[i]["extraHoursAproved"]); } catch { val = false; }

                // These current values, after edits by RowUpdating, are both compared and saved.
                string validationObs = sessionDataTableExtraHours.Rows[i]["validationObs"].ToString();
                string compensation = sessionDataTableExtraHours.Rows[i]["compensation"].ToString();
                string fundament = sessionDataTableExtraHours.Rows[i]["fundament"].ToString();

                // The previous values are read from the original version of the session row by
                // idWorkResume and compared with the current values. A row appears in the audit
                // only when one of the four fields differs.
                DataRow[] rows = sessionDataTableExtraHours.Select(string.Format("idWorkResume = '{0}'", idWorkresume));
                // If two rows share an idWorkResume, rows[0] is the first of them, so the
                // comparison uses that row's versions.
                if (rows.Length > 0)
                {
                    // Variáveis para armazenar as diferenças em cada idioma
                    string diferencaPT = "";
                    string diferencaEN = "";
                    string diferencaFR = "";
                    string diferencaES = "";

                    // A row that has an Original version keeps there the values from before the
                    // last AcceptChanges, while RowUpdating changes only the Current version. A
                    // row without one compares current with current and finds no difference.
                    DataRowVersion lastVersion = rows[0].HasVersion(DataRowVersion.Original) ? DataRowVersion.Original : DataRowVersion.Current;

                    bool lastVal = false;
                    // The same false fallback as for the current value, so DBNull against false is
                    // not a change.
                    try { lastVal = Convert.ToBoolean(rows[0]["extraHoursAproved", lastVersion]); } catch { lastVal = false; }

                    string lastValidationObs = rows[0]["validationObs", lastVersion].ToString();
                    string lastCompensation = rows[0]["compensation", lastVersion].ToString();
                    string lastFundament = rows[0]["fundament", lastVersion].ToString();

                    // Comparar e detectar mudanças
                    if (lastVal != val)
                    {
                        // Ajustando os valores para exibir "Aprovado" ou "Não Aprovado"
                        string lastStrPT = lastVal ? LogicShared.Rm_GetString("Approved", "PT") : LogicShared.Rm_GetString("NotApproved", "PT");
                        string lastStrEN = lastVal ? LogicShared.Rm_GetString("Approved", "EN") : LogicShared.Rm_GetString("NotApproved", "EN");
                        string lastStrFR = lastVal ? LogicShared.Rm_GetString("Approved", "FR") : LogicShared.Rm_GetString("NotApproved", "FR");
                        string lastStrES = lastVal ? LogicShared.Rm_GetString("Approved", "ES") : LogicShared.Rm_GetString("NotApproved", "ES");

                        // Each boolean becomes the localized Approved or NotApproved word. For
                        // example, a change from false to true records the old-new pair
                        // NotApproved and Approved in each language.
                        string strPT = val ? LogicShared.Rm_GetString("Approved", "PT") : LogicShared.Rm_GetString("NotApproved", "PT");
                        string strEN = val ? LogicShared.Rm_GetString("Approved", "EN") : LogicShared.Rm_GetString("NotApproved", "EN");
                        string strFR = val ? LogicShared.Rm_GetString("Approved", "FR") : LogicShared.Rm_GetString("NotApproved", "FR");
                        string strES = val ? LogicShared.Rm_GetString("Approved", "ES") : LogicShared.Rm_GetString("NotApproved", "ES");

                        // Concatenando as mudanças para cada idioma
                        diferencaPT += string.Format(LogicShared.Rm_GetString("ApprovalOldValueNewValue", "PT"), lastStrPT, strPT);
                        diferencaEN += string.Format(LogicShared.Rm_GetString("ApprovalOldValueNewValue", "EN"), lastStrEN, strEN);
                        diferencaFR += string.Format(LogicShared.Rm_GetString("ApprovalOldValueNewValue", "FR"), lastStrFR, strFR);
                        diferencaES += string.Format(LogicShared.Rm_GetString("ApprovalOldValueNewValue", "ES"), lastStrES, strES);
                    }

                    // Comparisons are ordinal and case sensitive, so a change of letter case alone
                    // counts. Differences are appended in the order approval, compensation,
                    // fundament, notes.
                    if (lastCompensation != compensation)
                    {
                        diferencaPT += string.Format(LogicShared.Rm_GetString("CompensantionOldValueNewValue", "PT"), lastCompensation, compensation);
                        diferencaEN += string.Format(LogicShared.Rm_GetString("CompensantionOldValueNewValue", "EN"), lastCompensation, compensation);
                        diferencaFR += string.Format(LogicShared.Rm_GetString("CompensantionOldValueNewValue", "FR"), lastCompensation, compensation);
                        diferencaES += string.Format(LogicShared.Rm_GetString("CompensantionOldValueNewValue", "ES"), lastCompensation, compensation);
                    }

                    if (lastFundament != fundament)
                    {
                        // Fundament changes use their own resource key with old and new text.
                        diferencaPT += string.Format(LogicShared.Rm_GetString("FundamentOldValueNewValue", "PT"), lastFundament, fundament);
                        diferencaEN += string.Format(LogicShared.Rm_GetString("FundamentOldValueNewValue", "EN"), lastFundament, fundament);
                        diferencaFR += string.Format(LogicShared.Rm_GetString("FundamentOldValueNewValue", "FR"), lastFundament, fundament);
                        diferencaES += string.Format(LogicShared.Rm_GetString("FundamentOldValueNewValue", "ES"), lastFundament, fundament);
                    }

                    if (lastValidationObs != validationObs)
                    {
                        // The notes field is validationObs; its old and new text go into the notes
                        // resource.
                        diferencaPT += string.Format(LogicShared.Rm_GetString("NotesOldValueNewValue", "PT"), lastValidationObs, validationObs);
                        diferencaEN += string.Format(LogicShared.Rm_GetString("NotesOldValueNewValue", "EN"), lastValidationObs, validationObs);
                        diferencaFR += string.Format(LogicShared.Rm_GetString("NotesOldValueNewValue", "FR"), lastValidationObs, validationObs);
                        diferencaES += string.Format(LogicShared.Rm_GetString("NotesOldValueNewValue", "ES"), lastValidationObs, validationObs);
                    }

                    // Se houver diferenças, traduz e loga as alterações
                    if (diferencaPT != "")
                    {
                        // Only diferencaPT is tested, because all four strings are built under the
                        // same conditions. The employee appears as number and name joined by a
                        // dash, and the day as yyyy-MM-dd.
                        string strPT = string.Format(LogicShared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "PT"),
                            sessionDataTableExtraHours.Rows[i]["number"].ToString() + " - " + sessionDataTableExtraHours.Rows[i]["name"].ToString(),
                            Convert.ToDateTime(sessionDataTableExtraHours.Rows[i]["date"]).ToString("yyyy-MM-dd"), diferencaPT);
                        string strEN = string.Format(LogicShared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "EN"),
                            sessionDataTableExtraHours.Rows[i]["number"].ToString() + " - " + sessionDataTableExtraHours.Rows[i]["name"].ToString(),
                            Convert.ToDateTime(sessionDataTableExtraHours.Rows[i]["date"]).ToString("yyyy-MM-dd"), diferencaEN);
                        string strFR = string.Format(LogicShared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "FR"),
                            sessionDataTableExtraHours.Rows[i]["number"].ToString() + " - " + sessionDataTableExtraHours.Rows[i]["name"].ToString(),
                            Convert.ToDateTime(sessionDataTableExtraHours.Rows[i]["date"]).ToString("yyyy-MM-dd"), diferencaFR);
                        string strES = string.Format(LogicShared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "ES"),
                            sessionDataTableExtraHours.Rows[i]["number"].ToString() + " - " + sessionDataTableExtraHours.Rows[i]["name"].ToString(),
                            Convert.ToDateTime(sessionDataTableExtraHours.Rows[i]["date"]).ToString("yyyy-MM-dd"), diferencaES);

                        // This audit uses a first argument of its own, different from both the
                        // approve and delete handlers.
                        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", strPT, strEN, strFR, strES, EmployeeDetails.User.IdUsers.ToString(), "Portal");
                    }
                }

                // The write happens for every row, changed or not, and its result is not checked.
                // AcceptChanges then clears the row's change state so the next save compares
                // against these values.
                Logic.DbMethods.changeWorkResumeExtraHoursApprovedAndComents(idWorkresume, val, validationObs, compensation, fundament);
                sessionDataTableExtraHours.Rows[i].AcceptChanges();
            }


            this.ShowAlertBox(Resx.DataSavedSuccessfully, "Success");
        }
        catch (Exception ex)
        {
            // The message and exception are logged, and the user sees a generic error box.
            Shared.Log.Error("Error: " + ex.Message, ex);
            this.ShowAlertBox(Resx.ErrorSavingData, "Error");
        }
    }

    /// <summary>
    /// Approves selected package-hours rows through UpdateHoursPackageResumeApproved. There is no
    /// approval chain, admin checkbox, tracking check or alert. Each row has its own try, so a
    /// failure skips only that row.
    /// </summary>
    protected void ASPxButtonApproveSelectedPackageHours_Click(object sender, EventArgs e)
    {
        try
        {
            List<Object> selectedValues = ASPxGridViewPackageHours.GetSelectedFieldValues("idHoursPackageResume");
            if (selectedValues.Count == 0)
            {
                this.ShowAlertBox(Resx.YouHaveToChooseTheDataToApprove, "Warning");
                return;
            }
            else
            {
                int count = 0;
                foreach (Object value in selectedValues)
                {

                    // Package rows use idHoursPackageResume as key and idEmployee for the
                    // employee.
                    DataRow[] rows = sessionDataTablePackageHours.Select(String.Format("idHoursPackageResume = '{0}'", value.ToString()));
                    if (rows.Length > 0)
                    {
                        String idResume = value.ToString();
                        String idEmp = rows[0]["idEmployee"].ToString();
                        try
                        {

                            DateTime dateTime = Convert.ToDateTime(rows[0]["date"]);

                            // Same lock rule as the other handlers, applied to the row's date.
                            if (Logic.DbMethods.CheckIfDayIsLocked(idEmp, dateTime) || (idEmp == EmployeeDetails.Employee.IdEmployees.ToString() && Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmp, dateTime)))
                            {
                                this.ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                                continue;
                            }


                            DataTable dtEmployee = Logic.DbMethods.getEmployee(idEmp);

                            // Date formatted as yyyy-MM-dd in the audit text.
                            string strPT = string.Format(LogicShared.Rm_GetString("PackageHoursApprovedEmployee", "PT"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);
                            string strEN = string.Format(LogicShared.Rm_GetString("PackageHoursApprovedEmployee", "EN"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);
                            string strFR = string.Format(LogicShared.Rm_GetString("PackageHoursApprovedEmployee", "FR"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);
                            string strES = string.Format(LogicShared.Rm_GetString("PackageHoursApprovedEmployee", "ES"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);

                            Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", strPT, strEN, strFR, strES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

                            // The last argument is a fixed identifier. The delete handler calls
                            // this same method with the same true flag and a different fixed
                            // identifier.
                            if (Logic.DbMethods.UpdateHoursPackageResumeApproved(idResume, idEmp, dateTime, true, "28e78659-e182-484f-9a16-3db0aaffd012") >= 0)
                            {
                                count++;
                            }
                        }
                        catch (Exception ex)
                        {
                            Shared.Log.Error("", ex);
                        }
                    }
                }

                // Always reported as Success, since no row can be left pending here.
                this.ShowAlertBox(Resx.ApprovalCompletedApprovedM + " " + count.ToString() + " " + Resx.NewRegistrationS, "Success");

                // verificar se o recalculo está lançado
                if (Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    // Same single-day recalculation from session as the other handlers.
                    Core.RecalcData(idEmployee: idEmployeeEdit, startDate: dateEmployeeEdit, endDate: dateEmployeeEdit);
                }

                this.LoadInitData();

            }
        }
        catch (Exception ex) { Shared.Log.Error("", ex); }
    }

    /// <summary>
    /// Mirrors the package approval handler, with the delete message and the delete handlers' audit
    /// first argument, plus its own final identifier in the update call.
    /// </summary>
    protected void ASPxButtonDeleteSelectedPackageHours_Click(object sender, EventArgs e)
    {
        try
        {
            List<Object> selectedValues = ASPxGridViewPackageHours.GetSelectedFieldValues("idHoursPackageResume");
            if (selectedValues.Count == 0)
            {
                this.ShowAlertBox(Resx.YouMustChooseTheDataToDelete, "Warning");
                return;
            }
            else
            {
                int count = 0;
                foreach (Object value in selectedValues)
                {

                    DataRow[] rows = sessionDataTablePackageHours.Select(String.Format("idHoursPackageResume = '{0}'", value.ToString()));
                    if (rows.Length > 0)
                    {
                        String idResume = value.ToString();
                        String idEmp = rows[0]["idEmployee"].ToString();
                        try
                        {

                            DateTime dateTime = Convert.ToDateTime(rows[0]["date"]);

                            if (Logic.DbMethods.CheckIfDayIsLocked(idEmp, dateTime) || (idEmp == EmployeeDetails.Employee.IdEmployees.ToString() && Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmp, dateTime)))
                            {
                                this.ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                                continue;
                            }


                            DataTable dtEmployee = Logic.DbMethods.getEmployee(idEmp);

                            // The audit text uses the same resource key as package approval; only
                            // the audit first argument differs.
                            string strPT = string.Format(LogicShared.Rm_GetString("PackageHoursApprovedEmployee", "PT"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);
                            string strEN = string.Format(LogicShared.Rm_GetString("PackageHoursApprovedEmployee", "EN"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);
                            string strFR = string.Format(LogicShared.Rm_GetString("PackageHoursApprovedEmployee", "FR"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);
                            string strES = string.Format(LogicShared.Rm_GetString("PackageHoursApprovedEmployee", "ES"), dateTime.ToString("yyyy-MM-dd"), dtEmployee.Rows[0]["name"]);

                            Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", strPT, strEN, strFR, strES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

                            // Removal goes through the same update method as approval, told apart
                            // only by the final identifier; 0 or more counts as success.
                            if (Logic.DbMethods.UpdateHoursPackageResumeApproved(idResume, idEmp, dateTime, true, "68ede2c3-9336-47dd-96c3-5f966c6eca6e") >= 0)
                            {
                                count++;
                            }
                        }
                        catch (Exception ex)
                        {
                            Shared.Log.Error("", ex);
                        }
                    }
                }

                // count covers only successful calls; locked and failed rows are left out.
                this.ShowAlertBox(Resx.ProcessConcludedHaveBeenDeleted + " " + count.ToString() + " " + Resx.Data, "Success");

                // vérifier si le recalcul est lançé
                if (Logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    Core.RecalcData(idEmployee: idEmployeeEdit, startDate: dateEmployeeEdit, endDate: dateEmployeeEdit);

                }
                this.LoadInitData();
            }
        }
        catch (Exception ex) { Shared.Log.Error("", ex); }
    }


    /// <summary>
    /// Handles the overtime grid's inline edit without writing to the database. The edit is
    /// cancelled in the grid and the new values are copied into the session table, to be saved
    /// later by ButtonSave_Click. Rows are matched by date text and extraHours text, not by key,
    /// and every matching row is updated.
    /// </summary>
    protected void ASPxGridViewExtraHours_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        // Setting e.Cancel stops the grid's own update and CancelEdit closes the editor; the
        // change then lives only in the session table.
        ASPxGridViewExtraHours.CancelEdit();
        e.Cancel = true;

        for (int i = 0; i < sessionDataTableExtraHours.Rows.Count; i++)
        {
            // The date is compared by the text before the first space on both sides. For example,
            // "D 00:00:00" is compared as "D", so the result depends on the current culture's date
            // format.
            if (sessionDataTableExtraHours.Rows[i]["date"].ToString().Split(' ')[0] == e.NewValues["date"].ToString().Split(' ')[0] &&
                sessionDataTableExtraHours.Rows[i]["extraHours"].ToString() == e.NewValues["extraHours"].ToString())
            {
                // Convert.ToBoolean of a null value gives false.
                sessionDataTableExtraHours.Rows[i]["extraHoursAproved"] = Convert.ToBoolean(e.NewValues["extraHoursAproved"]);

                // A null new value is stored as empty text. An original DBNull also reads as empty
                // text in ButtonSave_Click, so leaving an empty field empty produces no audit
                // entry.
                if (e.NewValues["compensation"] == null)
                {
                    sessionDataTableExtraHours.Rows[i]["compensation"] = "";
                }
                else
                {
                    sessionDataTableExtraHours.Rows[i]["compensation"] = e.NewValues["compensation"].ToString();
                }

                // Same empty-text rule for fundament.
                if (e.NewValues["fundament"] == null)
                {
                    sessionDataTableExtraHours.Rows[i]["fundament"] = "";
                }
                else
                {
                    sessionDataTableExtraHours.Rows[i]["fundament"] = e.NewValues["fundament"].ToString();
                }

                // Same empty-text rule for the notes field.
                if (e.NewValues["validationObs"] == null)
                {
                    sessionDataTableExtraHours.Rows[i]["validationObs"] = "";
                }
                else
                {
                    sessionDataTableExtraHours.Rows[i]["validationObs"] = e.NewValues["validationObs"].ToString();
                }
            }
        }
    }
}
