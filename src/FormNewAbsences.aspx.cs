/*
 * Creates a new absence for one or more employees, or edits an existing one when the query string
 * carries idAbsence. Page_Load checks access and permissions, fills the reason list and default
 * dates, and in edit mode copies the stored absence into the controls. The justification table
 * lives in session state, so it survives postbacks and callbacks. Uploads are written to tempPath
 * and appended to that table, and grid deletions remove them from the table, the temp folder and
 * through deleteJustificationFromDatabase. ButtonNew_Click validates the form, then for each
 * selected employee shifts whole-day times to the schedule's day-change hour, checks overlaps and
 * contingents, saves through ProcessAbsencesToDB, sends alerts when the absence is not approved,
 * and finally deletes the temp folder.
 */
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;

public partial class WorkFlow_FormNewAbsences : BasePageExtended {
    /// <summary>
    /// Justification documents for the absence being edited, read by the columns
    /// idAbsencesJustification, justificationName and justificationBytes. The session key is fixed
    /// for this page, so the table persists across postbacks and across visits in the same session
    /// until loadInitialData or BindDetails replaces it.
    /// </summary>
    public DataTable dtJustifications { get { return (DataTable)Session["FormNewAbsences_dtJustifications"]; } set { Session.Add("FormNewAbsences_dtJustifications", value); } }

    /// <summary>
    /// "-1" means create mode; any other value is the id of the absence being edited. Fields are
    /// not kept between requests, so it is re-read from the query string on every request.
    /// </summary>
    private string idAbsence = "-1";
    /// <summary>
    /// Localized confirmation texts, assigned by loadLanguageResources on every request.
    /// </summary>
    public string delete;
    public string yes;
    public string no;

    protected void Page_Load(object sender, EventArgs e) {
        #region Standard code for every web page on ASP.NET in this application

        if (!ValidateUserAccess())
            return;

        #endregion Standard code for every web page on ASP.NET in this application

        #region Get By Url

        try {
            // The indexer returns null when the key is absent, so the default "-1" (create mode)
            // is kept.
            if (Request.QueryString["idAbsence"] != null) idAbsence = Request.QueryString["idAbsence"];
        }
        catch (Exception exc) {
            time.track.utils.Shared.Log.Error("Error getting idEmployee to add data to form: ", exc);
            idAbsence = "-1";
        }

        #endregion Get By Url

        #region Load Language Resources

        loadLanguageResources();

        #endregion Load Language Resources

        // Only the first GET runs the permission check, audit, defaults and edit binding;
        // postbacks and callbacks skip them so values the user entered are not overwritten.
        if (!IsCallback && !IsPostBack) {
            // Create mode needs the create function and edit mode needs the update function;
            // without it the user gets an alert that redirects to their home page.
            if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalAbsencesCreate) && idAbsence == "-1") ||
                (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalAbsencesUpdate) && idAbsence != "-1")) {
                ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }

            #region Audit

            // The same audit text is built in four languages and stored in a single audit call.
            var auditTextPt = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("AddAbsences", "PT"));
            var auditTextEn = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("AddAbsences", "EN"));
            var auditTextFr = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("AddAbsences", "FR"));
            var auditTextEs = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("AddAbsences", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditTextPt, auditTextEn,
                auditTextFr, auditTextEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            #endregion Audit

            // Both dates default to today, so the day count starts at 1.
            ASPxLabelNumberDay.Text = "1";
            loadInitialData();

            // A role limited to its own data hides the employee tree and justification memo;
            // ButtonNew_Click then saves for the logged-in employee only.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                ShowHideControls(false);

            // Runs after loadInitialData on purpose: the reason combo must already be bound for
            // BindDetails to find the stored reason, and stored values then override the defaults.
            if (idAbsence != "-1" && idAbsence != null) {
                BindDetails(idAbsence);
            }

            UpdateTempPath();
        }
        
        // DataSource is not persisted between requests, so the grid is rebound every time to have
        // its rows during postbacks and callbacks such as row deletion.
        if (dtJustifications != null) {
            ASPxGridView1.DataSource = dtJustifications;
            ASPxGridView1.DataBind();
        }
    }

    #region Language

    /// <summary>
    /// Called before the postback check, so labels are set on callbacks too; a leading asterisk
    /// marks required fields.
    /// </summary>
    private void loadLanguageResources() {
        UpdateBreadcrumbText(Resx.AbsencesVacations, Resx.Absences);
        SetActiveMenuItems("ParentAbsencesVacations", "Absences");

        PageHeaderLabel.Text = Resx.Absences;

        ASPxLabelDep.Text = "*" + Resx.Department + "/" + Resx.Employee + ":";
        ASPxLabel5.Text = "*" + Resx.StartDate + ":";
        ASPxLabelBreakStart.Text = "*" + Resx.StartTime + ":";
        ASPxLabel2.Text = "*" + Resx.Reason + ":";
        ASPxLabel4.Text = Resx.Observations + ":";
        ASPxLabel1.Text = "*" + Resx.EndDate + ":";
        ASPxLabelBreakEnd.Text = "*" + Resx.EndTime + ":";
        ASPxLabel3.Text = Resx.NumberOfDays + ":";
        ASPxLabel7.Text = Resx.Justification + ":";

        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Back;

        ConfigureGridResources(ASPxGridView1);

        delete = Resx.DeleteQuestion;
        yes = Resx.Confirm;
        no = Resx.Cancel;
    }

    #endregion Language

    /// <summary>
    /// When no row is returned, the controls keep the defaults from loadInitialData. The date and
    /// time editors both receive the full stored start and end values.
    /// </summary>
    private void BindDetails(string id) {
        DataTable dtAbsences = TimeTrackLogic.Logic.DbMethods.GetAbsence(id);

        if (dtAbsences != null && dtAbsences.Rows.Count > 0) {
            ASPxDateEdit1.Date = Convert.ToDateTime(dtAbsences.Rows[0]["startDate"]);
            ASPxDateEdit2.Date = Convert.ToDateTime(dtAbsences.Rows[0]["endDate"]);

            ASPxTimeEditStart.DateTime = Convert.ToDateTime(dtAbsences.Rows[0]["startDate"]);
            ASPxTimeEditEnd.DateTime = Convert.ToDateTime(dtAbsences.Rows[0]["endDate"]);

            // Matches by value string; when no item matches, the selection stays at index 0 from
            // loadInitialData.
            for (int i = 0; i < ASPxComboBoxMotivo.Items.Count; i++) {
                if (ASPxComboBoxMotivo.Items[i].Value.ToString() == dtAbsences.Rows[0]["reason"].ToString()) {
                    ASPxComboBoxMotivo.SelectedIndex = i;
                    break;
                }
            }

            // The day count is set to 1 here rather than computed from the stored range.
            ASPxLabelNumberDay.Text = "1";

            ASPxMemoJustificacao.Text = dtAbsences.Rows[0]["justify"].ToString();

            ASPxMemoObservacoes.Text = dtAbsences.Rows[0]["comments"].ToString();

            // Replaces the session table with the stored justifications, so files uploaded during
            // an earlier unsaved visit are dropped from the grid.
            dtJustifications = TimeTrackLogic.Logic.DbMethods.getJustificationNameFromDatabase(idAbsence);

            ASPxGridView1.KeyFieldName = "idAbsencesJustification";
            ASPxGridView1.DataSource = dtJustifications;
            ASPxGridView1.DataBind();

            // Guid.Parse throws when idEmployee is not a GUID. When the employee is not in the
            // cached list, the tree gets no custom selection.
            var employ = TimeTrackLogic.Logic.AuxiliarTables.Employees.FirstOrDefault(x => x.IdEmployees == Guid.Parse(dtAbsences.Rows[0]["idEmployee"].ToString()));
            if (employ != null)
                SelectionTree.SetCustomSelection(new List<TreeDto> {
                    new TreeDto {
                        Id = employ.IdEmployees,
                        Name = employ.Name
                    }
                });

            // The employee cannot be changed while editing an existing absence.
            SelectionTree.DdNodes.ClientEnabled = false;
        }
    }

    private void ShowHideControls(bool value) {
        ASPxLabelDep.Visible = value;
        // Exceptions from the tree controls are swallowed so the label and memo are still toggled.
        try {
            SelectionTree.DdNodes.Visible = value;
            SelectionTree.TreeDeps.Visible = value;
        } catch { }
        ASPxLabel7.Visible = value;
        ASPxMemoJustificacao.Visible = value;
    }

    protected void ASPxComboBox1_SelectedIndexChanged(object sender, EventArgs e) {
    }

    /// <summary>
    /// Reasons are bound with Name as text and IdReasons as value, and the first one is
    /// preselected. Times default to 00:00:00 and 23:59:59, the whole-day pattern ButtonNew_Click
    /// detects (seconds are dropped there, giving 23:59).
    /// </summary>
    private void loadInitialData() {
        ASPxComboBoxMotivo.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ReasonList;
        ASPxComboBoxMotivo.TextField = "Name";
        ASPxComboBoxMotivo.ValueField = "IdReasons";
        ASPxComboBoxMotivo.DataBind();
        ASPxComboBoxMotivo.SelectedIndex = 0;
        ASPxDateEdit2.Date = DateTime.Now;
        ASPxDateEdit1.Date = DateTime.Now;
        ASPxTimeEditStart.DateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 00, 00, 00);
        ASPxTimeEditEnd.DateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

        // Replaces any table left in session by an earlier visit to this page.
        dtJustifications = TimeTrackLogic.Logic.DbMethods.getJustificationNameFromDatabase("00000000-0000-0000-0000-000000000000");
    }

    /// <summary>
    /// Any exception in the whole handler is logged and reported as an insert error; absences
    /// already saved for earlier employees in the loop stay saved.
    /// </summary>
    protected void ButtonNew_Click(object sender, EventArgs e) {
        List<Guid> erros = null;
        try {
            // Date comes from the date editor and hour and minute from the time editor, with
            // seconds dropped: a time of 08:30:45 becomes 08:30:00.
            DateTime dtStart = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day, ASPxTimeEditStart.DateTime.Hour, ASPxTimeEditStart.DateTime.Minute, 0);
            DateTime dtEnd = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day, ASPxTimeEditEnd.DateTime.Hour, ASPxTimeEditEnd.DateTime.Minute, 0);

            // Equal start and end pass this check.
            if (dtStart > dtEnd) {
                ShowAlertBox(Resx.TheStartDateIsGreaterThanTheEndDate, "Error");
                ASPxDateEdit2.Focus();
                return;
            }

            var selectedEmpOrDep = new List<Guid>();
            // Own-data roles always act on themselves; other roles use every employee selected in
            // the tree.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) {
                selectedEmpOrDep.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees);
            } else {
                var getSelected = SelectionTree.GetSelectedNodesReport();

                if (getSelected.Count == 0) {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }

                foreach (var sel in getSelected) {
                    selectedEmpOrDep.Add(sel.IdEmployees);
                }
            }

            if (ASPxComboBoxMotivo.SelectedItem == null) {
                ShowAlertBox(Resx.PleaseIntroduceTheAbsencesReasean, "Error");
                return;
            }

            // Guid.Parse throws on a non-GUID value, which the outer handler catches.
            Guid idReasons = Guid.Parse(ASPxComboBoxMotivo.SelectedItem.Value.ToString());
            string sObservacoes = ASPxMemoObservacoes.Text, sJustificacao = ASPxMemoJustificacao.Text;

            try {
                var teste = Convert.ToInt32(ASPxLabelNumberDay.Text);
            }
            catch { }

            bool needCalendar = false;
            // An unknown reason gives false for both flags and an empty name.
            var reason = TimeTrackLogic.Logic.EmployeeDetails.ReasonList.FirstOrDefault(x => x.IdReasons == idReasons);
            bool isReasonCalendarDay = reason != null && reason.CalendarDays == 1;
            bool maJustDoc = reason != null && reason.MandatoryAddJustificationDocument;

            string reasonName = reason == null ? string.Empty : reason.Name;

            // Files still sitting in the temp folder count as justification, so the
            // mandatory-document check passes with either grid rows or temp files.
            string[] arquivosTemp = Directory.Exists(tempPath) ? Directory.GetFiles(tempPath) : new string[] { };
            if (maJustDoc && dtJustifications.Rows.Count == 0 && arquivosTemp.Length == 0) {
                ShowAlertBox(Resx.MandatoryAddJustificationDocument, "Error");
                return;
            }

            // Own-data roles must save within N days of the start: with N = 5 and a start 10 days
            // ago, start plus 5 days is already past, so the save is rejected.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysToJustifyAbsences > 0) {
                if (dtStart.AddDays(TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysToJustifyAbsences) < DateTime.Now) {
                    ShowAlertBox("Já não é possível criar / editar esta ausência pois já terminou o período permitido para justificação!", "Error");
                    return;
                }
            }

            // Each employee's schedule may shift the times, so every iteration restarts from the
            // values the user entered.
            DateTime baseStart = dtStart, baseEnd = dtEnd;
            int okCount = 0;
            foreach (var i in selectedEmpOrDep) {
                string sIdEmployee = i.ToString();
                dtStart = baseStart;
                dtEnd = baseEnd;

                ArrayList arrayErrors = new ArrayList();

                //Verificar se tem horários atribuidos
                if (dtStart.Hour == 0 && dtStart.Minute == 0 && dtEnd.Hour == 23 && dtEnd.Minute == 59 && dtStart.Date == dtEnd.Date) {
                    // Only a same-day 00:00 to 23:59 range is treated as a whole day. The default
                    // change hour is midnight; a schedule may supply hourToChangeDay and
                    // startPreviousDay, and a conversion failure keeps whatever was already set.
                    DateTime changeTime = new DateTime(dtStart.Year, dtStart.Month, dtStart.Day, 0, 0, 0);
                    bool startPrevDay = false;
                    if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(sIdEmployee, dtStart, out DataTable dtSchedule, out bool scheduleError, out bool other)) {
                        if (dtSchedule != null && dtSchedule.Rows.Count > 0) {
                            try {
                                var horaPadrao = Convert.ToDateTime(dtSchedule.Rows[0]["hourToChangeDay"]);
                                changeTime = new DateTime(dtStart.Year, dtStart.Month, dtStart.Day, horaPadrao.Hour, horaPadrao.Minute, horaPadrao.Second);
                                startPrevDay = Convert.ToBoolean(dtSchedule.Rows[0]["startPreviousDay"]);
                            }
                            catch { }
                        }
                    }

                    // With hourToChangeDay 06:00, 00:00–23:59 on day D becomes D 06:00 to D+1
                    // 05:59; with startPreviousDay it becomes D-1 06:00 to D 05:59.
                    dtStart = dtStart.AddHours(changeTime.Hour).AddMinutes(changeTime.Minute);
                    dtEnd = dtEnd.AddHours(changeTime.Hour).AddMinutes(changeTime.Minute);
                    if (startPrevDay) {
                        dtStart = dtStart.AddDays(-1);
                        dtEnd = dtEnd.AddDays(-1);
                    }
                }

                // Tells CheckReasonsContingent that the old reason's contingent was already
                // released for this edit.
                bool deleteReasContingent = false;
                if (idAbsence == "-1") {
                    // needCalendar is set only in create mode, where it selects insert behaviour
                    // and insert messages.
                    needCalendar = true;
                    if (TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsences(sIdEmployee, dtStart, dtEnd).Rows.Count > 0) {
                        ShowAlertBox(Resx.AlreadyScheduledAbsencesForThisDate, "Error");
                        // An overlapping absence skips this employee without incrementing okCount,
                        // so the final success alert is not shown.
                        continue;
                    }
                }
                else {
                    // In edit mode a changed reason releases the old reason's contingent over the
                    // newly computed period.
                    var absenceInDb = TimeTrackLogic.Logic.DbMethods.GetAbsence(idAbsence);
                    if (absenceInDb != null && absenceInDb.Rows.Count > 0) {
                        if (absenceInDb.Rows[0]["reason"].ToString() != idReasons.ToString()) {
                            deleteReasContingent = true;
                            TimeTrackLogic.Logic.Core.DeleteEmployeeContingent(absenceInDb.Rows[0]["reason"].ToString(), sIdEmployee, dtStart, dtEnd, isReasonCalendarDay);
                        }
                    }

                    //Apagar aprovacao que eu fiz
                    if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == sIdEmployee) {
                        // Applies only when the edited absence belongs to the logged-in employee,
                        // and only the first approval row found is deleted.
                        DataTable dtDelApp = TimeTrackLogic.Logic.DbMethods.GetApprovalsById(idAbsence);

                        if (dtDelApp != null && dtDelApp.Rows.Count > 0) {
                            TimeTrackLogic.Logic.DbMethods.DeleteApprovals(dtDelApp.Rows[0]["idApprovals"].ToString());
                        }
                    }
                }

                // The result decides whether approval alerts are sent below and is stored with the
                // absence.
                bool approved = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("absences", idAbsence, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(),
                    sIdEmployee, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, needCalendar);

                bool approvedSuperiors = true;
                if (!TimeTrackLogic.Logic.Parameters.ParametersDto.NeedApprovedBySuperior)
                    approvedSuperiors = true;
                else
                    approvedSuperiors = TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool; //se o utilizador nao for admin, aqui é sempre a false! nao fica aprovado!!!

                // A non-empty message blocks saving for this employee only; the loop moves on to
                // the next one.
                string error = TimeTrackLogic.Logic.Core.CheckReasonsContingent(sIdEmployee, "", idReasons.ToString(), dtStart, dtEnd, isReasonCalendarDay, needCalendar, deleteReasContingent, idAbsence);
                if (error != "")
                    ShowAlertBox(error, "Error");
                else {
                    // Paths are joined with a trailing separator, e.g. files a and b give "a;b;".
                    // The same list is passed for every employee.
                    string patharquivosTemp = string.Empty;
                    for (int i1 = 0; i1 < arquivosTemp.Length; i1++) {
                        patharquivosTemp = patharquivosTemp + arquivosTemp[i1] + ";";
                    }

                    // Edit mode passes the existing absence id; create mode or an id that is not a
                    // GUID passes Guid.Empty.
                    var guid = Guid.Empty;
                    if (!needCalendar && !Guid.TryParse(idAbsence, out guid))
                        guid = Guid.Empty;

                    // The last boolean is true when saving for someone other than the logged-in
                    // employee.
                    var result = TimeTrackLogic.Logic.Core.ProcessAbsencesToDB(Guid.Parse(sIdEmployee), dtStart, dtEnd, idReasons, sObservacoes, approved, needCalendar, guid, isReasonCalendarDay, patharquivosTemp, approvedSuperiors, sIdEmployee != TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(),
                        out erros, "", "Portal");

                    // Both alerts reference the first id from erros, falling back to guid, and
                    // link to the consult page filtered by employee and start date in yyyy-MM-dd
                    // format.
                    if (!approved) {
                        if (erros.Count == 0)
                            erros.Add(guid);

                        TimeTrackLogic.Logic.Core.needToSendAlert(sIdEmployee, "a09ef9a1-0b2a-45eb-a11d-9d55572efee1", dtStart,
                            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, erros[0].ToString(), string.Empty, $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={sIdEmployee}&date={dtStart.ToString("yyyy-MM-dd")}", string.Empty, TimeTrackLogic.PortalUrl, Resx.Absence, reasonName, -1);

                        TimeTrackLogic.Logic.Core.needToSendAlert(sIdEmployee, "c843159b-7162-46b3-93fa-6620b5e95190", dtStart,
                            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, erros[0].ToString(), string.Empty, $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={sIdEmployee}&date={dtStart.ToString("yyyy-MM-dd")}", string.Empty, TimeTrackLogic.PortalUrl, Resx.Absence, reasonName, -1);
                    }

                    if (arrayErrors == null)
                        arrayErrors = new ArrayList();

                    // An empty result is a failure, and create mode adds a hint about missing
                    // schedules. Otherwise codes -2 to -6 are checked in that order and only the
                    // first present is shown (a result holding -3 and -5 shows the -3 warning), -1
                    // is an error, and anything else counts as success.
                    if (result.Count == 0) {
                        if (needCalendar) {
                            arrayErrors.Add(Resx.AbsencesNotBeenAddedToTheEmployee);
                            arrayErrors.Add(Resx.ThisMayNotHaveSetSchedulesForDaySInQuestion);
                        }
                        else{
                            arrayErrors.Add(Resx.ErrorUpdatingTheAbsenceOfTheEmployee);
                        }
                        // Messages are concatenated without a separator.
                        string strErrors1 = string.Empty;
                        for (int i1 = 0; i1 < arrayErrors.Count; i1++) {
                            strErrors1 = strErrors1 + arrayErrors[i1];
                        }
                        ShowAlertBox(strErrors1, "Info");
                    } else {
                        if (result.Contains(-2)) {
                            ShowAlertBox(Resx.NotHaveTheMinimumNumberOfDaysSelectedToUseThisAbsence, "Warning");
                        } else if (result.Contains(-3)) {
                            ShowAlertBox(Resx.HaveSelectedMoreDaysThanAllowedToBeAbleToUseThisAbsenceReason, "Warning");
                        } else if (result.Contains(-4)) {
                            ShowAlertBox(Resx.DoNotHaveTheMinimumTimeSelectedSoYouCanUseThisAbsenceRatio, "Warning");
                        } else if (result.Contains(-5)) {
                            ShowAlertBox(Resx.SelectedLongerThanAllowedToBeAbleToUseThisAbsenceRatio, "Warning");
                        } else if (result.Contains(-6)) {
                            ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                        } else if (result.Contains(-1)) {
                            if (needCalendar) {
                                arrayErrors.Add(Resx.ErrorInsertingTheEmployeesAbsence);
                            } else {
                                arrayErrors.Add(Resx.ErrorUpdatingTheAbsenceOfTheEmployee);
                            }

                            string strErrors1 = string.Empty;
                            for (int i1 = 0; i1 < arrayErrors.Count; i1++) {
                                strErrors1 = strErrors1 + arrayErrors[i1];
                            }
                            ShowAlertBox(strErrors1, "Error");
                        } else {
                            // Only successful employees are counted and, when the parameter is on,
                            // recalculated over the adjusted period.
                            okCount++;
                            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                                TimeTrackLogic.Logic.Core.RecalcData(null, sIdEmployee, dtStart, dtEnd);
                        }
                    }
                }
            }

            // The redirecting success alert appears only when every selected employee succeeded;
            // otherwise the last alert shown for a failing employee stays on the page.
            if (okCount == selectedEmpOrDep.Count && needCalendar) {
                ShowAlertBox(Resx.TheEmployeesAbsenceHasBeenAdded, "Success", "FormConsultAbsences.aspx");
            } else if (okCount == selectedEmpOrDep.Count) {
                ShowAlertBox(Resx.EmployeeAbsenceUpdated, "Success", "FormConsultAbsences.aspx");
            }

            // Runs whenever the loop completes, successful or not, so uploads must be sent again
            // after a failed save; early returns above keep the folder. Deletion errors are only
            // logged.
            try {
                DirectoryInfo dirInfo = new DirectoryInfo(tempPath);
                dirInfo.Delete(true);
            }
            catch (Exception exc) {
                time.track.utils.Shared.Log.Error("Error delete files from temp folder", exc);
            }
        }
        catch (Exception exc) {
            time.track.utils.Shared.Log.Error("Error add new absence", exc);
            ShowAlertBox(Resx.ErrorInsertingTheEmployeesAbsence, "Error");
            return;
        }
    }

    protected void ButtonCancel_Click(object sender, EventArgs e) {
        this.Page.Response.Redirect("FormConsultAbsences.aspx");
    }
    /// <summary>
    /// The label is updated only for a positive count, so an end date before the start leaves the
    /// previous value.
    /// </summary>
    protected void ASPxDateEdit1_DateChanged(object sender, EventArgs e) {
        DateTime startDay = ASPxDateEdit1.Date;
        DateTime endDay = ASPxDateEdit2.Date;
        int days = CalculateNumberDays(startDay, endDay);

        if (days > 0)
            ASPxLabelNumberDay.Text = Convert.ToString(days);
    }

    protected void ASPxDateEdit2_DateChanged(object sender, EventArgs e) {
        DateTime startDay = ASPxDateEdit1.Date;
        DateTime endDay = ASPxDateEdit2.Date;
        int days = CalculateNumberDays(startDay, endDay);

        if (days > 0)
            ASPxLabelNumberDay.Text = Convert.ToString(days);
    }

    /// <summary>
    /// The count is inclusive and whole days only: start on day 1 and end on day 3 gives 2 + 1 = 3,
    /// the same day gives 1, and an end one day earlier gives 0.
    /// </summary>
    private int CalculateNumberDays(DateTime startDay, DateTime endDay) {
        try {
            TimeSpan days = endDay - startDay;
            return Convert.ToInt32(days.Days) + 1;
        }
        catch {
            return -1;
        }
    }

    /// <summary>
    /// Looks up the row in the session table, doubling quotes for the DataTable.Select filter. It
    /// writes the bytes under DownloadsPath in a folder named by the id and opens the matching URL
    /// in a new window; errors are only logged.
    /// </summary>
    protected void ImageButtonDownload_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e) {
        try {
            string id = e.CommandArgument.ToString();
            DataRow[] justification = dtJustifications.Select(string.Format("idAbsencesJustification = '{0}'", id.Replace("'", "''")));
            if (justification != null && justification.Length > 0) {
                byte[] img = (byte[])justification[0]["justificationBytes"];
                // Path.GetFileName strips any directory part from the stored name before it is
                // combined into the path.
                string filePath = Path.Combine(TimeTrackLogic.DownloadsPath, id, Path.GetFileName(justification[0]["justificationName"].ToString()));
                time.track.logic.Utils.EnsureDirectoryExists(filePath);
                // FileMode.Create overwrites a file of the same name from an earlier download.
                FileStream fileStream = new FileStream(filePath, FileMode.Create);
                fileStream.Write(img, 0, img.Length);
                fileStream.Close();

                FileInfo fileInfo = new FileInfo(filePath);

                if (fileInfo.Exists) {
                    string netPath = TimeTrackLogic.DownloadsUrl + id + "/" + fileInfo.Name;

                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + HttpUtility.JavaScriptStringEncode(netPath) + "','_blank');", true);
                }
            }
        }
        catch (Exception exc) {
            time.track.utils.Shared.Log.Error("Error download file from server: " + exc.Message, exc);
        }
    }

    /// <summary>
    /// Returns an empty string for an invalid upload or a missing name; otherwise the file name is
    /// returned to the client as callback data.
    /// </summary>
    private string SavePostedFile(UploadedFile uploadedFile) {
        if (!uploadedFile.IsValid)
            return string.Empty;

        string fileName = Path.GetFileName(uploadedFile.FileName);
        if (string.IsNullOrEmpty(fileName))
            return string.Empty;
        // A later upload with the same name overwrites the earlier temp file.
        string filePath = tempPath + @"\" + fileName;

        uploadedFile.SaveAs(filePath, true);

        // The row values must follow the table's column order: three new GUIDs, then the name and
        // the bytes. Without a session table the file is still saved to the temp folder.
        if (dtJustifications != null) {
            dtJustifications.Rows.Add(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(),
                fileName, uploadedFile.FileBytes);
            ASPxGridView1.KeyFieldName = "idAbsencesJustification";
            ASPxGridView1.DataSource = dtJustifications;
            ASPxGridView1.DataBind();
        }

        return fileName;
    }

    protected void UploadFile(object sender, FileUploadCompleteEventArgs e) {
        e.CallbackData = SavePostedFile(e.UploadedFile);
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e) {
        // Cancelling stops the grid from deleting from its data source itself; the row is removed
        // by hand below.
        e.Cancel = true;
        try {
            string id = e.Keys["idAbsencesJustification"].ToString();
            if (id != "-1" || id != "") {
                // Removes the matching rows, their temp files of the same name and the database
                // record, then rebinds so the grid reflects the session table.
                DataRow[] rowsToRemove = dtJustifications.Select(string.Format("idAbsencesJustification = '{0}'", id.Replace("'", "''")));
                TimeTrackLogic.Logic.DbMethods.deleteJustificationFromDatabase(id);
                foreach (DataRow row in rowsToRemove) {
                    string tempFile = Path.Combine(tempPath, Path.GetFileName(row["justificationName"].ToString()));
                    if (File.Exists(tempFile))
                        File.Delete(tempFile);
                    dtJustifications.Rows.Remove(row);
                }
                ASPxGridView1.KeyFieldName = "idAbsencesJustification";
                ASPxGridView1.DataSource = dtJustifications;
                ASPxGridView1.DataBind();
            }
        }
        catch (Exception exc) {
            // Failures are only logged; the grid keeps its previous rows.
            time.track.utils.Shared.Log.Error("Error delete Absence: " + exc.Message, exc);
        }
    }
}
