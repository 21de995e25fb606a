/*
 * Creates or edits a sequential scale: a code, a name, an active flag and a numbered list of days,
 * each pointing at a schedule. The day list lives in a session DataTable that the grid edits in
 * place, and the row-editing events cancel the grid's own update so that only this table changes.
 * Opening an existing record reads its header and elements and records each day's stored element
 * in two hashtables keyed by day number. On save, the day list is compared with those hashtables
 * to add, update or delete elements. The header is then written, and a four-language audit entry
 * is recorded.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using DevExpress.Web;
using System.Web.UI.WebControls;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

public partial class SequentialScales_AddSequentialScales : BasePageExtended
{
    /// <summary>
    /// The working day list, kept in session so it survives postbacks and callbacks. The key is a
    /// fixed string, so every copy of this page open in one session shares this table.
    /// </summary>
    public DataTable sequence { get { return (DataTable)Session["AddSequentialScales_sequence"]; } set { Session.Add("AddSequentialScales_sequence", value); } }
    /// <summary>
    /// The header row as read when an existing record was opened. Save compares against it to build
    /// the changed-field audit text, so it has to stay as loaded while the user edits.
    /// </summary>
    public DataTable dtSchedule { get { return (DataTable)Session["AddSequentialScales_dtSchedule"]; } set { Session.Add("AddSequentialScales_dtSchedule", value); } }
    /// <summary>
    /// Day number to stored schedule id text for an opened record. Save uses it to tell which days
    /// already exist and whether a day's schedule changed.
    /// </summary>
    public Hashtable allSSE { get { return (Hashtable)Session["AddSequentialScales_allSSE"]; } set { Session.Add("AddSequentialScales_allSSE", value); } }
    /// <summary>
    /// Day number to stored element id, with the same keys as allSSE. Save updates or deletes the
    /// stored elements through these ids.
    /// </summary>
    public Hashtable allSSEId { get { return (Hashtable)Session["AddSequentialScales_allSSEId"]; } set { Session.Add("AddSequentialScales_allSSEId", value); } }

    /// <summary>
    /// Read from the query string on every request; "-1" means a new record and any other value is
    /// an existing record's id.
    /// </summary>
    private string idSchedule;

    #region Page load

    /// <summary>
    /// Load new page
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The module check passes at once when the logic reports a cloud setup; otherwise it takes
        // the licence's scale-module flag, and a missing logic or licence counts as false.
        if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() == true ? true : TimeTrackLogic?.fLicence?.ModuleScales ?? false))
        {
            return;
        }

        // A missing query parameter becomes "-1", which sends Save down the create path.
        idSchedule = Request.QueryString["idScheduleSequence"] != null ? Request.QueryString["idScheduleSequence"] : "-1";
        // Labels and breadcrumbs are not kept by this code between requests, so they are set on
        // every request, including callbacks.
        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            // View audit
            AddViewPageAudit("AddChangeDeleteSequentialScales");

            // This must run before BindDetails, because BindDetails resizes and fills the sequence
            // table created here.
            LoadInitialData();
            // New records need the create function and existing ones need the update function;
            // without the right one the user is sent to their home page before any data is loaded.
            if ((!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalSchedulesCreate) && idSchedule == "-1") || (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalSchedulesUpdate) && idSchedule != "-1"))
            {
                ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }
            if (idSchedule != "-1" && idSchedule != null)
            {
                BindDetails(idSchedule);
            }
        }
        // Data sources assigned in code are not kept between requests, so the schedule list and
        // the session table are bound again on every request once the table exists.
        if (sequence != null)
        {
            // The day grid's schedule column is a combo box; its stored value is the schedule id
            // and its displayed text is the schedule name.
            var col = (GridViewDataComboBoxColumn)ASPxGridViewSequentialScales.Columns["idSchedule"];
            col.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ScheduleEnabledList;
            col.PropertiesComboBox.ValueField = "IdSchedules";
            col.PropertiesComboBox.TextField = "Name";
            ASPxGridViewSequentialScales.DataSource = sequence;
            ASPxGridViewSequentialScales.DataBind();
        }
    }

    /// <summary>
    /// Determines type of language used on variables
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Schedules, Resx.SequentialScales);
        SetActiveMenuItems("ParentSchedules", "ConsultSequentialScales");

        ConfigureGridResources(ASPxGridViewSequentialScales);
        PageHeaderLabel.Text = Resx.SequentialScale;

        // The label called BreakStart introduces the code field and the one called BreakEnd
        // introduces the name field; the text boxes with the same names hold those values.
        ASPxLabelBreakStart.Text = Resx.Code + ":";
        ASPxLabelBreakEnd.Text = Resx.Name + ":";
        ASPxButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Back;
        ASPxButtonDeleteBreak.Text = Resx.ClearSequence;
        ASPxCheckBoxAtive.Text = Resx.ActiveF;
        ASPxLabelTolerance.Text = Resx.NumberOfDays + ":";
    }
    #endregion

    #region Data display 
    /// <summary>
    /// Fills the form and the day list for an existing record. An empty result leaves the form and
    /// grid untouched. If elements exist, their count must equal the stored number of days;
    /// otherwise the form is cleared with an error.
    /// </summary>
    private void BindDetails(string id)
    {
        dtSchedule = TimeTrackLogic.Logic.DbMethods.GetScheduleSequence(id);

        if (dtSchedule != null && dtSchedule.Rows.Count > 0)
        {
            ASPxTextBoxBreakStart.Text = dtSchedule.Rows[0]["code"].ToString();
            ASPxTextBoxBreakEnd.Text = dtSchedule.Rows[0]["name"].ToString();
            // Setting the spin value here does not raise its change event, so the next call is
            // made directly to size the day list.
            ASPxSpinEditNumberDays.Value = Convert.ToInt32(dtSchedule.Rows[0]["numberDays"]);
            ASPxCheckBoxAtive.Checked = Convert.ToBoolean(dtSchedule.Rows[0]["enable"]);
            // Builds numberDays placeholder rows with minimum-value times. For example, 4 days
            // gives ids 1 to 4, which the elements below then fill.
            ASPxSpinEditNumberDays_ValueChangedNoPostBack();

            DataTable allSSElementScheduleSequence = TimeTrackLogic.Logic.DbMethods.GetAllSSElementFromScheduleSequence(id);

            // A record with no elements keeps the placeholder rows and is still bound to the grid
            // below.
            if (allSSElementScheduleSequence != null && allSSElementScheduleSequence.Rows.Count > 0)
            {
                // Se este calendário de sequência tiver associado o número de dias
                // q estamos a visualizar, então podemos associar o calendário certo,
                // ao dia da sequência que estamos a visualizar
                if (Convert.ToInt32(ASPxSpinEditNumberDays.Value) == allSSElementScheduleSequence.Rows.Count)
                {
                    // New hashtables replace any from a record opened earlier in the same session.
                    allSSE = new Hashtable();
                    allSSEId = new Hashtable();

                    for (int i = 0; i < allSSElementScheduleSequence.Rows.Count; i++)
                    {
                        string idSSElement = allSSElementScheduleSequence.Rows[i]["idSSElement"].ToString();
                        int number = Convert.ToInt32(allSSElementScheduleSequence.Rows[i]["number"]);
                        string idScheduleAux = allSSElementScheduleSequence.Rows[i]["idSchedule"].ToString();

                        // Hashtable.Add throws if two elements share a day number, so the stored
                        // day numbers must be unique.
                        allSSE.Add(number, idScheduleAux);
                        allSSEId.Add(number, idSSElement);
                    }

                    // Every placeholder day must have a stored element. The first missing day
                    // shows an error and clears the form, even after earlier rows were already
                    // filled.
                    for (int j = 0; j < sequence.Rows.Count; j++)
                    {
                        int id2 = Convert.ToInt32(sequence.Rows[j]["id"]);
                        if (allSSE.ContainsKey(id2))
                        {
                            var idScheduleAux = allSSE[id2].ToString();
                            sequence.Rows[j]["idSchedule"] = idScheduleAux;

                            // The stored schedule id must be GUID text, or the Guid constructor
                            // throws. If no schedule matches, the row keeps its schedule id but
                            // also keeps its placeholder times.
                            var scheduleAux = TimeTrackLogic.Logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == new Guid(idScheduleAux));
                            if (scheduleAux != null)
                            {
                                sequence.Rows[j]["minWorkHours"] = scheduleAux.MinWorkHours;
                                sequence.Rows[j]["entryHour"] = scheduleAux.EntryHour;
                                sequence.Rows[j]["exitHour"] = scheduleAux.ExitHour;
                            }
                        }
                        else
                        {
                            // Na criação de um scheduleSequence são sempre criados x elementos correspondentes ao x dias de sequencia. Este erro aparece se algum falhar
                            ShowAlertBox(Resx.Error, "Error");
                            ClearData();
                            return;
                        }
                    }
                }
                else
                {
                    // Este erro aparece caso o number de elementos de sequencia na tabela ssElement não coincida com o numberDays da sequencia na schedulesequence
                    ShowAlertBox(Resx.TheNumberOfElementsOfTheSequenceFoundInTheDatabaseDoesNotMatchTheExpectedContactTheAdministrator, "Error");
                    ClearData();
                    return;
                }
            }
            // Only the grid is rebound here; the spin value was already set above.
            ASPxGridViewSequentialScales.DataSource = sequence;
            ASPxGridViewSequentialScales.DataBind();
        }
    }

    /// <summary>
    /// Resets the form to a blank active record. The empty hashtables make a later save of an
    /// existing id treat every day as a new element and delete nothing.
    /// </summary>
    private void ClearData()
    {
        allSSE = new Hashtable();
        allSSEId = new Hashtable();

        ASPxTextBoxBreakStart.Text = string.Empty;
        ASPxTextBoxBreakEnd.Text = string.Empty;
        ASPxSpinEditNumberDays.Value = 0;
        ASPxCheckBoxAtive.Checked = true;

        // This clears the session table in place, so the grid and any later handler see the empty
        // list.
        sequence.Rows.Clear();
        ASPxGridViewSequentialScales.DataSource = sequence;
        ASPxGridViewSequentialScales.DataBind();
    }

    /// <summary>
    /// Load Initial data
    /// </summary>
    private void LoadInitialData()
    {
        // Column order matters, because ButtonDelete_Click writes these columns by position and
        // the Rows.Add calls pass values in this order: id, schedule, minimum hours, entry and
        // exit.
        sequence = new DataTable();
        sequence.Columns.Add("id", typeof(int));
        sequence.Columns.Add("idSchedule", typeof(Guid));
        sequence.Columns.Add("minWorkHours", typeof(DateTime));
        sequence.Columns.Add("entryHour", typeof(DateTime));
        sequence.Columns.Add("exitHour", typeof(DateTime));

        // This repeats the binding done in Page_Load, because Page_Load's own binding is skipped
        // when no table existed yet on the first request.
        var col = (GridViewDataComboBoxColumn)ASPxGridViewSequentialScales.Columns["idSchedule"];
        col.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ScheduleEnabledList;
        col.PropertiesComboBox.ValueField = "IdSchedules";
        col.PropertiesComboBox.TextField = "Name";
        ASPxGridViewSequentialScales.DataSource = sequence;
        ASPxGridViewSequentialScales.DataBind();
    }
    #endregion

    #region Buttons 
    /// <summary>
    /// New schedule addition
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        // Save handler. The permission check is repeated here because the button can post back
        // without going through the first-load branch of Page_Load.
        if ((!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalSchedulesCreate) && idSchedule == "-1") || (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalSchedulesUpdate) && idSchedule != "-1"))
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }
        // Validations
        if (ASPxTextBoxBreakStart.Text == string.Empty)
        {
            ShowAlertBox(Resx.YouHaveToFillTheCodeField, "Error");
            return;
        }

        if (ASPxTextBoxBreakEnd.Text == string.Empty)
        {
            ShowAlertBox(Resx.YouHaveToFillInTheNameField, "Error");
            return;
        }

        // Convert.ToInt32 turns a null spin value into 0, so an empty field fails here as well.
        if (Convert.ToInt32(ASPxSpinEditNumberDays.Value) == 0)
        {
            ShowAlertBox(Resx.YouHaveToFillTheNumberOfDays, "Error");
            return;
        }
        string code = ASPxTextBoxBreakStart.Text;
        string name = ASPxTextBoxBreakEnd.Text;
        // The grid's row count is used whenever the session table exists; the spin value is only a
        // fallback. For example, if the spin shows 5 but one row was inserted in the grid, 6 is
        // saved.
        int numberDays = sequence?.Rows.Count ?? Convert.ToInt32(ASPxSpinEditNumberDays.Value);
        bool enable = ASPxCheckBoxAtive.Checked;

        var sequenceSchedulesList = TimeTrackLogic.Logic.DbMethods.GetAllScheduleSequence();
        for (int i = 0; i < sequenceSchedulesList.Rows.Count; i++)
        {
            // Codes are compared as exact, case-sensitive strings against every stored sequence,
            // skipping the row whose id equals the current idSchedule, so an edited record may
            // keep its own code.
            if (sequenceSchedulesList.Rows[i]["code"].ToString() == ASPxTextBoxBreakStart.Text && sequenceSchedulesList.Rows[i]["idScheduleSequence"].ToString() != idSchedule)
            {
                ShowAlertBox(Resx.TheFieldCodeCantBeEqualToAnExistingOne, "Error");
                return;
            }
        }

        // The elements are written before the header update below, so they are already stored when
        // that update runs.
        if (idSchedule != "-1")
        {
            #region modSSE local aux
            // The clone lets entries be removed without touching the session hashtable; whatever
            // is left after the loop are stored elements that no day matched.
            Hashtable allSSEIdAux = (Hashtable)allSSEId.Clone();
            for (int j = 0; j < sequence.Rows.Count; j++)
            {
                int id2 = Convert.ToInt32(sequence.Rows[j]["id"]);
                string idScheduleAux = sequence.Rows[j]["idSchedule"].ToString();
                // Example: days 1 to 3 were loaded and the grid now has days 1 and 2 with day 2
                // changed. Day 1 is kept, day 2 is updated, and day 3 is left in the clone and
                // deleted below.
                if (allSSE.Contains(id2))
                {
                    string idScheduleAuxAnt = allSSE[id2].ToString();
                    if (idScheduleAux != idScheduleAuxAnt)
                    {
                        string idSSElement = allSSEId[id2].ToString();
                        // The element keeps its id and day number; only the schedule it points at
                        // changes.
                        TimeTrackLogic.Logic.DbMethods.UpdateSSElement(idSSElement, idSchedule, id2, idScheduleAux);
                        allSSEIdAux.Remove(id2);
                    }
                    else
                    {
                        allSSEIdAux.Remove(id2);
                    }
                }
                else
                {
                    // Days with no stored entry, such as ones added by raising the day count or by
                    // grid insert, become new elements under the existing sequence id.
                    string rowAdd = TimeTrackLogic.Logic.DbMethods.AddSSElement(idSchedule, id2, idScheduleAux);
                }
            }

            // Deletes the elements of days that no longer exist, for example after the day count
            // was lowered or a grid row was deleted.
            foreach (string idSSE in allSSEIdAux.Values)
            {
                TimeTrackLogic.Logic.DbMethods.DelSSElement(idSSE);
            }
            #endregion
            // Update for main object
            var rowsChanged = TimeTrackLogic.Logic.DbMethods.UpdateScheduleSequence(idSchedule, code, name, numberDays, enable);
            // The update result is read as a status: zero goes on to the audit and the success
            // redirect, and any other value shows the error and stops.
            if (rowsChanged != 0)
            {
                ShowAlertBox(Resx.ErrorChangingSequenceContactTheWebmaster, "Error");
                return;
            }
            else
            {
                // The same four comparisons are repeated for each audit language (PT, EN, FR, ES),
                // and only fields that differ from the loaded header add a ChangedField text,
                // which is given the field label, the old value and the new value.
                string changedFieldsPT = "",
                    s = "PT";
                if (dtSchedule.Rows[0]["code"].ToString() != ASPxTextBoxBreakStart.Text) changedFieldsPT += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s), time.track.logic.Shared.Rm_GetString("Code", s), dtSchedule.Rows[0]["code"].ToString(), ASPxTextBoxBreakStart.Text);
                if (dtSchedule.Rows[0]["name"].ToString() != ASPxTextBoxBreakEnd.Text) changedFieldsPT += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s), time.track.logic.Shared.Rm_GetString("Name", s), dtSchedule.Rows[0]["name"].ToString(), ASPxTextBoxBreakEnd.Text);
                // Days are compared as text: the stored value's string form against the spin
                // editor's displayed text.
                if (dtSchedule.Rows[0]["numberDays"].ToString() != ASPxSpinEditNumberDays.Text) changedFieldsPT += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s), time.track.logic.Shared.Rm_GetString("NumberOfDays", s), dtSchedule.Rows[0]["numberDays"].ToString(), ASPxSpinEditNumberDays.Text);
                if (Convert.ToBoolean(dtSchedule.Rows[0]["enable"]) != ASPxCheckBoxAtive.Checked) changedFieldsPT += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s), time.track.logic.Shared.Rm_GetString("ActiveF", s), dtSchedule.Rows[0]["enable"].ToString(), ASPxCheckBoxAtive.Checked.ToString());

                string scaleChangedPT = time.track.logic.Shared.Rm_GetString("SequentialScaleChanged", s) + " " + changedFieldsPT;
                string changedFieldsEN = "",
                    s1 = "EN";
                if (dtSchedule.Rows[0]["code"].ToString() != ASPxTextBoxBreakStart.Text) changedFieldsEN += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s1), time.track.logic.Shared.Rm_GetString("Code", s1), dtSchedule.Rows[0]["code"].ToString(), ASPxTextBoxBreakStart.Text);
                if (dtSchedule.Rows[0]["name"].ToString() != ASPxTextBoxBreakEnd.Text) changedFieldsEN += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s1), time.track.logic.Shared.Rm_GetString("Name", s1), dtSchedule.Rows[0]["name"].ToString(), ASPxTextBoxBreakEnd.Text);
                if (dtSchedule.Rows[0]["numberDays"].ToString() != ASPxSpinEditNumberDays.Text) changedFieldsEN += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s1), time.track.logic.Shared.Rm_GetString("NumberOfDays", s1), dtSchedule.Rows[0]["numberDays"].ToString(), ASPxSpinEditNumberDays.Text);
                if (Convert.ToBoolean(dtSchedule.Rows[0]["enable"]) != ASPxCheckBoxAtive.Checked) changedFieldsEN += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s1), time.track.logic.Shared.Rm_GetString("ActiveF", s1), dtSchedule.Rows[0]["enable"].ToString(), ASPxCheckBoxAtive.Checked.ToString());

                string scaleChangedEN = time.track.logic.Shared.Rm_GetString("SequentialScaleChanged", s1) + " " + changedFieldsEN;
                string changedFieldsFR = "",
                    s2 = "FR";
                if (dtSchedule.Rows[0]["code"].ToString() != ASPxTextBoxBreakStart.Text) changedFieldsFR += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s2), time.track.logic.Shared.Rm_GetString("Code", s2), dtSchedule.Rows[0]["code"].ToString(), ASPxTextBoxBreakStart.Text);
                if (dtSchedule.Rows[0]["name"].ToString() != ASPxTextBoxBreakEnd.Text) changedFieldsFR += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s2), time.track.logic.Shared.Rm_GetString("Name", s2), dtSchedule.Rows[0]["name"].ToString(), ASPxTextBoxBreakEnd.Text);
                if (dtSchedule.Rows[0]["numberDays"].ToString() != ASPxSpinEditNumberDays.Text) changedFieldsFR += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s2), time.track.logic.Shared.Rm_GetString("NumberOfDays", s2), dtSchedule.Rows[0]["numberDays"].ToString(), ASPxSpinEditNumberDays.Text);
                if (Convert.ToBoolean(dtSchedule.Rows[0]["enable"]) != ASPxCheckBoxAtive.Checked) changedFieldsFR += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s2), time.track.logic.Shared.Rm_GetString("ActiveF", s2), dtSchedule.Rows[0]["enable"].ToString(), ASPxCheckBoxAtive.Checked.ToString());

                string scaleChangedFR = time.track.logic.Shared.Rm_GetString("SequentialScaleChanged", s2) + " " + changedFieldsFR;
                string changedFieldsES = "",
                    s3 = "ES";
                if (dtSchedule.Rows[0]["code"].ToString() != ASPxTextBoxBreakStart.Text) changedFieldsES += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s3), time.track.logic.Shared.Rm_GetString("Code", s3), dtSchedule.Rows[0]["code"].ToString(), ASPxTextBoxBreakStart.Text);
                if (dtSchedule.Rows[0]["name"].ToString() != ASPxTextBoxBreakEnd.Text) changedFieldsES += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s3), time.track.logic.Shared.Rm_GetString("Name", s3), dtSchedule.Rows[0]["name"].ToString(), ASPxTextBoxBreakEnd.Text);
                if (dtSchedule.Rows[0]["numberDays"].ToString() != ASPxSpinEditNumberDays.Text) changedFieldsES += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s3), time.track.logic.Shared.Rm_GetString("NumberOfDays", s3), dtSchedule.Rows[0]["numberDays"].ToString(), ASPxSpinEditNumberDays.Text);
                if (Convert.ToBoolean(dtSchedule.Rows[0]["enable"]) != ASPxCheckBoxAtive.Checked) changedFieldsES += string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", s3), time.track.logic.Shared.Rm_GetString("ActiveF", s3), dtSchedule.Rows[0]["enable"].ToString(), ASPxCheckBoxAtive.Checked.ToString());

                string scaleChangedES = time.track.logic.Shared.Rm_GetString("SequentialScaleChanged", s3) + " " + changedFieldsES;
                // One audit call carries all four language texts plus the current user's id.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", scaleChangedPT, scaleChangedEN, scaleChangedFR, scaleChangedES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                ShowAlertBox(Resx.CaleSequentialChangedSuccessfully, "Success", "ConsultSequentialScales.aspx");
                return;
            }
        }
        else
        {
            // The returned text is the new sequence id; "0" and "-1" are treated as failure, and
            // nothing more is written in that case.
            string rowAdded = TimeTrackLogic.Logic.DbMethods.AddScheduleSequence(code, name, numberDays, enable);
            if (rowAdded != "0" && rowAdded != "-1")
            {
                for (int j = 0; j < sequence.Rows.Count; j++)
                {
                    int id2 = Convert.ToInt32(sequence.Rows[j]["id"]);
                    string idScheduleAux = sequence.Rows[j]["idSchedule"].ToString();
                    // Each grid row becomes an element with its day number and schedule. The first
                    // element that fails deletes the new sequence and stops, leaving no partial
                    // sequence behind.
                    string rowAddSSE = TimeTrackLogic.Logic.DbMethods.AddSSElement(rowAdded, id2, idScheduleAux);
                    if (rowAddSSE == "0" || rowAddSSE == "-1")
                    {
                        TimeTrackLogic.Logic.DbMethods.DelScheduleSequence(rowAdded);
                        ShowAlertBox(Resx.ErrorAddingTheSequenceContactTheAdministrator, "Error");
                        return;
                    }
                }
            }
            else
            {
                ShowAlertBox(Resx.ErrorAddingTheSequenceContactTheAdministrator, "Error");
                return;
            }
            // The creation audit lists code, name and days separated by " ; ", and appends the
            // localized active label only when the record is active.
            if (ASPxCheckBoxAtive.Checked)
            {
                string gameCreatedPT = time.track.logic.Shared.Rm_GetString("SequentialScaleCreated", "PT") + " " + ASPxTextBoxBreakStart.Text + " ; " + ASPxTextBoxBreakEnd.Text + " ; " + ASPxSpinEditNumberDays.Text + " ; " + time.track.logic.Shared.Rm_GetString("ActiveF", "PT");
                string gameCreatedEN = time.track.logic.Shared.Rm_GetString("SequentialScaleCreated", "EN") + " " + ASPxTextBoxBreakStart.Text + " ; " + ASPxTextBoxBreakEnd.Text + " ; " + ASPxSpinEditNumberDays.Text + " ; " + time.track.logic.Shared.Rm_GetString("ActiveF", "EN");
                string gameCreatedFR = time.track.logic.Shared.Rm_GetString("SequentialScaleCreated", "FR") + " " + ASPxTextBoxBreakStart.Text + " ; " + ASPxTextBoxBreakEnd.Text + " ; " + ASPxSpinEditNumberDays.Text + " ; " + time.track.logic.Shared.Rm_GetString("ActiveF", "FR");
                string gameCreatedES = time.track.logic.Shared.Rm_GetString("SequentialScaleCreated", "ES") + " " + ASPxTextBoxBreakStart.Text + " ; " + ASPxTextBoxBreakEnd.Text + " ; " + ASPxSpinEditNumberDays.Text + " ; " + time.track.logic.Shared.Rm_GetString("ActiveF", "ES");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", gameCreatedPT, gameCreatedEN, gameCreatedFR, gameCreatedES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            else
            {
                string gameCreatedPT = time.track.logic.Shared.Rm_GetString("SequentialScaleCreated", "PT") + " " + ASPxTextBoxBreakStart.Text + " ; " + ASPxTextBoxBreakEnd.Text + " ; " + ASPxSpinEditNumberDays.Text + " ; ";
                string gameCreatedEN = time.track.logic.Shared.Rm_GetString("SequentialScaleCreated", "EN") + " " + ASPxTextBoxBreakStart.Text + " ; " + ASPxTextBoxBreakEnd.Text + " ; " + ASPxSpinEditNumberDays.Text + " ; ";
                string gameCreatedFR = time.track.logic.Shared.Rm_GetString("SequentialScaleCreated", "FR") + " " + ASPxTextBoxBreakStart.Text + " ; " + ASPxTextBoxBreakEnd.Text + " ; " + ASPxSpinEditNumberDays.Text + " ; ";
                string gameCreatedES = time.track.logic.Shared.Rm_GetString("SequentialScaleCreated", "ES") + " " + ASPxTextBoxBreakStart.Text + " ; " + ASPxTextBoxBreakEnd.Text + " ; " + ASPxSpinEditNumberDays.Text + " ; ";
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", gameCreatedPT, gameCreatedEN, gameCreatedFR, gameCreatedES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            // The success alert also carries the list page as a target.
            ShowAlertBox(Resx.ScaleSequentialAddedSuccessfully, "Success", "ConsultSequentialScales.aspx");
            return;
        }
    }

    /// <summary>
    /// Clear sequence
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ButtonDelete_Click(object sender, EventArgs e)
    {
        // Resets every day to the fixed placeholder schedule and today's date and renumbers the
        // days from 1. The session table changes, but nothing is written to the database until
        // Save.
        DateTime date = DateTime.Now.Date;
        try
        {
            int aux = 1;
            for (int j = 0; j < sequence.Rows.Count; j++)
            {
                sequence.Rows[j][0] = aux;
                // The column positions match the order set in LoadInitialData: 0 is id, 1 is
                // schedule, and 2 to 4 are the times.
                sequence.Rows[j][1] = Guid.Parse("0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af");
                sequence.Rows[j][2] = date;
                sequence.Rows[j][3] = date;
                sequence.Rows[j][4] = date;
                aux++;
            }

        }
        catch (Exception)
        {

        }
        // The clear action is audited right away in all four languages, even though only the
        // session table has changed.
        string gamePT = string.Format(time.track.logic.Shared.Rm_GetString("DailyPlanSequentialClear", "PT"));
        string gameEN = string.Format(time.track.logic.Shared.Rm_GetString("DailyPlanSequentialClear", "EN"));
        string gameFR = string.Format(time.track.logic.Shared.Rm_GetString("DailyPlanSequentialClear", "FR"));
        string gameES = string.Format(time.track.logic.Shared.Rm_GetString("DailyPlanSequentialClear", "ES"));
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", gamePT, gameEN, gameFR, gameES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        // The grid is rebound so the reset rows show in the same response.
        ASPxGridViewSequentialScales.DataSource = sequence;
        ASPxGridViewSequentialScales.DataBind();
    }

    #endregion

    /// <summary>
    /// Back button: leaves for the list page without saving; the session tables stay as they are.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("ConsultSequentialScales.aspx");
    }

    #region Sequential Scales
    /// <summary>
    /// Resizes the day list to the spin value without a postback event; BindDetails calls it
    /// directly. New rows get DateTime.MinValue times, whereas the event handler below uses today's
    /// date.
    /// </summary>
    protected void ASPxSpinEditNumberDays_ValueChangedNoPostBack()
    {
        // A null value becomes 0. Writing the converted integer back keeps the editor showing the
        // whole number that was used.
        int numberDays = Convert.ToInt32(ASPxSpinEditNumberDays.Value);
        ASPxSpinEditNumberDays.Value = numberDays;
        // An equal count changes nothing, so the rows keep their schedules and times.
        if (numberDays == sequence.Rows.Count) return;

        // Zero days clears every row instead of resizing.
        if (numberDays == 0)
        {
            sequence.Rows.Clear();
            ASPxGridViewSequentialScales.DataSource = sequence;
            ASPxGridViewSequentialScales.DataBind();
            return;
        }

        DateTime date = DateTime.MinValue;

        if (sequence.Rows.Count == 0)
        {
            for (int j = 0; j < numberDays; j++)
            {
                sequence.Rows.Add(j + 1, Guid.Parse("0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af"), date, date, date);
            }
        }
        else if (sequence.Rows.Count < numberDays)
        {
            // Growing appends days numbered from the current count plus one. For example, going
            // from 3 to 5 rows adds days 4 and 5 with the placeholder schedule, and existing rows
            // are left alone.
            for (int j = sequence.Rows.Count; j < numberDays; j++)
            {
                sequence.Rows.Add(j + 1, Guid.Parse("0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af"), date, date, date);
            }
        }
        else
        {
            // Shrinking removes rows from the end, and the indexes still to be visited stay valid.
            // For example, going from 5 to 2 removes indexes 4, 3 and 2.
            for (int j = sequence.Copy().Rows.Count - 1; j > numberDays - 1; j--)
            {
                sequence.Rows.RemoveAt(j);
            }
        }


        ASPxGridViewSequentialScales.DataSource = sequence;
        ASPxGridViewSequentialScales.DataBind();
    }

    /// <summary>
    /// Spin editor change event. Its logic matches the method above, except that new rows are
    /// stamped with today's date.
    /// </summary>
    protected void ASPxSpinEditNumberDays_ValueChanged(object sender, EventArgs e)
    {
        int numberDays = Convert.ToInt32(ASPxSpinEditNumberDays.Value);
        ASPxSpinEditNumberDays.Value = numberDays;
        if (numberDays == sequence.Rows.Count) return;

        if (numberDays == 0)
        {
            sequence.Rows.Clear();
            ASPxGridViewSequentialScales.DataSource = sequence;
            ASPxGridViewSequentialScales.DataBind();
            return;
        }

        // Only the date part is kept, so new placeholder rows show midnight times.
        DateTime date = DateTime.Now.Date;

        if (sequence.Rows.Count == 0)
        {
            for (int j = 0; j < numberDays; j++)
            {
                sequence.Rows.Add(j + 1, Guid.Parse("0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af"), date, date, date);
            }
        }
        else if (sequence.Rows.Count < numberDays)
        {
            for (int j = sequence.Rows.Count; j < numberDays; j++)
            {
                sequence.Rows.Add(j + 1, Guid.Parse("0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af"), date, date, date);
            }
        }
        else
        {
            for (int j = sequence.Copy().Rows.Count - 1; j > numberDays - 1; j--)
            {
                sequence.Rows.RemoveAt(j);
            }
        }


        ASPxGridViewSequentialScales.DataSource = sequence;
        ASPxGridViewSequentialScales.DataBind();
    }

    /// <summary>
    /// Applies a grid edit to the session table only. The grid's own update is cancelled, and the
    /// edit form is closed first.
    /// </summary>
    protected void ASPxGridViewSequentialScales_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        ASPxGridViewSequentialScales.CancelEdit();
        e.Cancel = true;

        for (int j = 0; j < sequence.Rows.Count; j++)
        {
            // Rows are matched by comparing the id as text with the grid key.
            if (sequence.Rows[j]["id"].ToString() == e.Keys["id"].ToString())
            {
                sequence.Rows[j]["idSchedule"] = e.NewValues["idSchedule"];
                // The new value must be GUID text, or the Guid constructor throws. If no schedule
                // matches, the schedule id is still set but the old times remain.
                var scheduleAux = TimeTrackLogic.Logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == new Guid(e.NewValues["idSchedule"].ToString()));
                if (scheduleAux != null)
                {
                    sequence.Rows[j]["minWorkHours"] = scheduleAux.MinWorkHours;
                    sequence.Rows[j]["entryHour"] = scheduleAux.EntryHour;
                    sequence.Rows[j]["exitHour"] = scheduleAux.ExitHour;
                }
            }
        }
    }

    /// <summary>
    /// Deletes a day from the session table only; the grid's own delete is cancelled.
    /// </summary>
    protected void ASPxGridViewSequentialScales_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        ASPxGridViewSequentialScales.CancelEdit();
        e.Cancel = true;

        // The row is looked up by its day id through a DataTable filter expression, and only the
        // first match is removed. Remaining days are then renumbered 1..n.
        DataRow[] toDelete = sequence.Select("id = " + e.Keys[ASPxGridViewSequentialScales.KeyFieldName]?.ToString());
        // After renumbering, Save matches days by their new numbers. For example, deleting day 2
        // of 4 leaves days 1 to 3: day 2 is compared with stored day 2, day 3 with stored day 3,
        // and stored day 4 is deleted.
        if (toDelete.Length > 0)
        {
            sequence.Rows.Remove(toDelete[0]);
            for (int j = 0; j < sequence.Rows.Count; j++)
            {
                sequence.Rows[j]["id"] = j + 1;
            }
        }
    }

    /// <summary>
    /// Adds a day from the grid's insert form to the session table. The grid's own insert is
    /// cancelled, and a schedule that cannot be found adds nothing.
    /// </summary>
    protected void ASPxGridViewSequentialScales_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        ASPxGridViewSequentialScales.CancelEdit();
        e.Cancel = true;

        var scheduleAux = TimeTrackLogic.Logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == new Guid(e.NewValues["idSchedule"].ToString()));
        if (scheduleAux != null)
        {
            // The new day takes the last row's id plus one, or 1 for an empty list. For example,
            // rows 1 to 3 give day 4. The spin value is not changed, but Save counts rows, so the
            // new day is included.
            int newId = sequence.Rows.Count > 0 ? Convert.ToInt32(sequence.Rows[sequence.Rows.Count - 1]["id"]) + 1 : 1;
            // Times are copied from the chosen schedule, so the grid shows them without another
            // lookup.
            sequence.Rows.Add(newId, Guid.Parse(e.NewValues[1].ToString()), scheduleAux.MinWorkHours, scheduleAux.EntryHour, scheduleAux.ExitHour);
            // The new day is kept out of allSSE so Save adds it as a new element. allSSE is null
            // until a record has been loaded or cleared.
            if (allSSE != null && allSSE.ContainsKey(newId))
            {
                allSSE.Remove(newId);
            }
        }
    }
    #endregion
}
