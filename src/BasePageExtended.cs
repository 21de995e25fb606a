/*
 * Provides a shared base for portal pages, built on BasePage. It covers the login and permission
 * gate, audit records written in four languages, grid captions and permission-driven column and
 * button visibility, Excel/PDF export, tree selection, refreshing cached employee, department and
 * cost-center lists, toast alerts, thread culture, required-field checks and brand resolution.
 * LoadTimeTrack must run first. It builds the inherited TimeTrackLogic, checks the licence, loads
 * parameters and sets languageSession, which SetLanguage later turns into a thread culture. Nearly
 * every other method dereferences TimeTrackLogic.Logic and its EmployeeDetails, so they assume
 * that setup has run and a user is logged in. ValidateUserAccess is the check that sends a user
 * without that state to the login page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataLayer;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.Web.Data;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils.Enums;
using time.track.utils;
using TimeLogic;
using static time.track.logic.Utils;
using static time.track.logic.Parameters;
using static time.track.logic.Resources.Localization.Resx;
using Resx = time.track.logic.Resources.Localization.Resx;
using Shared = time.track.logic.Shared;

/// <summary>
/// Page base class whose helpers share the inherited TimeTrackLogic, languageSession and tempPath
/// members instead of holding their own state.
/// </summary>
public class BasePageExtended : BasePage
{
    /// <summary>
    /// Unload handler for update panels: it re-registers the sending panel with the page's
    /// ScriptManager. The sender must be an UpdatePanel or the cast throws InvalidCastException.
    /// </summary>
    protected void UpdatePanel_Unload(object sender, EventArgs e)
    {
        RegisterUpdatePanel((UpdatePanel)sender);
    }

    protected void RegisterUpdatePanel(UpdatePanel panel)
    {
        // Reflection looks up ScriptManager's non-public explicit interface method by its full
        // qualified name. If the lookup returns null, the ?. makes the whole call do nothing.
        typeof(ScriptManager).GetMethod(
                "System.Web.UI.IScriptManagerInternal.RegisterUpdatePanel",
                BindingFlags.NonPublic | BindingFlags.Instance)
            ?.Invoke(ScriptManager.GetCurrent(Page), new object[] { panel });
    }

    #region ValidateUserAccess

    /// <summary>
    /// Returns false after it has redirected or shown an alert, so callers should stop their own
    /// page setup when they get false. The session check runs on every request. The function and
    /// module checks run only on the first GET.
    /// </summary>
    protected internal bool ValidateUserAccess(Guid? requiredOid = null, bool? module = null)
    {
        // The || chain is evaluated left to right. It stops at the first missing link, so
        // EmployeeDetails is never read when TimeTrackLogic or Logic is null. A brand-new session
        // is treated the same as a missing login.
        if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null ||
            Session == null || Session.IsNewSession)
        {
            // RedirectToLoginN does not abort the thread, so the explicit return false is what
            // stops this method.
            RedirectToLoginN();
            return false;
        }

        // Postbacks and callbacks skip these checks, because the page already passed them on its
        // initial load.
        if (!IsCallback && !IsPostBack)
        {
            // A null requiredOid means the page needs no function permission. Otherwise the user's
            // function list must contain that id.
            if (requiredOid != null && !TimeTrackLogic.Logic.FunctionExists((Guid)requiredOid))
            {
                // A non-empty location gives the toast a 2000 ms timer, after which the browser is
                // sent to the user's HomeUrl.
                ShowAlertBox(YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return false;
            }

            // The module flag works in three states. Null means no module requirement, true
            // passes, and only an explicit false blocks the page.
            if (module != null && !module.Value)
            {
                ShowAlertBox(ModuleNotPurchased, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return false;
            }
        }

        return true;
    }

    #endregion

    #region Add Audit

    /// <summary>
    /// Formats the "ViewPage" template in each language with the localised page name, for example
    /// the PT template filled with the PT text for pageKey. It stores one audit row holding all
    /// four texts and then logs the requested path.
    /// </summary>
    protected void AddViewPageAudit(string pageKey)
    {
        string messagePT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString(pageKey, "PT"));
        string messageEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString(pageKey, "EN"));
        string messageFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString(pageKey, "FR"));
        string messageES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString(pageKey, "ES"));

        // This audit-type id string is the same one AddConsultReportAudit passes. The user id goes
        // in as a string and the source tag is "Portal".
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePT, messageEN, messageFR,
            messageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        // SaveLog receives only the absolute path, without the query string.
        SaveLog(Request.Url.AbsolutePath);
    }

    /// <summary>
    /// Nothing is audited when the tree selection is empty. If the selection holds only
    /// departments, the audit is still written with an empty employee list.
    /// </summary>
    public void AddConsultReportAudit(string pageKey, DateTime startDate, DateTime endDate)
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.TreeEmployeesSelectedList.Count > 0)
        {
            // Only Employee nodes are kept. Department or other node types in the selection do not
            // add numbers.
            var employees = TimeTrackLogic.Logic.EmployeeDetails.TreeEmployeesSelectedList
                .Where(item => item.Type == TreeChildType.Employee);
            // Numbers are joined with a comma and a space, so employees 12 and 34 become "12, 34".
            string employeesNumbers = string.Join(", ", employees.Select(item => item.Number));

            // Only argsPT is supplied, so AddSystemAudit reuses these three values for the EN, FR
            // and ES texts.
            AddSystemAudit(pageKey, "4a6e396f-1d89-4f5d-b315-097aa408b859",
                TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                new object[] { employeesNumbers, SharedUtils.DateTimeToStringOnlyDate(startDate), SharedUtils.DateTimeToStringOnlyDate(endDate) });
        }
    }

    /// <summary>
    /// Writes one audit row holding the same resource message rendered in PT, EN, FR and ES. Each
    /// template's placeholders must not exceed the number of arguments, or string.Format throws
    /// FormatException.
    /// </summary>
    protected void AddSystemAudit(string resourceKey, string auditType, string userId,
        object[] argsPT = null, object[] argsEN = null, object[] argsFR = null, object[] argsES = null)
    {
        // A null PT argument list becomes an empty array. The template then has to contain no
        // placeholders.
        argsPT = argsPT ?? Array.Empty<object>();
        // Each missing per-language list falls back to the PT list. Language-neutral values such
        // as numbers and dates therefore only need passing once.
        argsEN = argsEN ?? argsPT;
        argsFR = argsFR ?? argsPT;
        argsES = argsES ?? argsPT;

        // The local function captures resourceKey, so every language is formatted from the same
        // key.
        string GenerateDescription(string culture, object[] args)
        {
            return string.Format(Shared.Rm_GetString(resourceKey, culture), args);
        }

        string messagePT = GenerateDescription("PT", argsPT);
        string messageEN = GenerateDescription("EN", argsEN);
        string messageFR = GenerateDescription("FR", argsFR);
        string messageES = GenerateDescription("ES", argsES);

        // The caller's audit type and user id go through unchanged, and the source is fixed to
        // "Portal".
        TimeTrackLogic.Logic.Core.addSystemAudit(auditType, messagePT, messageEN, messageFR, messageES, userId, "Portal");
    }

    #endregion

    #region GridView

    /// <summary>
    /// Applies localised texts to the grid's group panel, empty-data row, delete confirmation,
    /// loading panel, pager and New button. It then sets column captions and permission-based
    /// visibility. Any permission id left null leaves the matching columns and buttons as the
    /// markup defined them.
    /// </summary>
    protected internal void ConfigureGridResources(ASPxGridView gridView, Guid? editOid = null, Guid? deleteOid = null,
        Guid? addOid = null, Guid? approveOid = null)
    {
        gridView.SettingsText.GroupPanel = GroupColumns;
        gridView.SettingsText.EmptyDataRow = NoData;
        gridView.SettingsText.ConfirmDelete = AreYouSureYouWantToDeleteTheSelectedRecord;
        gridView.SettingsLoadingPanel.Text = Refresh;
        gridView.SettingsPager.AllButton.Text = AllF;
        gridView.SettingsPager.Summary.AllPagesText = Page02Records;
        gridView.SettingsPager.NextPageButton.Text = Next;
        gridView.SettingsPager.PrevPageButton.Text = Previous;
        gridView.SettingsCommandButton.NewButton.Text = New;

        // Texts go first and column work second. Both act only on this gridView instance.
        UpdateGridViewColumnsCaptions(gridView, editOid, deleteOid, addOid, approveOid);
    }

    /// <summary>
    /// Maps each column's Name (not its field name) to a localised caption. The same pass applies
    /// visibility rules driven by function permissions and parameter flags. Columns whose name is
    /// not a key keep their designer caption.
    /// </summary>
    private void UpdateGridViewColumnsCaptions(ASPxGridView gridView, Guid? editOid = null,
        Guid? deleteOid = null, Guid? addOid = null, Guid? approveOid = null)
    {
        // The dictionary is rebuilt on every call and compared case-insensitively. Entries written
        // with capitals, such as "newValue" or "NumberOfHours", therefore still match lowercased
        // names. Several aliases can share one caption: "department" and "depname" both give
        // Department.
        var captions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "edit", Edit },
            { "editar", Edit },
            { "delete", Delete },
            { "apagar", Delete },
            { "enabledisable", EnableDisable },
            { "approvereject", ApproveReject },
            { "number", Number },
            { "department", Department },
            { "depname", Department },
            { "name", Name },
            { "emplname", Name },
            { "reason", Reason },
            { "initials", Initials },
            { "phone", Phone },
            { "mobile", Mobile },
            { "email", Email },
            { "city", City },
            { "profilename", MonthlyPlan },
            { "rhemployeenumber", ErpCode },
            { "costcenter", CostCenter },
            { "description", Description },
            { "code", Code },
            { "factor", Factor },
            { "numberhours", NumberHours },
            { "defaultduration", Duration },
            { "duration", Duration },
            { "nameapprovals", WhoApproved },
            { "nameapprovalsabsences", WhoApproved },
            { "nameapprovalsvacations", WhoApproved },
            { "nameapprovalsmovements", WhoApproved },
            { "typeoftracking", Resx.Type },
            { "approvedrejected", AprovedRejected },
            { "nameemployeeapprove", NameApprover },
            { "nameemployeeswhomadetherequest", NameOfThoseWhoPlacedTheRequest },
            { "deleted", Deleted },
            { "nameemployeedeleted", NameEliminator },
            { "notes", Notes },
            { "approved", Approved },
            { "comments", Comments },
            { "approvedbysuperior", Approve },
            { "namereason", Reason },
            { "numberdays", Days },
            { "hours", Hours },
            { "minutes", Minutes },
            { "alterarestado", Approve },
            { "year", Year },
            { "older", NumberOfDays },
            { "date", Date },
            { "mtname", MovementType },
            { "movementtype", MovementType },
            { "movementdirection", MovementDirection },
            { "details", Details },
            { "expectedhours", ExpectedHours },
            { "efectivehours", EffectiveHours },
            { "late", Delay },
            { "extrahoursoriginalvalue", ExtraHours },
            { "extrahoursvalue", ExtraHours },
            { "extrahours", ExtraHours },
            { "extrahoursapproved", Approved },
            { "extrahoursmanualvalue", ExtraHours + " " + Guide },
            { "packagehoursbalancedayoriginal", PackageHours },
            { "packagehoursbalancedaymanual", ManualPackageHours },
            { "absenceinfo", AbsenceInfo },
            { "absences", Absences },
            { "vacations", Vacations },
            { "movements", Movements },
            { "approvals", Approvals },
            { "closed", Resx.Validate },
            { "packagehoursapprove", Approve },
            { "portalhideextrahours", ExtraHours },
            { "isonvacancies", OnVacation },
            { "isonabsences", InAbsence },
            { "changedschedule", ChangedSchedule },
            { "isento", Free },
            { "minworkhours", ExpectedHours },
            { "efectiveworkhours", EffectiveHours },
            { "latetime", DelayTime },
            { "fault", MissedWork },
            { "expectedbreakhours", ExpectedTimeOfPause },
            { "breakhours", PauseTime },
            { "nottratedexceptions", ContainsExceptions },
            { "streetname", Address },
            { "machine", Machine },
            { "ndiasmarcados", MarkedDays },
            { "totaldias", TotalDays },
            { "app", Approved },
            { "val/app", ValidateApprove },
            { "verdetalhes", SeeDetails },
            { "justificationname", Name },
            { "download", Download },
            { "emailstosend", Email },
            { "subjectosend", Subject },
            { "bodytosend", Body },
            { "datesend", AlertsSendDate },
            { "activetext", Active },
            { "time", Hour },
            { "justification", Justification },
            { "coordinates", Resx.Coordinates },
            { "zone", Zone },
            { "day", Day },
            { "month", Month },
            { "fixed", Fixed },
            { "halfday", HalfDay },
            { "shedulename", Schedule },
            { "tothoursscales", ExpectedHours },
            { "nhorasefe", EffectiveHours },
            { "justfunc", Info },
            { "terminal", Terminal },
            { "closedtoemployees", ValidatedForEmployeesAbbreviation },
            { "workcode", Task },
            { "extrahourstodisplay", ExtraHours },
            { "compensation", Compensation },
            { "fundament", Fundament },
            { "validationobs", Observations },
            { "hesp", ExpectedHours },
            { "hrea", EffectiveHours },
            { "extrastart", StartDate },
            { "extraend", EndDate },
            { "saldohoras", BalanceOfHours },
            { "seedetails", SeeDetails },
            { "nameexception", ExceptionType },
            { "enable", Active },
            { "weekday", Weekday },
            { "submenunumber", Submenu },
            { "plates", Dishes },
            { "starttime", StartTime },
            { "endtime", EndTime },
            { "reservationsneedtobeinweekbefore", ReservationsUpToThePreviousWeek },
            { "onlyoneplatetype", OnlyAllowsYouToChooseOneDishOfEachType },
            { "allowselectindividualplates", AllowYouToChooseDishesIndividually },
            { "minnumberdaystomakereservation", BookingDays },
            { "minnumberofdaystocancel", CancellationDays },
            { "platestype", TypesOfDishes },
            { "reserved", Reserved },
            { "reservation", Reserve },
            { "typename", Resx.Type },
            { "datereservation", Date },
            { "bookingdate", BookingDate },
            { "canceled", Canceled },
            { "datecancel", CancellationDate },
            { "confirmed", Confirmed },
            { "confirmationdate", ConfirmationDate },
            { "firstyear", YearBegin },
            { "lastyear", YearEnd },
            { "numberdaystoadd", DaysToAddRemove },
            { "twodayforeachmonthofwork", TwoDaysPerMonth },
            { "onedayforeachmonthofwork", OneDayPerMonth },
            { "backcolor", BackColor },
            { "textcolor", TextColor },
            { "preview", Preview },
            { "repeattext", Repeat },
            { "daystorepeat", DaysToRepeat },
            { "numberdaysback", NumberDaysProcess },
            { "repeattimetext", RepeatX },
            { "timetorepeat", RepeatTime },
            { "repeatduration", RepeatDuration },
            { "ipaddress", IpAddress },
            { "serialnumber", SerialNumber },
            { "lastcommunication", LastCommunication },
            { "importemployees", ImportEmployees },
            { "importmovements", ImportMovements },
            { "restart", Restart },
            { "device", Terminal },
            { "requestdate", RequisitionDate },
            { "namecommandsdevicestype", OrderType },
            { "hasdone", Concluded },
            { "conclusiondate", ConclusionDate },
            { "privilege", Privilege },
            { "haspassword", Password },
            { "hascard", Card },
            { "hasfingerprint", Fingerprint },
            { "hasface", Face },
            { "facevisiblelight", Face + " V2" },
            { "biophoto", Photo },
            { "haspalm", Palm },
            { "startdate", StartDate },
            { "enddate", EndDate },
            { "level", Level },
            { "nametype", Resx.Type },
            { "activedirname", ChangedFields },
            { "employeename", Employee },
            { "oldvalue", OldValue },
            { "newValue", NewValue },
            { "total", Total },
            { "numberofdaystobeusedinthecurrentyeara", NumberOfDaysToBeUsedInTheCurrentYearA },
            { "numberofdaysnotusedinthepreviousyearb", NumberOfDaysNotUsedInThePreviousYearB },
            { "numberofdaysusedde", NumberOfDaysUsedDE },
            { "balancefcde", BalanceFCDE },
            { "used", UsedDays },
            { "available", Balance },
            { "previousapprovedholidays", PreviousApprovedHolidays },
            { "manualyclassified", ManuallyClassified },
            { "scale", Scale },
            { "balance", Balance },
            { "balancestr", BalanceHours },
            { "balancehoursformat", BalanceHours },
            { "contingent", Contingent },
            { "calcvalues", CalcType },
            { "fixedvalue", ValueFix },
            { "period", Period },
            { "daysorhours", DaysOrHours },
            { "dynamicbalance", TotalBalance },
            { "dynamicused", TotalBalance },
            { "active", Active },
            { "randomtime", Tolerance },
            { "accordingtoschedule", AccordingToSchedule },
            { "addentryexitmovements", EntryExitMovements },
            { "addbreakmovements", BreakMovements },
            { "onlyaddifhavemovements", DeviceMovementsRequired },
            { "daysofweek", DaysOfTheWeek },
            { "movimenttype", MovementType },
            { "task", Task },
            { "area", Area },
            { "initiative", Iniciative },
            { "schedule", Schedule },
            { "certified", Certificado },
            { "trainentity", TrainEntity },
            { "entityname", EntityName },
            { "theme", Resx.Theme },
            { "valuetraining", Value },
            { "efficiency", Efficiency },
            { "presence", Present },
            { "contract", Contract },
            { "skill", Competence },
            { "expirationdate", ExpirationDate },
            { "operationalrequirements", OperationalSkill },
            { "exam", Exam },
            { "examedate", ExamDate },
            { "documentstype", TypeOfDocuments },
            { "file", File },
            { "salarytype", Resx.Type },
            { "value", Value },
            { "documentname", File },
            { "requestedvalue", RequestedValue },
            { "approvedvalue", ApprovedValue },
            { "expectedpaymentdate", ExpectedPaymentDate },
            { "approvallevel", ApprovalLevel },
            { "superior", Leadership },
            { "typeofapproval", TypeOfApproval },
            { "careerfunction", ProfessionalCategory },
            { "admissiondate", AdmissionDate },
            { "NumberOfHours", NumberOfHoursAbrev },
            { "status", Status },
            { "size", Size },
            { "quantity", Quantity },
            { "type", Resx.Type },
            { "approve", Approve },
            { "photo", Photo },
            { "activef", ActiveF },
            { "activem", ActiveM },
            { "automaticapproval", AutomaticApproval },
            { "adminapproval", AdminPermissionsForApproval },
            { "changepasswordnextlogin", ChangePasswordForNextUse },
            { "need2fa", NeedTwoFactorAuth },
            { "allreasonsavailable", AllReasonsAvailable },
            { "allsectorsavailable", AllSectorsAvailable },
            { "allowclosetasks", AllowCompletingTasksMobileApplication },
            { "allscalesavailable", AllAvailableServiceSchedules },
            { "showalltasks", ViewAllTasksMobileApp },
            { "showallsectoronsectorsaddmovements", DisplayAllSectorsOnTheAddSectorMovementsPage },
            { "notappearonsectorsaddmovements", NotAppearingInTheEmployeeListOnTheAddSectorMovementsPage },
            { "starthour", StartTime },
            { "endhour", EndTime },
            { "ringingtimes", RingingTimeS }
        };

        // Text columns get a caption and then at most one visibility rule, because the rules form
        // a single else-if chain. The first name that matches decides the column.
        foreach (var col in gridView.Columns.OfType<GridViewDataTextColumn>())
        {
            // The name is lowercased before lookup, so "Edit" and "EDIT" both map to the Edit
            // caption.
            if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;

            // The edit and enabledisable columns are both governed by editOid. With editOid null,
            // both keep the visibility set in markup.
            if (col.Name.Equals("edit", StringComparison.OrdinalIgnoreCase) && editOid != null)
                col.Visible = TimeTrackLogic.Logic.FunctionExists((Guid)editOid);
            else if (col.Name.Equals("delete", StringComparison.OrdinalIgnoreCase) && deleteOid != null)
                col.Visible = TimeTrackLogic.Logic.FunctionExists((Guid)deleteOid);
            else if (col.Name.Equals("enabledisable", StringComparison.OrdinalIgnoreCase) && editOid != null)
                col.Visible = TimeTrackLogic.Logic.FunctionExists((Guid)editOid);
            else if (col.Name.Equals("approvereject", StringComparison.OrdinalIgnoreCase) && approveOid != null)
                col.Visible = TimeTrackLogic.Logic.FunctionExists((Guid)approveOid);
            else if (col.Name.Equals("nameapprovals", StringComparison.OrdinalIgnoreCase))
                col.Visible = TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels &&
                              TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsVacations;
            else if (col.Name.Equals("nameapprovalsabsences", StringComparison.OrdinalIgnoreCase))
                col.Visible = TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels &&
                              TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsAbsences;
            else if (col.Name.Equals("nameapprovalsvacations", StringComparison.OrdinalIgnoreCase))
                col.Visible = TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels &&
                              TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsVacations;
            else if (col.Name.Equals("nameapprovalsmovements", StringComparison.OrdinalIgnoreCase))
                col.Visible = TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels &&
                              TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsMoviments;
            else if (col.Name.Equals("streetname", StringComparison.OrdinalIgnoreCase) && TimeTrackLogic.BrandConfig)
                col.Visible = false;
            else if (col.Name.Equals("portalhideextrahours", StringComparison.OrdinalIgnoreCase) &&
                     TimeTrackLogic.Logic.Parameters.ParametersDto.PortalHideExtraHours)
                col.Visible = false;
            else if (col.Name.Equals("packagehoursapprove", StringComparison.OrdinalIgnoreCase) &&
                     !TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalPackageHoursApprove))
                col.Visible = false;
        }

        // Each typed loop below repeats the caption lookup for that column class.
        // GridViewDataColumn is the common base of the typed data columns, so its loop also
        // reaches them and assigns the same caption again.
        foreach (var col in gridView.Columns.OfType<GridViewDataDateColumn>())
            if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;

        foreach (var col in gridView.Columns.OfType<GridViewDataColumn>())
            if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;

        foreach (var col in gridView.Columns.OfType<GridViewDataTimeEditColumn>())
            if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;

        foreach (var col in gridView.Columns.OfType<GridViewDataColorEditColumn>())
            if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;

        foreach (var col in gridView.Columns.OfType<GridViewDataImageColumn>())
            if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;

        foreach (var col in gridView.Columns.OfType<GridViewDataComboBoxColumn>())
            if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;

        foreach (var col in gridView.Columns.OfType<GridViewDataSpinEditColumn>())
            if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;

        // Check columns take the dictionary caption as well. That caption is the abbreviated text
        // for "closedtoemployees", and the tooltip carries the full wording.
        foreach (var col in gridView.Columns.OfType<GridViewDataCheckColumn>())
        {
            if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;
            if (col.Name.Equals("closedToEmployees", StringComparison.OrdinalIgnoreCase))
                col.ToolTip = ValidatedForEmployees;
        }

        // Command columns are handled by name. "buttons" and "buttonscustom" get permission-based
        // button visibility, two names get fixed captions, and any other command column falls back
        // to the dictionary.
        foreach (var col in gridView.Columns.OfType<GridViewCommandColumn>())
        {
            if (col.Name.Equals("buttons", StringComparison.OrdinalIgnoreCase))
            {
                // The built-in Edit button appears only when the user has the edit function. The
                // same applies to the header New button with the add function.
                if (editOid != null)
                    col.ShowEditButton = TimeTrackLogic.Logic.FunctionExists((Guid)editOid);
                if (addOid != null)
                    col.ShowNewButtonInHeader = TimeTrackLogic.Logic.FunctionExists((Guid)addOid);
                // Delete buttons are matched by a case-sensitive ID prefix. With the permission
                // they show on every data row. Without it they show only on the row being edited.
                foreach (GridViewCommandColumnCustomButton item in col.CustomButtons)
                    if (item.ID.StartsWith("delete") && deleteOid != null)
                        item.Visibility = TimeTrackLogic.Logic.FunctionExists((Guid)deleteOid)
                            ? GridViewCustomButtonVisibility.AllDataRows
                            : GridViewCustomButtonVisibility.EditableRow;
            }
            else if (col.Name.Equals("buttonscustom", StringComparison.OrdinalIgnoreCase))
            {
                // A single space gives the header an empty caption.
                col.Caption = " ";
                foreach (GridViewCommandColumnCustomButton item in col.CustomButtons)
                {
                    // Prefixes are tested in order: delete, then edit/gridEdit/see, then add. A
                    // button whose ID matched an earlier prefix is never checked against later
                    // ones.
                    if (item.ID.StartsWith("delete") && deleteOid != null)
                        item.Visibility = TimeTrackLogic.Logic.FunctionExists((Guid)deleteOid)
                            ? GridViewCustomButtonVisibility.AllDataRows
                            : GridViewCustomButtonVisibility.EditableRow;
                    else if ((item.ID.StartsWith("edit") || item.ID.StartsWith("gridEdit") ||
                              item.ID.StartsWith("see")) && editOid != null)
                        item.Visibility = TimeTrackLogic.Logic.FunctionExists((Guid)editOid)
                            ? GridViewCustomButtonVisibility.AllDataRows
                            : GridViewCustomButtonVisibility.EditableRow;
                    else if (item.ID.StartsWith("add") && addOid != null)
                        item.Visibility = TimeTrackLogic.Logic.FunctionExists((Guid)addOid)
                            ? GridViewCustomButtonVisibility.AllDataRows
                            : GridViewCustomButtonVisibility.EditableRow;
                }
            }
            else if (col.Name.Equals("buttonscustomedit", StringComparison.OrdinalIgnoreCase))
                col.Caption = Edit;
            else if (col.Name.Equals("buttonscustomenable", StringComparison.OrdinalIgnoreCase))
                col.Caption = EnableDisable;
            else if (captions.TryGetValue(col.Name.ToLower(), out var caption))
                col.Caption = caption;
        }
    }

    #endregion

    #region ASPxButton

    /// <summary>
    /// Uses the string overload of FunctionExists. The button is shown exactly when the user's
    /// function list contains requiredOid.
    /// </summary>
    protected void ConfigureButtonVisibility(ASPxButton button, string requiredOid)
    {
        button.Visible = TimeTrackLogic.Logic.FunctionExists(requiredOid);
    }

    #endregion

    #region Export

    /// <summary>
    /// Writes the table to a timestamped file under ExcelPath and opens its public URL in a new
    /// window. Any fileType other than "pdf" produces xlsx, so "csv" or an empty string still
    /// yields an Excel file.
    /// </summary>
    public void DownloadFile(string nameForFile, DataTable export, string fileType)
    {
        // Spaces become underscores, so "Monthly Report" is written as "Monthly_Report_" followed
        // by a yyyy-MM-dd_HHmmss timestamp and the extension.
        nameForFile = nameForFile.Replace(" ", "_");

        string extension = fileType.Equals("pdf", StringComparison.OrdinalIgnoreCase) ? "pdf" : "xlsx";
        string filePath = System.IO.Path.Combine(TimeTrackLogic.ExcelPath,
            $"{nameForFile}_{DateTime.Now:yyyy-MM-dd_HHmmss}.{extension}");
        time.track.utils.Shared.Log.Debug("FileName: " + filePath);

        if (extension == "xlsx")
            GenerateExcelFile(TimeTrackLogic.Logic, filePath, export);
        else if (extension == "pdf")
            GeneratePdfFile(TimeTrackLogic.Logic, filePath, export);
        else
            return;

        // The window is opened only if the generator actually produced the file. The URL is
        // ExcelUrl concatenated directly with the bare file name, so ExcelUrl needs its trailing
        // separator.
        if (System.IO.File.Exists(filePath))
        {
            var fileUrl = TimeTrackLogic.ExcelUrl + System.IO.Path.GetFileName(filePath);
            // The URL is JavaScript-string-encoded because it sits inside single quotes in the
            // script.
            ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow",
                $"window.open('{HttpUtility.JavaScriptStringEncode(fileUrl)}','_blank');", true);
        }
    }

    /// <summary>
    /// Shortcut that always exports as xlsx.
    /// </summary>
    public void DownloadExcelFile(string nameForFile, DataTable export)
    {
        DownloadFile(nameForFile, export, "xlsx");
    }

    /// <summary>
    /// Shortcut that always exports as pdf.
    /// </summary>
    public void DownloadPdfFile(string nameForFile, DataTable export)
    {
        DownloadFile(nameForFile, export, "pdf");
    }

    #endregion

    #region Tree

    /// <summary>
    /// Returns a new list in the order the tree reports its selected nodes. An empty selection
    /// gives an empty list, not null.
    /// </summary>
    public List<TreeDto> GetSelectedItems(ASPxTreeList treeList, TreeChildType type = TreeChildType.All)
    {
        // Nodes whose DataItem is not a TreeDto are dropped. All means every type.
        return treeList.GetSelectedNodes()
            .Select(node => node.DataItem as TreeDto)
            .Where(dto => dto != null && (type == TreeChildType.All || dto.Type == type))
            .ToList();
    }

    #endregion

    #region Activity Data Refresh

    /// <summary>
    /// Reloads the cached employee and/or department data for the current user. The
    /// department/employee trees are always rebuilt from whatever is cached, even when both flags
    /// are false.
    /// </summary>
    public void RefreshEmployeesDepartmentsData(bool loadEmployees, bool loadDepartments)
    {
        if (loadEmployees)
        {
            // Employees are reloaded into three caches: the parameters' auxiliary table, the
            // user's visible list (scoped by admin and data-only role flags) and the full DTO
            // list. The photo URLs are then refreshed to match.
            TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees = TimeTrackLogic.Logic.DbMethods
                .getAllEmployeesDetails(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), false, false);
            TimeTrackLogic.Logic.EmployeeDetails.EmployeeList = TimeTrackLogic.Logic.Database
                .GetEmployeeListDtoByUser(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers,
                    TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin,
                    TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool,
                    TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees);
            TimeTrackLogic.Logic.AuxiliarTables.Employees =
                TimeTrackLogic.Logic.Database.GetAllEmployeeDto();
            TimeTrackLogic.LoadPhotosUrls();
        }

        if (loadDepartments)
        {
            // The user's department list is scoped by the admin flag, and the full department list
            // is replaced alongside it.
            TimeTrackLogic.Logic.EmployeeDetails.DepartmentList = TimeTrackLogic.Logic.Database
                .GetDepartmentListDtoByUser(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers,
                    TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin);
            TimeTrackLogic.Logic.AuxiliarTables.Departments =
                TimeTrackLogic.Logic.Database.GetAllDepartmentDto();
        }

        (TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsList,
                TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesList) =
            GetDepartmentsEmployeesTree(TimeTrackLogic.Logic);
    }

    /// <summary>
    /// Reloads cost-center caches when loadCostCenters is true. The cost-center/task trees are
    /// always rebuilt from the current caches afterwards.
    /// </summary>
    public void RefreshCostCenterTasksData(bool loadTasks, bool loadCostCenters)
    {
        if (loadCostCenters)
        {
            TimeTrackLogic.Logic.EmployeeDetails.CostCenterList = TimeTrackLogic.Logic.Database
                .GetCostCenterListDtoByUser(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers,
                    TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin);
            TimeTrackLogic.Logic.AuxiliarTables.CostCenters =
                TimeTrackLogic.Logic.Database.GetAllCostCenterDto();
        }

        (TimeTrackLogic.Logic.EmployeeDetails.TreeCostCenterList,
                TimeTrackLogic.Logic.EmployeeDetails.TreeCostCenterTasksList) =
            GetCostCenterTask(TimeTrackLogic.Logic);
    }

    #endregion

    #region Other

    /// <summary>
    /// Each call points tempPath at a fresh subfolder under TempPath, named with 8 random
    /// characters, and creates it. Earlier folders are left in place.
    /// </summary>
    public void UpdateTempPath()
    {
        tempPath = System.IO.Path.Combine(TimeTrackLogic.TempPath, RandomString(8));
        EnsureDirectoryExists(tempPath);
    }

    /// <summary>
    /// A null table or one with zero rows leaves the grid's current data source and binding
    /// unchanged, because null?.Rows.Count compared with 0 is false.
    /// </summary>
    public void BindGridDataTable(ASPxGridView grid)
    {
        if (TimeTrackLogic.GridDataTable?.Rows.Count > 0)
        {
            grid.DataSource = TimeTrackLogic.GridDataTable;
            grid.DataBind();
        }
    }

    /// <summary>
    /// Sends the browser to the forms-authentication login page with the current path and query as
    /// an encoded ReturnUrl. Outside an HTTP request, or when already on the login page, it does
    /// nothing.
    /// </summary>
    public static void RedirectToLoginN()
    {
        try
        {
            var context = HttpContext.Current;
            if (context == null) return;

            string reqRaw = context.Request.Url.PathAndQuery;
            string loginUrl = FormsAuthentication.LoginUrl;

            // Skipping requests that are already on the login URL keeps the login page from
            // redirecting to itself.
            if (!reqRaw.StartsWith(loginUrl, StringComparison.OrdinalIgnoreCase))
            {
                string redirect = loginUrl + "?ReturnUrl=" + HttpUtility.UrlEncode(reqRaw);
                if (IsAccessBrand())
                    redirect += "&brand=access"; // compute BEFORE redirect
                // endResponse false avoids a ThreadAbortException. CompleteRequest then skips the
                // remaining pipeline stages, though the calling method's code still runs until it
                // returns.
                context.Response.Redirect(redirect, false);
            }
            else
            {
                return;
            }

            // CompleteRequest is reached only on the redirect branch, since the else branch
            // returns first.
            context.ApplicationInstance.CompleteRequest();
        }
        catch (ThreadAbortException)
        {
        }
        catch (ApplicationException)
        {
        }
        catch (Exception ex)
        {
            // ThreadAbortException and ApplicationException are swallowed silently. Any other
            // exception is logged and not rethrown.
            time.track.utils.Shared.Log.Error("", ex);
        }
    }


    /// <summary>
    /// Sets the breadcrumb only when the master page is a Site. Under any other master, or none,
    /// the call does nothing.
    /// </summary>
    protected internal void UpdateBreadcrumbText(string textParent, string textChild)
    {
        if (Master is Site masterPage)
        {
            masterPage.BreadcrumbParent = textParent;
            masterPage.BreadcrumbChild = textChild;
        }
    }

    /// <summary>
    /// Stores the menu ids in session under fixed keys, replacing the values from the previous
    /// page.
    /// </summary>
    public void SetActiveMenuItems(string parentMenu, string childMenu)
    {
        Session["ActiveParentMenuItemId"] = parentMenu;
        Session["ActiveChildMenuItemId"] = childMenu;
    }

    /// <summary>
    /// Shows a SweetAlert2 toast in the top-right corner and, when location is set, navigates there
    /// once the toast closes. The type must not be null, because it is lowercased.
    /// </summary>
    public void ShowAlertBox(string message, string type, string location = "")
    {
        // Matching is case-insensitive. "Warning" becomes "warning", and any unknown type such as
        // "notice" becomes "info".
        string alertType = type.ToLower() switch
        {
            "error" => "error",
            "warning" => "warning",
            "success" => "success",
            _ => "info"
        };

        // Toasts with no redirect stay for 50000 ms. Toasts that redirect close after 2000 ms, so
        // the navigation follows quickly.
        int timer = string.IsNullOrEmpty(location) ? 50000 : 2000;

        string script = $@"
        Swal.fire({{
          toast: true,
          position: 'top-end',
          showConfirmButton: false,
          showCloseButton: true,
          timer: {timer},
          timerProgressBar: true,
          icon: '{alertType}',
          title: '{HttpUtility.JavaScriptStringEncode(message)}'
        }}).then((result) => {{
          {(string.IsNullOrEmpty(location) ? "" : $"window.location = '{HttpUtility.JavaScriptStringEncode(location)}';")}
        }});";

        // ScriptManager keeps only one startup script per type and key. A second ShowAlertBox in
        // the same request is therefore dropped.
        ScriptManager.RegisterStartupScript(this, GetType(), "SweetAlertToast", script, true);
    }

    /// <summary>
    /// Chooses the thread culture from languageSession. Short codes are matched by a case-sensitive
    /// suffix and full culture names by a lowercase substring. For example "EN" gives en-GB and
    /// "es-ES" gives es-ES; null or anything unrecognised falls back to pt-PT.
    /// </summary>
    public void SetLanguage()
    {
        // The PT test runs first, so a value ending in "PT" selects pt-PT before the other
        // languages are tried.
        if (languageSession == null ||
            languageSession.EndsWith("PT") ||
            languageSession.ToLower().Contains("pt-pt"))
        {
            SetCurrentCulture("pt-PT");
        }
        else if (languageSession.EndsWith("EN") ||
                 languageSession.ToLower().Contains("en-en") ||
                 languageSession.ToLower().Contains("en-gb"))
        {
            SetCurrentCulture("en-GB");
        }
        else if (languageSession.EndsWith("FR") ||
                 languageSession.ToLower().Contains("fr-fr"))
        {
            SetCurrentCulture("fr-FR");
        }
        else if (languageSession.EndsWith("ES") ||
                 languageSession.ToLower().Contains("es-es"))
        {
            SetCurrentCulture("es-ES");
        }
        else
        {
            SetCurrentCulture("pt-PT");
        }
    }

    /// <summary>
    /// Sets both the formatting culture and the UI culture, so dates and numbers as well as
    /// resource lookups follow the chosen language.
    /// </summary>
    private void SetCurrentCulture(string culture = "pt-PT")
    {
        Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo(culture);
        Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(culture);
    }

    #endregion

    #region Validate Fields

    /// <summary>
    /// Marks every listed field whose new value is null or a blank string. Non-string values such
    /// as 0 or false count as filled. Each name must match a grid column name, since its caption
    /// goes into the row message.
    /// </summary>
    public static void ValidateRequiredFields(ASPxGridView grid, ASPxDataValidationEventArgs e,
        IEnumerable<string> fieldNames, string requiredMessage = "Campo obrigatório")
    {
        StringBuilder sb = new();
        foreach (string fieldName in fieldNames)
        {
            var value = e.NewValues[fieldName];
            // The string check applies only when the value is a string. Whitespace-only text such
            // as "  " is treated as missing.
            if (value == null || value is string str && string.IsNullOrWhiteSpace(str))
            {
                e.Errors[grid.Columns[fieldName]] = requiredMessage;
                // Messages are appended without a separator, so any spacing between them must come
                // from the resource text.
                sb.AppendFormat(The0FieldIsRequired, grid.Columns[fieldName].Caption);
            }
        }

        // The count includes errors added to e earlier by other handlers, so RowError can be
        // overwritten even when no field here failed.
        if (e.Errors.Count > 0)
            e.RowError = sb.ToString();
    }

    #endregion

    #region LoadTimeTrack

    /// <summary>
    /// Compares the resolved brand with "access", ignoring case. With no current request it
    /// resolves through a null request and ends at "time".
    /// </summary>
    protected static bool IsAccessBrand()
    {
        return string.Equals(ResolveBrand(HttpContext.Current?.Request), "access",
            StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Resolves the brand in priority order: the forced dashboard path, then the brand query value,
    /// then an "access" substring anywhere in the host name. Otherwise, or after any exception, it
    /// returns "time".
    /// </summary>
    private static string ResolveBrand(HttpRequest req)
    {
        try
        {
            if (IsForcedAccessRequest(req)) return "access";

            // Query string wins
            var q = req?.QueryString["brand"];
            // A non-empty query value overrides the host. On a host containing "access",
            // "?brand=time" still resolves to time, and any value other than access also means
            // time.
            if (!string.IsNullOrEmpty(q))
                return q.Equals("access", StringComparison.OrdinalIgnoreCase) ? "access" : "time";

            // Subdomain fallback
            string host = req?.Url?.Host ?? string.Empty;
            if (host.IndexOf("access", StringComparison.OrdinalIgnoreCase) >= 0) return "access";
        }
        catch
        {
        }

        return "time";
    }

    /// <summary>
    /// True only when the path ends with the access dashboard page. Backslashes are first turned
    /// into slashes so either separator matches.
    /// </summary>
    private static bool IsForcedAccessRequest(HttpRequest req)
    {
        try
        {
            string path = req?.Url?.AbsolutePath ?? string.Empty;
            if (string.IsNullOrEmpty(path)) return false;
            path = path.Replace('\\', '/');
            if (path.EndsWith("/Common/DashboardAccess.aspx", StringComparison.OrdinalIgnoreCase)) return true;
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Builds TimeTrackLogic and runs the startup checks in order: database configured, on-premises
    /// licence refresh, brand, cloud account, expiry and module permissions, then parameters and
    /// language. Any failure shows an alert and returns false. The caller must stop rendering in
    /// that case.
    /// </summary>
    public bool LoadTimeTrack(bool checkLicence, string clientId)
    {
        time.track.utils.Shared.Log.Debug("initialize APP");
        string path = Server.MapPath("~");

        // The portal's assembly version is passed to the logic object and reported again in
        // UpdateAppsVersion.
        TimeTrackLogic = new TimeTrack(path, Assembly.GetExecutingAssembly().GetName().Version.ToString(), clientId, true);
        if (TimeTrackLogic.Logic == null)
        {
            ShowAlertBox("Base de dados não configurada!", "error", "");
            // endResponse false means this method still returns normally, and the false result is
            // what stops the caller.
            Page.Response.Redirect("FormDatabase.aspx", false);
            return false;
        }

        // Licence errors are logged and do not fail startup. Only on-premises installs refresh the
        // licence here.
        if (checkLicence)
        {
            try
            {
                // The later file paths are built by appending "lastUpdate.txt" and "bin\\" to this
                // root, so it needs its trailing backslash.
                if (!path.EndsWith("\\")) path += "\\";

                if (!TimeTrackLogic.UseCloud)
                {
                    var checkServer = true;
                    // The marker file holds the last successful check. If it parses to today's
                    // calendar date, the server check is skipped. A missing or unparseable file
                    // leaves checkServer true.
                    if (System.IO.File.Exists(path + "lastUpdate.txt") &&
                        DateTime.TryParse(System.IO.File.ReadAllText(path + "lastUpdate.txt"), out DateTime lastServerCheck))
                        if (lastServerCheck.Date == DateTime.Now.Date)
                            checkServer = false;

                    // NeedToRegister forces an update even when the server was already checked
                    // today.
                    if (checkServer || Licence.NeedToRegister())
                    {
                        TimeTrackLogic.fLicence.UpdateLicence(path + "bin\\");

                        // The marker is written only if the licence file exists after the update.
                        // A failed update is therefore retried on the next load.
                        if (System.IO.File.Exists(path + "bin\\timetrack.license"))
                            System.IO.File.WriteAllText(path + "lastUpdate.txt", DateTimeNowToString());
                    }
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("", ex);
            }
        }

        // Determine brand BEFORE any cloud permission checks
        TimeTrackLogic.AccessBrand = IsAccessBrand();

        // Starts from the local licence permissions. For cloud accounts these are replaced further
        // down.
        TimeTrackLogic.Logic.Parameters.TimeTrackPermitions = TimeTrackLogic.fLicence.GetLicenceInfo("Portal");
        // A client id that produced no connection string means the cloud account was not found.
        if (!string.IsNullOrEmpty(clientId) && TimeTrackLogic.Logic.DbMethods.ConnectionString == string.Empty)
        {
            time.track.utils.Shared.Log.Debug("Cloud client not found: " + clientId);
            // The client id is HTML-encoded before it is placed in the message. ShowAlertBox then
            // JavaScript-encodes the whole text.
            ShowAlertBox("Não foi encontrada a conta com o nome " + HttpUtility.HtmlEncode(clientId) + "!", "Warning", "");
            return false;
        }

        // In cloud mode without a client id, neither the per-client checks nor LoadParameters run.
        if (TimeTrackLogic.UseCloud)
        {
            if (!string.IsNullOrEmpty(clientId))
            {
                TimeTrackLogic.Logic.Parameters.TimeTrackPermitions =
                    TimeTrackLogic.fLicence.GetLicenceInfoCloud(clientId, TimeTrackLogic.Logic, "Portal");
                // Only the date parts are compared. An account expiring today still works, and it
                // is refused from the next day.
                if (TimeTrackLogic.fLicence.UpdateExpiringDate.Date < DateTime.Now.Date)
                {
                    time.track.utils.Shared.Log.Debug("Cloud client date expired: " + clientId);
                    ShowAlertBox("A utilização desta conta expirou!", "Warning", "");
                    return false;
                }

                // The access brand requires the AccessCloud module and the time brand requires
                // TimeCloud. Exactly one of the two checks applies, depending on AccessBrand.
                if (TimeTrackLogic.AccessBrand && !TimeTrackLogic.fLicence.AccessCloud)
                {
                    time.track.utils.Shared.Log.Debug("Access brand without access control module: " + clientId);
                    ShowAlertBox("Não tem permissão para utilizar a versão access da Cloud!", "Warning", "");
                    return false;
                }

                if (!TimeTrackLogic.AccessBrand && !TimeTrackLogic.fLicence.TimeCloud)
                {
                    time.track.utils.Shared.Log.Debug("Cloud client, does not have permission to open time: " + clientId);
                    ShowAlertBox("Não tem permissão para utilizar a versão time da Cloud!", "Warning", "");
                    return false;
                }

                TimeTrackLogic.LoadParameters(false);
            }
        }
        else
        {
            // On-premises installs load parameters and then record this portal's version, hardware
            // id and URL.
            TimeTrackLogic.LoadParameters(false);
            TimeTrackLogic.Logic.DbMethods.UpdateAppsVersion("Portal",
                Assembly.GetExecutingAssembly().GetName().Version.ToString(), Licence.GetHardwareID(),
                TimeTrackLogic.PortalUrl);
        }

        // If any link in the ?. chain is null, GetValueOrDefault passes the default value of the
        // language type.
        languageSession = TimeTrackLogic.Logic.Parameters.GetStringLanguage(
            (TimeTrackLogic?.Logic?.Parameters?.Language).GetValueOrDefault());
        // Only the exact culture names "pt-PT", "en-GB" and "fr-FR" are shortened to "PT", "EN"
        // and "FR". Other values stay as returned; "es-ES", for example, still matches in
        // SetLanguage through its "ES" suffix.
        if (!string.IsNullOrEmpty(languageSession))
        {
            if (languageSession.Equals("pt-PT"))
                languageSession = "PT";
            if (languageSession.Equals("en-GB"))
                languageSession = "EN";
            if (languageSession.Equals("fr-FR"))
                languageSession = "FR";
        }

        return true;
    }

    #endregion
}
