/*
 * Code-behind for a page that applies a sequential plan, a numbered list of schedules, to a
 * monthly scale profile over a date range. On first load the page fills the profile, plan and
 * weekday lists and builds an empty working table in session. Choosing a plan fills that table
 * with one row per plan position. Saving walks the chosen dates and writes the plan's schedules,
 * in turn, into the profile's month schedules for those days. Working state is kept in session so
 * that postbacks and callbacks between these steps all see the same table and the same plan
 * lookup.
 */
using System;
using System.Data;
using System.Collections;
using DevExpress.Web;
using System.Linq;
using System.Web.UI.WebControls;
using static time.track.utils.Shared;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

public partial class SequentialScales_ApplySequentialScales : BasePageExtended
{
    /// <summary>
    /// Working table of plan positions shown in the grid, kept in session so its rows survive
    /// postbacks; it is created in LoadAllAuxiliarItems, filled by plan selection and read by the
    /// save handler in row order.
    /// </summary>
    public DataTable sequence2 { get { return (DataTable)Session["ApplySequentialScales_sequence2"]; } set { Session.Add("ApplySequentialScales_sequence2", value); } }
    /// <summary>
    /// Id of the plan picked in ASPxComboBox1, kept in session as a string; "0" means no plan is
    /// selected yet.
    /// </summary>
    public string idSelectedSS { get { return (string)Session["ApplySequentialScales_idSelectedSS"]; } set { Session.Add("ApplySequentialScales_idSelectedSS", value); } }
    /// <summary>
    /// Maps each enabled plan id (string) to its number of days; plan selection uses it to decide
    /// how many position rows to build.
    /// </summary>
    public Hashtable allSeqSchedulesAux { get { return (Hashtable)Session["ApplySequentialScales_allSeqSchedulesAux"]; } set { Session.Add("ApplySequentialScales_allSeqSchedulesAux", value); } }
    /// <summary>
    /// Plan position number to schedule id for the currently selected plan; a plain field, not
    /// session-backed, so it only lives for the request that builds it.
    /// </summary>
    private Hashtable allSSE2;

    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;

    protected DevExpress.Web.ASPxButton ButtonSave;
    protected DevExpress.Web.ASPxButton ASPxButtonClear;
    protected DevExpress.Web.ASPxLabel ASPxLabel2;
    protected DevExpress.Web.ASPxComboBox ASPxComboBox1;
    protected DevExpress.Web.ASPxLabel ASPxLabelNumber;
    protected DevExpress.Web.ASPxComboBox ASPxComboBoxNumber;
    protected DevExpress.Web.ASPxLabel ASPxLabelDaysToUsePackageHours;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEditDaysToRepeat;
    protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxSequence;
    protected System.Web.UI.WebControls.Label Label2;
    protected DevExpress.Web.ASPxLabel ASPxLabelScale;
    protected DevExpress.Web.ASPxLabel ASPxLabelErroNome;
    protected DevExpress.Web.ASPxComboBox ASPxComboBoxScale;
    protected DevExpress.Web.ASPxLabel ASPxLabel5;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected DevExpress.Web.ASPxLabel ASPxLabel1;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    protected System.Web.UI.WebControls.Label Label3;
    /// <summary>
    /// Bound to sequence2, so its visible row count is the plan length the save handler checks in
    /// non-cyclic mode.
    /// </summary>
    protected DevExpress.Web.ASPxGridView ASPxGridViewSequentialScales;

    #region PAGE_LOAD
    /// <summary>
    /// Access needs either a cloud installation or a licence with the scales module; any other
    /// request stops before doing anything.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(null,
            TimeTrackLogic?.IsCloud() ?? false ? true : TimeTrackLogic?.fLicence?.ModuleScales ?? false))
        {
            return;
        }

        // Texts are set on every request, not only the first, so every postback response also
        // carries the localized labels.
        loadLanguageResources();

        // Lists, session state and default dates are set up only on the first GET; later postbacks
        // keep what the user chose.
        if (!this.IsCallback && !this.IsPostBack)
        {
            AddViewPageAudit("ApplySequentialScales");
            this.LoadAllAuxiliarItems();

            ASPxDateEdit1.Date = DateTime.Now;
            ASPxDateEdit2.Date = DateTime.Now;

            // Marks that no plan is chosen; ASPxComboBox1_SelectedIndexChanged sets it again when
            // one is picked.
            idSelectedSS = "0";
        }
    }

    /// <summary>
    /// Sets breadcrumb, active menu, grid texts and every label and button caption from the
    /// localized resources.
    /// </summary>
    private void loadLanguageResources()
    {
        this.UpdateBreadcrumbText(Resx.Schedules, Resx.ApplySequentialScales);
        SetActiveMenuItems("ParentSchedules", "ApplySequentialScales");

        ConfigureGridResources(ASPxGridViewSequentialScales);

        PageHeaderLabel.Text = Resx.ApplySequentialScales;
        Label3.Text = Resx.SequentialPlanSelected;
        ASPxButtonClear.Text = Resx.Clean;
        ButtonSave.Text = Resx.Save;
        ASPxLabel5.Text = Resx.StartDate + ":";
        ASPxLabel1.Text = Resx.EndDate + ":";
        ASPxLabel2.Text = Resx.SequentialPlan + ":";
        ASPxLabelScale.Text = Resx.MonthlyScale + ":";
        ASPxLabelNumber.Text = Resx.SequenceStartN + ":";
        ASPxCheckBoxSequence.Text = Resx.CyclicSequence;
        ASPxLabelDaysToUsePackageHours.Text = Resx.DaysOfTheWeekWhereThePlanIsApplied + ":";

    }
    #endregion

    /// <summary>
    /// Resets the form to its initial state; sequence2 must already exist, because its rows are
    /// cleared and it is rebound to the grid.
    /// </summary>
    private void ClearData()
    {
        ASPxDateEdit1.Date = DateTime.Now;
        ASPxDateEdit2.Date = DateTime.Now;
        ASPxComboBoxNumber.SelectedIndex = 0;
        ASPxComboBoxScale.SelectedIndex = 0;
        ASPxCheckBoxSequence.Checked = true;
        ASPxComboBox1.SelectedItem = null;
        // Only rows are removed; the columns built in LoadAllAuxiliarItems stay for later plan
        // selections.
        sequence2.Rows.Clear();
        ASPxGridViewSequentialScales.DataSource = sequence2;
        ASPxGridViewSequentialScales.DataBind();
        // The start-number combo stays disabled until a plan is chosen and
        // LoadComboScheduleSequenceItems refills it.
        ASPxComboBoxNumber.Enabled = false;
        ASPxComboBoxNumber.SelectedItem = null;

        // The weekday list lives inside the drop-down template, so it is looked up by id; indexes
        // 0 to 7 are the seven weekdays and the holiday entry added in LoadAllAuxiliarItems.
        ASPxListBox lbc = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBoxDaysToRepeat");
        if (lbc != null)
        {
            if (lbc.Items[0].Selected)
            {
                lbc.Items[0].Selected = false;
            }
            if (lbc.Items[1].Selected)
            {
                lbc.Items[1].Selected = false;
            }
            if (lbc.Items[2].Selected)
            {
                lbc.Items[2].Selected = false;
            }
            if (lbc.Items[3].Selected)
            {
                lbc.Items[3].Selected = false;
            }
            if (lbc.Items[4].Selected)
            {
                lbc.Items[4].Selected = false;
            }
            if (lbc.Items[5].Selected)
            {
                lbc.Items[5].Selected = false;
            }
            if (lbc.Items[6].Selected)
            {
                lbc.Items[6].Selected = false;
            }
            if (lbc.Items[7].Selected)
            {
                lbc.Items[7].Selected = false;
            }
            // Clears the comma text the drop-down shows for its selected items.
            ASPxDropDownEditDaysToRepeat.Text = "";
        }
    }

    /// <summary>
    /// Builds numbDays placeholder rows and matching start-number items; for numbDays 3 the combo
    /// gets "1","2","3" and sequence2 gets rows with id 1, 2 and 3.
    /// </summary>
    private void LoadComboScheduleSequenceItems(int numbDays)
    {
        // Default DateTime (year 1, midnight) fills the three time columns until a real schedule
        // replaces it.
        DateTime auxDateDefaults = new DateTime();

        sequence2.Rows.Clear();
        ASPxComboBoxNumber.Items.Clear();

        for (int j = 0; j < numbDays; j++)
        {
            ListEditItem aux_lei = new ListEditItem((j + 1).ToString());
            ASPxComboBoxNumber.Items.Add(aux_lei);

            // Values go in by position, so they must follow the column order id, idSchedule, name,
            // minWorkHours, entryHour, exitHour; idSchedule and name start as the text "1".
            sequence2.Rows.Add(new object[] { (j + 1), 1, 1, auxDateDefaults, auxDateDefaults, auxDateDefaults });
        }

        ASPxComboBoxNumber.DataBind();

        // Selecting index 0 makes the plan start at position 1 unless the user picks another.
        ASPxComboBoxNumber.SelectedIndex = 0;
        ASPxComboBoxNumber.Enabled = true;

    }

    /// <summary>
    /// Runs once on first load: creates the session table, binds the profile combo, builds the
    /// weekday list and binds only enabled plans with their day counts.
    /// </summary>
    private void LoadAllAuxiliarItems()
    {
        sequence2 = new DataTable();
        sequence2.Columns.Add("id", typeof(int));
        sequence2.Columns.Add("idSchedule", typeof(string));
        sequence2.Columns.Add("name", typeof(string));
        sequence2.Columns.Add("minWorkHours", typeof(DateTime));
        sequence2.Columns.Add("entryHour", typeof(DateTime));
        sequence2.Columns.Add("exitHour", typeof(DateTime));

        ASPxComboBoxScale.Items.Clear();
        // Profiles show their Name and carry IdProfile as value; the save handler reads that value
        // as the target profile.
        ASPxComboBoxScale.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ProfileEnabledList;
        ASPxComboBoxScale.TextField = "Name";
        ASPxComboBoxScale.ValueField = "IdProfile";
        ASPxComboBoxScale.DataBind();

        try
        {
            ASPxListBox lbc = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBoxDaysToRepeat");
            // The list is only rebuilt when it holds fewer than seven items, so an already
            // populated list is left as it is.
            if (lbc != null && lbc.Items.Count < 7)
            {
                lbc.Items.Clear();
                DataTable daysToRepeat = new DataTable();
                daysToRepeat.Columns.Add("id", typeof(string));
                daysToRepeat.Columns.Add("name", typeof(string));
                // Ids 1 to 8 run from Sunday to Saturday then holidays; the save handler matches
                // selections by these localized texts, so text and order must stay in line with
                // the checks there.
                daysToRepeat.Rows.Add(new object[] { 1, Resx.Sunday });
                daysToRepeat.Rows.Add(new object[] { 2, Resx.Monday });
                daysToRepeat.Rows.Add(new object[] { 3, Resx.Tuesday });
                daysToRepeat.Rows.Add(new object[] { 4, Resx.Wednesday });
                daysToRepeat.Rows.Add(new object[] { 5, Resx.Thursday });
                daysToRepeat.Rows.Add(new object[] { 6, Resx.Friday });
                daysToRepeat.Rows.Add(new object[] { 7, Resx.Saturday });
                daysToRepeat.Rows.Add(new object[] { 8, Resx.Holidays });

                lbc.DataSource = daysToRepeat;
                lbc.ValueField = "id";
                lbc.TextField = "name";
                lbc.DataBind();
            }
        }
        catch (Exception ex)
        {
            // A failure here is only logged, so the page still loads its other lists without the
            // weekday options.
            Log.Error("", ex);
        }

        allSeqSchedulesAux = new Hashtable();
        DataTable dtss = TimeTrackLogic.Logic.DbMethods.GetAllScheduleSequence();

        // Clone copies only the schema, so ndtss starts empty and receives only enabled plans.
        DataTable ndtss = dtss.Clone();

        ndtss.Columns.Add("display", typeof(string));

        for (int i = 0; i < dtss.Rows.Count; i++)
        {
            bool enabled = Convert.ToBoolean(dtss.Rows[i]["enable"]);
            if (enabled)
            {
                string sid = dtss.Rows[i]["idScheduleSequence"].ToString();
                string code = dtss.Rows[i]["code"].ToString();
                string name = dtss.Rows[i]["name"].ToString();
                int numbDays = Convert.ToInt32(dtss.Rows[i]["numberDays"]);
                // Hashtable.Add throws on a repeated key, so each enabled plan id must appear once
                // in the result.
                allSeqSchedulesAux.Add(sid, numbDays);

                // Values are placed by position, matching the cloned columns followed by display;
                // a plan with code "A1" and name "Night" shows as "A1 - Night".
                ndtss.Rows.Add(new object[] { sid, code, name, numbDays, enabled, code + " - " + name });
            }
        }

        ASPxComboBox1.DataSource = ndtss;
        ASPxComboBox1.ValueField = "idScheduleSequence";
        ASPxComboBox1.TextField = "display";
        ASPxComboBox1.DataBind();
    }

    /// <summary>
    /// Save handler: validates the form, collects target dates, records an audit entry, then writes
    /// one schedule per date into the profile's month schedules and reports how many days were set.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        // Time of day is dropped so the comparisons and the day loop below work on whole days.
        DateTime date1 = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day);
        DateTime date2 = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day);

        // A fixed profile id is rejected here with the message that a monthly scale must be
        // selected.
        if (ASPxComboBoxScale.Value.ToString() == "88ef540a-3a00-4187-9cd8-89bd5877e692")
        {
            ShowAlertBox(Resx.YouMustSelectAMonthlyScale, "Error", "");
            return;
        }

        string idProfile = ASPxComboBoxScale.Value.ToString();

        if (date1 > date2)
        {
            ShowAlertBox(Resx.TheBeginDateHasToBeHigherThanTheEndDate, "Error", "");
            return;
        }
        ArrayList daysOfWeek = new ArrayList();

        // Selections are collected by their displayed text, which the day loop below compares with
        // the same localized resource strings.
        ASPxListBox lbc = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBoxDaysToRepeat");
        if (lbc != null)
        {
            if (lbc.Items[0].Selected)
            {
                daysOfWeek.Add(lbc.Items[0].Text);
            }
            if (lbc.Items[1].Selected)
            {
                daysOfWeek.Add(lbc.Items[1].Text);
            }
            if (lbc.Items[2].Selected)
            {
                daysOfWeek.Add(lbc.Items[2].Text);
            }
            if (lbc.Items[3].Selected)
            {
                daysOfWeek.Add(lbc.Items[3].Text);
            }
            if (lbc.Items[4].Selected)
            {
                daysOfWeek.Add(lbc.Items[4].Text);
            }
            if (lbc.Items[5].Selected)
            {
                daysOfWeek.Add(lbc.Items[5].Text);
            }
            if (lbc.Items[6].Selected)
            {
                daysOfWeek.Add(lbc.Items[6].Text);
            }
            if (lbc.Items[7].Selected)
            {
                daysOfWeek.Add(lbc.Items[7].Text);
            }
        }
        if (daysOfWeek.Count == 0)
        {
            ShowAlertBox(Resx.YouMustSelectAtLeastOneDayAWeekWhereThePlanWillBeApplied, "Error", "");
            return;
        }

        ArrayList WeekDaysRepeat = new ArrayList();

        // Walks every day from date1 through date2 inclusive; each branch adds one day, so the
        // loop always ends.
        DateTime idate = date1;
        while (idate <= date2)
        {
            // When the IgnoreHolidays parameter is on, the holiday entry is selected and the day
            // is not a holiday, the date is taken whatever its weekday; otherwise the weekday
            // switch decides.
            if ((TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays) &&
                (!TimeTrackLogic.Logic.IsHoliday(idate.Day, idate.Month, idate.Year)) &&
                (daysOfWeek.Contains(Resx.Holidays)))
            {
                WeekDaysRepeat.Add(idate);
                idate = idate.AddDays(1);
            }
            else
            {
                // A day is taken when its weekday's localized name was selected; for a range from
                // a Monday to the following Sunday with Monday and Wednesday selected, two dates
                // are taken.
                switch (idate.DayOfWeek)
                {
                    case DayOfWeek.Friday:
                        if (daysOfWeek.Contains(Resx.Friday))
                        {
                            WeekDaysRepeat.Add(idate);
                            idate = idate.AddDays(1);
                        }
                        else
                        {
                            idate = idate.AddDays(1);
                        }
                        break;

                    case DayOfWeek.Monday:
                        if (daysOfWeek.Contains(Resx.Monday))
                        {
                            WeekDaysRepeat.Add(idate);
                            idate = idate.AddDays(1);
                        }
                        else
                        {
                            idate = idate.AddDays(1);
                        }
                        break;

                    case DayOfWeek.Saturday:
                        if (daysOfWeek.Contains(Resx.Saturday))
                        {
                            WeekDaysRepeat.Add(idate);
                            idate = idate.AddDays(1);
                        }
                        else
                        {
                            idate = idate.AddDays(1);
                        }
                        break;

                    case DayOfWeek.Sunday:
                        if (daysOfWeek.Contains(Resx.Sunday))
                        {
                            WeekDaysRepeat.Add(idate);
                            idate = idate.AddDays(1);
                        }
                        else
                        {
                            idate = idate.AddDays(1);
                        }
                        break;

                    case DayOfWeek.Thursday:
                        if (daysOfWeek.Contains(Resx.Thursday))
                        {
                            WeekDaysRepeat.Add(idate);
                            idate = idate.AddDays(1);
                        }
                        else
                        {
                            idate = idate.AddDays(1);
                        }
                        break;

                    case DayOfWeek.Tuesday:
                        if (daysOfWeek.Contains(Resx.Tuesday))
                        {
                            WeekDaysRepeat.Add(idate);
                            idate = idate.AddDays(1);
                        }
                        else
                        {
                            idate = idate.AddDays(1);
                        }
                        break;

                    case DayOfWeek.Wednesday:
                        if (daysOfWeek.Contains(Resx.Wednesday))
                        {
                            WeekDaysRepeat.Add(idate);
                            idate = idate.AddDays(1);
                        }
                        else
                        {
                            idate = idate.AddDays(1);
                        }
                        break;
                    default:
                        idate = idate.AddDays(1);
                        break;
                }
            }
        }

        // A range and weekday choice that hit no date stops here, before any audit or write.
        if (WeekDaysRepeat.Count == 0)
        {
            ShowAlertBox(Resx.ImpossibleToApplySequenceTheNumberOfAccordingDayOptionsIs0, "Error", "");
            return;
        }

        // One-based plan position to start from; index 2 in the combo means start at position 3.
        int idScheduleSequenceNumber = ASPxComboBoxNumber.SelectedIndex + 1;

        // Without cyclic mode the plan runs once from the start position: with 5 rows and start 3
        // only 3 positions remain, so 4 target dates are refused.
        if ((!ASPxCheckBoxSequence.Checked) && (ASPxGridViewSequentialScales.VisibleRowCount - idScheduleSequenceNumber + 1 < WeekDaysRepeat.Count))
        {
            ShowAlertBox(Resx.TheNumberOfDaysToImplementTheSequenceIsLessThanTheNumberOfDaysAvailableInTheSequencePleaseSelectTheOptionCyclicSequence, "Error", "");
            return;
        }

        int numbMarcDoubt = 0;
        //VERIFICAR A EXISTENCIA DE CONFLITOS DE MARCACOES DUBIAS -----------
        Hashtable todaysSchedules = new Hashtable();
        // Reads each target date's current schedule for the profile; dates whose lookup throws are
        // left out and later go through the month lookup instead.
        foreach (DateTime day in WeekDaysRepeat)
        {
            try
            {
                DataTable idProfileIdScheduleAndIdMonthScheduleFromDate = TimeTrackLogic.Logic.DbMethods.GetProfileIdScheduleAndIdMonthScheduleFromDate(idProfile, day);
                string current_idSchedule = idProfileIdScheduleAndIdMonthScheduleFromDate.Rows[0]["idSchedules"].ToString();

                // Only dates with a real schedule (not "0" or "-1") are cached, together with
                // their month schedule row, for the write loop.
                if (current_idSchedule != "0" && current_idSchedule != "-1")
                {
                    if (current_idSchedule != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
                    {
                        numbMarcDoubt++;
                    }
                    todaysSchedules.Add(day, idProfileIdScheduleAndIdMonthScheduleFromDate);
                }

            }
            catch (Exception ex)
            {
                //ignore excepcao
            }
        }


        //FIM VERIFICAR A EXISTENCIA DE CONFLITOS DE MARCACOES DUBIAS -------

        ArrayList listIdSchedules = new ArrayList();
        // Rotates the plan so it begins at the start position: with 4 rows and start 3 the order
        // is rows 3, 4, 1, 2.
        for (int i = idScheduleSequenceNumber - 1; i < sequence2.Rows.Count; i++)
        {
            string idscheduleT = sequence2.Rows[i]["idSchedule"].ToString();

            listIdSchedules.Add(idscheduleT);
        }
        for (int i = 0; i < idScheduleSequenceNumber - 1; i++)
        {
            string idscheduleT = sequence2.Rows[i]["idSchedule"].ToString();
            listIdSchedules.Add(idscheduleT);
        }

        // ADICIONAR AUDIT
        if (ASPxCheckBoxSequence.Checked)
        {
            // Audit text arguments in order: plan, profile, start number, selected days text,
            // start date text, end date text; the same text is formatted for PT, EN, FR and ES.
            string temp_pt = string.Format(Shared.Rm_GetString("ApplySequentialScaleCiclic", "PT"),
                ASPxComboBox1.SelectedItem.Text,
                ASPxComboBoxScale.SelectedItem.Text,
                ASPxComboBoxNumber.SelectedItem.Text,
                ASPxDropDownEditDaysToRepeat.Text,
                ASPxDateEdit1.Text,
                ASPxDateEdit2.Text);

            string temp_en = string.Format(Shared.Rm_GetString("ApplySequentialScaleCiclic", "EN"),
                ASPxComboBox1.SelectedItem.Text,
                ASPxComboBoxScale.SelectedItem.Text,
                ASPxComboBoxNumber.SelectedItem.Text,
                ASPxDropDownEditDaysToRepeat.Text,
                ASPxDateEdit1.Text,
                ASPxDateEdit2.Text);

            string temp_fr = string.Format(Shared.Rm_GetString("ApplySequentialScaleCiclic", "FR"),
                ASPxComboBox1.SelectedItem.Text,
                ASPxComboBoxScale.SelectedItem.Text,
                ASPxComboBoxNumber.SelectedItem.Text,
                ASPxDropDownEditDaysToRepeat.Text,
                ASPxDateEdit1.Text,
                ASPxDateEdit2.Text);

            string temp_es = string.Format(Shared.Rm_GetString("ApplySequentialScaleCiclic", "ES"),
                ASPxComboBox1.SelectedItem.Text,
                ASPxComboBoxScale.SelectedItem.Text,
                ASPxComboBoxNumber.SelectedItem.Text,
                ASPxDropDownEditDaysToRepeat.Text,
                ASPxDateEdit1.Text,
                ASPxDateEdit2.Text);

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", //Aplicar escalas sequencial
                                      temp_pt,
                                      temp_en,
                                      temp_fr,
                                      temp_es,
                                      TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        }
        else //nao ciclica
        {
            string temp_pt = string.Format(Shared.Rm_GetString("ApplySequentialScaleCiclic", "PT"),
                ASPxComboBox1.SelectedItem.Text,
                ASPxComboBoxScale.SelectedItem.Text,
                ASPxComboBoxNumber.SelectedItem.Text,
                ASPxDropDownEditDaysToRepeat.Text,
                ASPxDateEdit1.Text,
                ASPxDateEdit2.Text);

            string temp_en = string.Format(Shared.Rm_GetString("ApplySequentialScaleCiclic", "EN"),
                ASPxComboBox1.SelectedItem.Text,
                ASPxComboBoxScale.SelectedItem.Text,
                ASPxComboBoxNumber.SelectedItem.Text,
                ASPxDropDownEditDaysToRepeat.Text,
                ASPxDateEdit1.Text,
                ASPxDateEdit2.Text);

            string temp_fr = string.Format(Shared.Rm_GetString("ApplySequentialScaleCiclic", "FR"),
                ASPxComboBox1.SelectedItem.Text,
                ASPxComboBoxScale.SelectedItem.Text,
                ASPxComboBoxNumber.SelectedItem.Text,
                ASPxDropDownEditDaysToRepeat.Text,
                ASPxDateEdit1.Text,
                ASPxDateEdit2.Text);

            string temp_es = string.Format(Shared.Rm_GetString("ApplySequentialScaleCiclic", "ES"),
                ASPxComboBox1.SelectedItem.Text,
                ASPxComboBoxScale.SelectedItem.Text,
                ASPxComboBoxNumber.SelectedItem.Text,
                ASPxDropDownEditDaysToRepeat.Text,
                ASPxDateEdit1.Text,
                ASPxDateEdit2.Text);

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", //Aplicar escalas sequencial
                                      temp_pt,
                                      temp_en,
                                      temp_fr,
                                      temp_es,
                                      TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        }

        // Counts days that end with the wanted schedule, whether written now or already in place.
        int countDaysAndCreateMonthScaleIfne = 0;
        int idScheduleSS_CURRENT = 0;

        foreach (DateTime day in WeekDaysRepeat)
        {
            // Takes the next schedule and wraps to the first after the last: with 3 schedules and
            // 5 dates the indexes are 0, 1, 2, 0, 1.
            string idSchedule = listIdSchedules[idScheduleSS_CURRENT].ToString();
            idScheduleSS_CURRENT++;
            if (idScheduleSS_CURRENT > listIdSchedules.Count - 1)
            {
                idScheduleSS_CURRENT = 0;
            }
            // "0" means no month schedule is known yet for this date's month.
            string gid_idMonthScheduleDay = "0";
            //testar se o profile passado tem IdMonthSchedule se nao tiver criar
            if (todaysSchedules.Contains(day))
            {
                DataTable currSideSchedule = (DataTable)todaysSchedules[day];
                gid_idMonthScheduleDay = currSideSchedule.Rows[0]["idMonthSchedules"].ToString();
                string currentidScheduleSideDay = currSideSchedule.Rows[0]["idSchedules"].ToString();

                // A date already holding the wanted schedule is counted and skipped without a
                // database write.
                if (currentidScheduleSideDay == idSchedule)
                {
                    countDaysAndCreateMonthScaleIfne++;
                    continue;
                }
            }
            else
            {
                // Dates not cached above look up the profile's month schedule for that month and
                // year; this runs again for each such date, with nothing cached here between
                // dates.
                DataTable scalaPtofileMonth = TimeTrackLogic.Logic.DbMethods.getProfileMonthSchedules(idProfile, day.Month, day.Year);
                if (scalaPtofileMonth != null && scalaPtofileMonth.Rows.Count > 0)
                {
                    gid_idMonthScheduleDay = scalaPtofileMonth.Rows[0]["idMonthSchedules"].ToString();
                }
            }

            if (gid_idMonthScheduleDay != "0")
            {
                //alterar o dia pretendido
                if (TimeTrackLogic.Logic.DbMethods.SetMonthScheduleIdScheduleInDay(gid_idMonthScheduleDay, day.Day, idSchedule) >= 0)
                {
                    countDaysAndCreateMonthScaleIfne++;
                }
            }
            else
            {
                //criar MonthSchedule de raiz

                string[] idSchedulesAud = new string[31];
                // Builds the 31 day slots of a new month schedule: the target day gets the plan's
                // schedule and every other slot the fixed id also used in the conflict check; for
                // day 14, slot 13 gets the schedule.
                for (int p = 0; p < 31; p++)
                {
                    if (day.Day == p + 1)
                    {
                        idSchedulesAud[p] = idSchedule;
                    }
                    else
                    {
                        idSchedulesAud[p] = "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af";
                    }
                }
                gid_idMonthScheduleDay = TimeTrackLogic.Logic.DbMethods.addMonthSchedules(
                    idSchedulesAud[0], idSchedulesAud[1], idSchedulesAud[2], idSchedulesAud[3], idSchedulesAud[4], idSchedulesAud[5],
                    idSchedulesAud[6], idSchedulesAud[7], idSchedulesAud[8], idSchedulesAud[9], idSchedulesAud[10],
                    idSchedulesAud[11], idSchedulesAud[12], idSchedulesAud[13], idSchedulesAud[14], idSchedulesAud[15],
                    idSchedulesAud[16], idSchedulesAud[17], idSchedulesAud[18], idSchedulesAud[19], idSchedulesAud[20],
                    idSchedulesAud[21], idSchedulesAud[22], idSchedulesAud[23], idSchedulesAud[24], idSchedulesAud[25],
                    idSchedulesAud[26], idSchedulesAud[27], idSchedulesAud[28], idSchedulesAud[29], idSchedulesAud[30]);
                // "0" and "-1" from the insert both mean the month schedule was not created.
                if (gid_idMonthScheduleDay != "0" && !gid_idMonthScheduleDay.Equals("-1"))
                {
                    // Links the new month schedule to the profile for that year and month; only
                    // then is the day counted.
                    if (TimeTrackLogic.Logic.DbMethods.addProfileMonthSchedule(day.Year, day.Month, idProfile, gid_idMonthScheduleDay) >= 0)
                    {
                        countDaysAndCreateMonthScaleIfne++;
                    }
                    else
                    {
                        ShowAlertBox(Resx.ErrorAddingScaleOfTheMonth, "Error", "");
                    }
                }
                else
                {
                    ShowAlertBox(Resx.ErrorAddingScaleOfTheMonth, "Error", "");
                }
            }

        }

        // Reports the count even if some days above failed and showed their own error alerts.
        ShowAlertBox(Resx.WereUpdated + " " + countDaysAndCreateMonthScaleIfne + " " + Resx.MonthlyDaysScaleSet, "Success", "");

    }

    /// <summary>
    /// Records an audit entry naming this page in four languages, then resets the form.
    /// </summary>
    protected void ASPxButtonClear_Click(object sender, EventArgs e)
    {
        // ADICIONAR AUDIT
        string temp_pt = string.Format(Shared.Rm_GetString("FieldsClearPage", "PT"),
                        Shared.Rm_GetString("ApplySequentialScales", "PT"));

        string temp_en = string.Format(Shared.Rm_GetString("FieldsClearPage", "EN"),
            Shared.Rm_GetString("ApplySequentialScales", "EN"));

        string temp_fr = string.Format(Shared.Rm_GetString("FieldsClearPage", "FR"),
            Shared.Rm_GetString("ApplySequentialScales", "FR"));

        string temp_es = string.Format(Shared.Rm_GetString("FieldsClearPage", "ES"),
            Shared.Rm_GetString("ApplySequentialScales", "ES"));

        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", //Campos limpos [Aplicar escala sequencial]
                      temp_pt,
                      temp_en,
                      temp_fr,
                      temp_es,
                      TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");


        ClearData();
    }

    /// <summary>
    /// Fills the grid with the chosen plan: placeholder rows first, then each position's schedule
    /// name and hours from the plan elements.
    /// </summary>
    protected void ASPxComboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {

        // The combo value is the plan id string bound in LoadAllAuxiliarItems.
        idSelectedSS = ASPxComboBox1.Value.ToString();

        if (idSelectedSS != "0" && allSeqSchedulesAux.Contains(idSelectedSS))
        {
            int numbDays = Convert.ToInt32(allSeqSchedulesAux[idSelectedSS]);

            // Rebuilds sequence2 and the start-number combo before the elements are read, so every
            // position exists as a row.
            LoadComboScheduleSequenceItems(numbDays);

            DataTable SSElements = TimeTrackLogic.Logic.DbMethods.GetAllSSElementFromScheduleSequence(idSelectedSS);

            allSSE2 = new Hashtable();
            for (int i = 0; i < SSElements.Rows.Count; i++)
            {
                int number = Convert.ToInt32(SSElements.Rows[i]["number"]);
                string idSchedule = SSElements.Rows[i]["idSchedule"].ToString();

                // Keyed by position number; Hashtable.Add throws if the plan returns the same
                // number twice.
                allSSE2.Add(number, idSchedule);
            }


            for (int j = 0; j < sequence2.Rows.Count; j++)
            {
                int numberScheduleSS = Convert.ToInt32(sequence2.Rows[j]["id"]);

                // Every row position must have an element; one missing position clears the whole
                // form and stops.
                if (allSSE2.ContainsKey(numberScheduleSS) == true)
                {
                    string idScheduleAux = allSSE2[numberScheduleSS].ToString();
                    // The element's id must parse as a Guid for this lookup; a schedule not found
                    // in the cached list leaves its row with the placeholder values.
                    ScheduleDto sdN = TimeTrackLogic.Logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == new Guid(idScheduleAux));
                    if (sdN != null)
                    {
                        sequence2.Rows[j]["idSchedule"] = sdN.IdSchedules.ToString();
                        sequence2.Rows[j]["name"] = sdN.Name;
                        sequence2.Rows[j]["minWorkHours"] = sdN.MinWorkHours;
                        sequence2.Rows[j]["entryHour"] = sdN.EntryHour;
                        sequence2.Rows[j]["exitHour"] = sdN.ExitHour;
                    }
                }
                else
                {
                    ShowAlertBox(
                        Resx.InconsistentDataContactTheAdministrator,
                        "Error", "");
                    // ClearData also rebinds the grid, which is why this path returns before the
                    // rebind below.
                    ClearData();

                    return;
                }
            }

        }
        else
        {
            // No plan or an unknown id empties the grid and disables the start-number choice.
            sequence2.Rows.Clear();
            ASPxComboBoxNumber.Enabled = false;
        }

        ASPxGridViewSequentialScales.DataSource = sequence2;
        ASPxGridViewSequentialScales.DataBind();
    }
}
