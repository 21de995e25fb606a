/*
 * Code-behind for a page that creates or edits one daily plan and its break and department links.
 * On the first request it checks permissions, then loads the plan from the user's cached plan list
 * by the idSchedule query value, or prepares an empty plan with template breaks. Breaks and the
 * baseline department links live in two session lists across postbacks. Grid edits change only the
 * break list, flagging rows IsNew or IsDeleted. ButtonSave_Click writes the plan first, then
 * replays the flagged breaks, then diffs the department tree against the baseline, and finally
 * reloads the shared plan and break caches.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using time.track.logic.Resources;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using DevExpress.Web;
using System.Data;
using DevExpress.Web.ASPxTreeList;
using time.track.logic.Resources.Localization;

public partial class Schedules_ScheduleDetails : BasePageExtended
{
    /// <summary>
    /// Controls declared in the page markup; the save handler reads most of them back into the
    /// plan, field by field, in the same order BindDetails fills them.
    /// </summary>
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ButtonBack;
    protected ASPxButton ButtonSave;
    protected ASPxLabel ASPxLabelName;
    protected ASPxTextBox ASPxTextBoxName;
    protected ASPxLabel ASPxLabelCode;
    protected ASPxTextBox ASPxTextBoxCode;
    /// <summary>
    /// Maps to the plan's Enabled flag on load and save.
    /// </summary>
    protected ASPxCheckBox ASPxCheckBoxAtive;
    protected ASPxCheckBox ASPxCheckBoxAvailableToAll;
    protected ASPxLabel ASPxLabelDepartamento;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabelWorkHours;
    protected ASPxTimeEdit ASPxTimeEditWorkHours;
    protected ASPxLabel ASPxLabelHourChangeDay;
    protected ASPxTimeEdit ASPxTimeEditHourChangeDay;
    protected ASPxCheckBox ASPxCheckBoxPreviousDay;
    protected ASPxLabel ASPxLabelAbrev;
    protected ASPxTextBox ASPxTextBoxAbrev;
    protected ASPxLabel ASPxLabelWorkHours2;
    protected ASPxComboBox ASPxComboBoxColor;
    protected ASPxLabel ASPxLabelTextColor;
    protected ASPxComboBox ASPxComboBoxTextColor;
    protected ASPxCheckBox ASPxCheckBoxCountAsNightHours;
    protected ASPxCheckBox ASPxCheckBoxRestWeek;
    protected ASPxCheckBox ASPxCheckBoxRestRequired;
    protected System.Web.UI.WebControls.Label LabelExempt;
    protected ASPxCheckBox ASPxCheckBoxIsento;
    protected ASPxLabel ASPxLabelPauseTime;
    protected ASPxTimeEdit ASPxTimeEditPauseTime;
    protected ASPxCheckBox ASPxCheckBoxIsentWeek;
    protected ASPxLabel ASPxLabelWorkWeek;
    /// <summary>
    /// Holds a whole number of hours, not a time of day; BindDetails and ButtonSave_Click convert
    /// it to and from an offset from SharedUtils.GetMinimunDate().
    /// </summary>
    protected ASPxSpinEdit ASPxSpinEditWeekWorkHours;
    protected ASPxLabel ASPxLabelToleranceWeekIsento;
    protected ASPxTimeEdit ASPxTimeEditToleranceWeekIsento;
    protected ASPxCheckBox ASPxCheckBoxMonthIsento;
    protected ASPxLabel ASPxLabelMinMonthWorkHours;
    protected ASPxSpinEdit ASPxSpinEditMinMonthWorkHours;
    protected ASPxLabel ASPxLabelToleranceMonthIsento;
    protected ASPxTimeEdit ASPxTimeEditToleranceMonthIsento;
    protected System.Web.UI.WebControls.Label Label1;
    protected ASPxLabel ASPxLabelEntryHour;
    protected ASPxTimeEdit ASPxTimeEditEntryHour;
    protected ASPxLabel ASPxLabelTolBeforeEntry;
    protected ASPxTimeEdit ASPxTimeEditToleranceBeforeEntry;
    protected ASPxLabel ASPxLabelTolAfterEntry;
    protected ASPxTimeEdit ASPxTimeEditToleranceAfterEntry;
    protected ASPxLabel ASPxLabelOutHour;
    protected ASPxTimeEdit ASPxTimeEditExitHour;
    protected ASPxLabel ASPxLabelTolBeforeOut;
    protected ASPxTimeEdit ASPxTimeEditToleranceBeforeExit;
    protected ASPxLabel ASPxLabelAfterOut;
    protected ASPxTimeEdit ASPxTimeEditToleranceAfterExit;
    protected System.Web.UI.WebControls.Label LabelFixed;
    protected ASPxCheckBox ASPxCheckBoxFirstPeriod;
    protected ASPxLabel ASPxLabelFirstDateFixed;
    protected ASPxTimeEdit ASPxTimeEditFirstDateFixed;
    protected ASPxLabel ASPxLabelSecondDateFixed;
    protected ASPxTimeEdit ASPxTimeEditSecondDateFixed;
    protected ASPxCheckBox ASPxCheckBoxSecondPeriod;
    protected ASPxLabel ASPxLabelSecondDateInitFixed;
    protected ASPxTimeEdit ASPxTimeEditSecondDateInitFixed;
    protected ASPxLabel ASPxLabelSecondDateEndFixed;
    protected ASPxTimeEdit ASPxTimeEditSecondDateEndFixed;
    protected System.Web.UI.WebControls.Label Label3;
    protected ASPxCheckBox ASPxCheckBoxIgnorePause;
    protected ASPxLabel ASPxLabelNotDiscount;
    protected ASPxTimeEdit ASPxTimeEditNotDiscountBreakIfWorkLessThan;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected ASPxButton ASPxButtonDeleteBreak;

    /// <summary>
    /// Working copy of the plan's breaks, kept in Session so grid edits survive postbacks until
    /// Save. Rows are never removed here: deletions only set IsDeleted, and SaveScheduleBreaks
    /// decides per row whether to add, update or delete.
    /// </summary>
    public List<BreakDto> ScheduleBreaksList
    {
        get { return (List<BreakDto>)Session["ScheduleBreaksList"]; }
        set { Session.Add("ScheduleBreaksList", value); }
    }

    /// <summary>
    /// Department links as they were when the plan was loaded (empty for a new plan).
    /// SaveSchedulesDepartments compares the tree selection against this baseline, so it must not
    /// be changed by tree edits.
    /// </summary>
    public List<DepartmentDto> ScheduleDepartmentList
    {
        get { return (List<DepartmentDto>)Session["ScheduleDepartmentList"]; }
        set { Session.Add("ScheduleDepartmentList", value); }
    }

    #region Page methods

    /// <summary>
    /// Runs on every request, but permission checks, the audit entry and the initial binding happen
    /// only on the first, non-callback request; colour previews and the grid binding run each time.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // If access validation fails, nothing else on the page is prepared.
        if (!ValidateUserAccess())
            return;

        // Captions are set on every request, including postbacks, before any data binding.
        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            // A missing idSchedule means insert; a present but unparsable value is rejected
            // further down rather than treated as insert.
            bool insertMode = (Request.QueryString["idSchedule"] == null);

            // Inserting needs the create function and editing needs the update function; either
            // one failing sends the user to their home page.
            if ((!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalSchedulesCreate) && insertMode)
                || (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalSchedulesUpdate) && !insertMode))
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }

            // Logged only once per page visit, not on postbacks.
            AddViewPageAudit("DailyPlan");

            // Defaults are set before BindDetails, so in edit mode the stored plan values
            // overwrite them.
            LoadAllAuxiliarItems();

            if (!insertMode)
            {
                Guid idSchedule;
                if (Guid.TryParse(Request.QueryString["idSchedule"], out idSchedule))
                {
                    // A parsable id that is not in the user's cached plan list gives null, and
                    // the user is sent back to the list.
                    var schedule = TimeTrackLogic.Logic.EmployeeDetails.ScheduleList.FirstOrDefault(x => x.IdSchedules == idSchedule);
                    if (schedule == null)
                    {
                        ShowAlertBox("O id não é válido!", "Warning", "ScheduleList.aspx");
                        return;
                    }

                    // Fills all controls and loads both session lists from the database for this
                    // plan.
                    BindDetails(schedule);
                }
                else
                {
                    ShowAlertBox("O id não é válido!", "Warning", "ScheduleList.aspx");
                    return;
                }
            }
            else
            {
                // Empty baseline, so on save every department selected in the tree is added as a
                // new link.
                ScheduleDepartmentList = new List<DepartmentDto>();

                // A new plan starts with the breaks stored under the fixed Oids.idSchedules id,
                // loaded into the session list. They are marked as new, so they are inserted for
                // the new plan.
                ScheduleBreaksList = TimeTrackLogic.Logic.Database.GetBreakListDtoBySchedule(time.track.logic.Oids.idSchedules);
                // Fresh ids keep the grid keys unique and apart from the template rows' own ids,
                // so edits and deletes touch only these copies.
                ScheduleBreaksList.ForEach(b => { b.IdBreaks = Guid.NewGuid(); b.IsNew = true; });
            }
        }

        // Done on every request so the combo's background keeps showing the chosen colour name
        // after postbacks.
        if (ASPxComboBoxColor.SelectedItem != null)
        {
            var colorName = ASPxComboBoxColor.SelectedItem.Text.ToString();
            ASPxComboBoxColor.BackColor = System.Drawing.Color.FromName(colorName);
        }

        if (ASPxComboBoxTextColor.SelectedItem != null)
        {
            var textColorName = ASPxComboBoxTextColor.SelectedItem.Text.ToString();
            ASPxComboBoxTextColor.BackColor = System.Drawing.Color.FromName(textColorName);
        }
        // The grid's data source is not kept between requests, so it is rebound from
        // ScheduleBreaksList each time.
        BindGridView();
    }

    /// <summary>
    /// Sets localized captions; the name label gets a leading "*" and field labels a trailing ":".
    /// Also applies the grid's localized resources.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Schedules, time.track.logic.Resources.Localization.Resx.DailyPlans);
        SetActiveMenuItems("ParentSchedules", "DailyPlans");

        PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.DailyPlans;
        ASPxLabelName.Text = "*" + time.track.logic.Resources.Localization.Resx.Name + ":";
        ASPxLabelHourChangeDay.Text = time.track.logic.Resources.Localization.Resx.TheDayShiftTime + ":";
        ASPxLabelWorkHours.Text = time.track.logic.Resources.Localization.Resx.WorkHours + ":";
        ASPxLabelWorkWeek.Text = time.track.logic.Resources.Localization.Resx.WeeklyWorkingHours + ":";
        ASPxLabelDepartamento.Text = time.track.logic.Resources.Localization.Resx.Departments + ":";
        ASPxLabelToleranceWeekIsento.Text = time.track.logic.Resources.Localization.Resx.ToleranceWeekIsento + ":";
        ASPxCheckBoxMonthIsento.Text = time.track.logic.Resources.Localization.Resx.MonthlyTimeFree;
        ASPxLabelMinMonthWorkHours.Text = time.track.logic.Resources.Localization.Resx.MonthlyWorkingHours + ":";
        ASPxLabelToleranceMonthIsento.Text = time.track.logic.Resources.Localization.Resx.MonthlyExemptTolerance + ":";
        ASPxCheckBoxIsento.Text = time.track.logic.Resources.Localization.Resx.ExemptOfSchedule;
        ASPxCheckBoxIsentWeek.Text = time.track.logic.Resources.Localization.Resx.ExemptOfWeeklySchedule;
        ASPxLabelPauseTime.Text = time.track.logic.Resources.Localization.Resx.PauseIsentTime + ":";
        ASPxLabelWorkHours2.Text = time.track.logic.Resources.Localization.Resx.TimeColor + ":";
        ASPxCheckBoxPreviousDay.Text = time.track.logic.Resources.Localization.Resx.Daybefore;
        ASPxCheckBoxRestWeek.Text = time.track.logic.Resources.Localization.Resx.WeekRest;
        ASPxCheckBoxRestRequired.Text = time.track.logic.Resources.Localization.Resx.WeekRest2;
        ASPxCheckBoxCountAsNightHours.Text = time.track.logic.Resources.Localization.Resx.CountAsNightHours;
        Label1.Text = time.track.logic.Resources.Localization.Resx.WorkHours;
        ASPxLabelAbrev.Text = time.track.logic.Resources.Localization.Resx.AbbreviationOfTheScale + ":";
        ASPxTextBoxAbrev.ToolTip = time.track.logic.Resources.Localization.Resx.NoteMaxCharsSchedule;
        ASPxLabelEntryHour.Text = time.track.logic.Resources.Localization.Resx.EntryHour + ":";
        ASPxLabelTolBeforeEntry.Text = time.track.logic.Resources.Localization.Resx.ToleranceBeforeIn + ":";
        ASPxLabelTolAfterEntry.Text = time.track.logic.Resources.Localization.Resx.ToleranceAfterIn + ":";
        ASPxLabelOutHour.Text = time.track.logic.Resources.Localization.Resx.ExitHour + ":";
        ASPxLabelTolBeforeOut.Text = time.track.logic.Resources.Localization.Resx.ToleranceBeforeOut + ":";
        ASPxLabelAfterOut.Text = time.track.logic.Resources.Localization.Resx.ToleranceAfterOut + ":";
        ASPxLabelTextColor.Text = time.track.logic.Resources.Localization.Resx.TextColor + ":";
        ASPxCheckBoxIgnorePause.Text = time.track.logic.Resources.Localization.Resx.IgnoreBreakHours;
        ASPxCheckBoxFirstPeriod.Text = time.track.logic.Resources.Localization.Resx.FixPeriod;
        ASPxCheckBoxSecondPeriod.Text = time.track.logic.Resources.Localization.Resx.FixPeriod2;
        ASPxLabelFirstDateFixed.Text = time.track.logic.Resources.Localization.Resx.FixPeriodBegin + ":";
        ASPxLabelSecondDateFixed.Text = time.track.logic.Resources.Localization.Resx.FixPeriodEnd + ":";
        ASPxLabelSecondDateInitFixed.Text = time.track.logic.Resources.Localization.Resx.FixPeriod2Begin + ":";
        ASPxLabelSecondDateEndFixed.Text = time.track.logic.Resources.Localization.Resx.FixPeriod2End + ":";
        Label3.Text = time.track.logic.Resources.Localization.Resx.Breaks;
        ASPxButtonDeleteBreak.Text = time.track.logic.Resources.Localization.Resx.Delete;
        ButtonSave.Text = time.track.logic.Resources.Localization.Resx.Save;
        ButtonBack.Text = time.track.logic.Resources.Localization.Resx.Back;
        ASPxLabelCode.Text = time.track.logic.Resources.Localization.Resx.Code + ":";
        ASPxCheckBoxAtive.Text = time.track.logic.Resources.Localization.Resx.ActiveM;
        ASPxLabelNotDiscount.Text = time.track.logic.Resources.Localization.Resx.NotDiscountPauseTime + ":";
        ASPxCheckBoxAvailableToAll.Text = time.track.logic.Resources.Localization.Resx.availableToAllDepartments;
        ConfigureGridResources(ASPxGridView1);
    }

    /// <summary>
    /// Copies a stored plan into the controls, loads its department links and breaks into the
    /// session lists, then sets which controls are enabled. A null plan leaves everything as it
    /// was.
    /// </summary>
    private void BindDetails(ScheduleDto schedule)
    {
        if (schedule != null)
        {
            ASPxTextBoxName.Text = schedule.Name;
            ASPxTimeEditWorkHours.DateTime = schedule.MinWorkHours;
            ASPxTimeEditEntryHour.DateTime = schedule.EntryHour;
            ASPxTimeEditExitHour.DateTime = schedule.ExitHour;
            ASPxTimeEditToleranceBeforeEntry.DateTime = schedule.StartEntryHour;
            ASPxTimeEditToleranceAfterEntry.DateTime = schedule.StopEntryHour;
            ASPxTimeEditToleranceBeforeExit.DateTime = schedule.StartExitHour;
            ASPxTimeEditToleranceAfterExit.DateTime = schedule.StopExitHour;
            ASPxCheckBoxIsento.Checked = schedule.Isento;
            ASPxComboBoxColor.Value = schedule.Color;
            ASPxTextBoxAbrev.Text = schedule.Abbreviation;
            ASPxComboBoxTextColor.Value = schedule.TextColor;
            ASPxCheckBoxIgnorePause.Checked = schedule.IgnoreBreakHours;
            ASPxCheckBoxIsentWeek.Checked = schedule.WeekSchedule;
            var weekWorkHours = schedule.MinWeekWorkHours;
            // The year is forced to 2000 before subtracting, so only the stored month, day and
            // time feed the hour count shown in the spin edit.
            if (weekWorkHours.Year != 2000)
            {
                weekWorkHours = new DateTime(2000, weekWorkHours.Month, weekWorkHours.Day, weekWorkHours.Hour, weekWorkHours.Minute, weekWorkHours.Second);
            }
            // Reverses the save conversion: a plan saved with 40 in the spin edit was stored as
            // GetMinimunDate() plus 40 hours, and the difference here gives 40 again.
            ASPxSpinEditWeekWorkHours.Value = (weekWorkHours - SharedUtils.GetMinimunDate()).TotalHours;
            ASPxTimeEditHourChangeDay.DateTime = schedule.HourToChangeDay;
            ASPxCheckBoxPreviousDay.Checked = schedule.StartPreviousDay;
            ASPxTextBoxCode.Text = schedule.Code;
            ASPxTimeEditPauseTime.DateTime = schedule.IsentoBreakTime;
            ASPxCheckBoxFirstPeriod.Checked = schedule.Fixed1;
            ASPxTimeEditFirstDateFixed.DateTime = schedule.FixedStart1;
            ASPxTimeEditSecondDateFixed.DateTime = schedule.FixedStop1;
            ASPxCheckBoxSecondPeriod.Checked = schedule.Fixed2;
            ASPxTimeEditSecondDateInitFixed.DateTime = schedule.FixedStart2;
            ASPxTimeEditSecondDateEndFixed.DateTime = schedule.FixedStop2;
            ASPxTimeEditNotDiscountBreakIfWorkLessThan.DateTime = schedule.NotDiscountBreakIfWorkLessThan;
            ASPxCheckBoxAvailableToAll.Checked = schedule.AvailableToAllDepartments;
            ASPxCheckBoxAtive.Checked = schedule.Enabled;
            ASPxCheckBoxRestWeek.Checked = schedule.WeeklyComplementaryBreak;
            ASPxCheckBoxRestRequired.Checked = schedule.WeeklyRequiredBreak;
            ASPxTimeEditToleranceWeekIsento.DateTime = schedule.ToleranceWeekIsento;
            ASPxCheckBoxMonthIsento.Checked = schedule.MonthIsento;
            var monthWorkHours = schedule.MinMonthWorkHours;
            // Same year rebasing as for the weekly hours, for the monthly hour count.
            if (monthWorkHours.Year != 2000)
            {
                monthWorkHours = new DateTime(2000, monthWorkHours.Month, monthWorkHours.Day, monthWorkHours.Hour, monthWorkHours.Minute, monthWorkHours.Second);
            }
            ASPxSpinEditMinMonthWorkHours.Value = (monthWorkHours - SharedUtils.GetMinimunDate()).TotalHours;
            ASPxTimeEditToleranceMonthIsento.DateTime = schedule.ToleranceMonthIsento;
            ASPxCheckBoxCountAsNightHours.Checked = schedule.CountAsNightHours;

            // The tree selection is set only when the plan is restricted. ScheduleDepartmentList is
            // always loaded, as the baseline SaveSchedulesDepartments relies on.
            if (!ASPxCheckBoxAvailableToAll.Checked)
            {
                List<TreeDto> selectedNodes = new List<TreeDto>();

                // The tree is told which of these links to show as selected.
                ScheduleDepartmentList = TimeTrackLogic.Logic.Database.GetDepartmentListDtoBySchedule(schedule.IdSchedules);

                selectedNodes = ScheduleDepartmentList.Select(scheduleDepartment => new TreeDto()
                {
                    Id = scheduleDepartment.IdDepartment,
                    Name = scheduleDepartment.Name
                }).ToList();

                SelectionTree.SetCustomSelection(selectedNodes);
            }
            else
            {
                // Loaded here too, so the save can remove leftover links when the plan is switched
                // back to restricted or stays available to all.
                ScheduleDepartmentList = TimeTrackLogic.Logic.Database.GetDepartmentListDtoBySchedule(schedule.IdSchedules);
            }

            // The order matters: each later call can override Enabled and Checked values set by an
            // earlier one, so monthly exemption has the final say, then weekly, then the plain
            // exempt flag.
            CheckFixedState();
            CheckIsentoState();
            CheckWeekState();
            CheckMonthState();

            // These rows keep their database ids, so unless flagged otherwise the save updates or
            // deletes them by id.
            ScheduleBreaksList = TimeTrackLogic.Logic.Database.GetBreakListDtoBySchedule(schedule.IdSchedules);

            BindGridView();
        }
    }

    /// <summary>
    /// Gives the BreakType combo column its list of break types so ids show as names, then shows
    /// only rows not flagged IsDeleted.
    /// </summary>
    private void BindGridView()
    {
        var comboBoxColumn = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
            .FirstOrDefault(c => c.FieldName == "BreakType");

        if (comboBoxColumn != null)
        {
            comboBoxColumn.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.AuxiliarTables.BreakTypes;
        }

        // A new filtered list is bound each time, so deleted rows disappear from the grid while
        // staying in the session list for the save.
        ASPxGridView1.DataSource = ScheduleBreaksList.Where(x => !x.IsDeleted).ToList();
        ASPxGridView1.DataBind();
    }

    #endregion

    /// <summary>
    /// Binds both colour combos to the same colour list and sets default values: white background,
    /// black text, zero weekly and monthly hours.
    /// </summary>
    private void LoadAllAuxiliarItems()
    {
        ASPxComboBoxColor.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ColorsList;
        ASPxComboBoxColor.DataBind();
        ASPxComboBoxColor.Value = "White";

        ASPxComboBoxTextColor.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ColorsList;
        ASPxComboBoxTextColor.DataBind();
        ASPxComboBoxTextColor.Value = "Black";

        ASPxSpinEditWeekWorkHours.Value = 0;

        ASPxSpinEditMinMonthWorkHours.Value = 0;
    }

    /// <summary>
    /// Exempt plans use the exempt break time instead of entry and exit hours, tolerances and
    /// breaks, so those controls are disabled and the break time enabled, or the reverse.
    /// </summary>
    private void CheckIsentoState()
    {
        var checkIsento = ASPxCheckBoxIsento.Checked;

        ASPxTimeEditPauseTime.Enabled = checkIsento;
        ASPxTimeEditEntryHour.Enabled = !checkIsento;
        ASPxTimeEditExitHour.Enabled = !checkIsento;
        ASPxTimeEditToleranceBeforeEntry.Enabled = !checkIsento;
        ASPxTimeEditToleranceBeforeExit.Enabled = !checkIsento;
        ASPxTimeEditToleranceAfterEntry.Enabled = !checkIsento;
        ASPxTimeEditToleranceAfterExit.Enabled = !checkIsento;

        ASPxGridView1.Enabled = !checkIsento;
        ASPxTimeEditNotDiscountBreakIfWorkLessThan.Enabled = !checkIsento;
        ASPxButtonDeleteBreak.Enabled = !checkIsento;
    }

    /// <summary>
    /// Each fixed period's start and end editors are enabled only while that period's checkbox is
    /// ticked.
    /// </summary>
    private void CheckFixedState()
    {
        ASPxTimeEditFirstDateFixed.Enabled = ASPxCheckBoxFirstPeriod.Checked;
        ASPxTimeEditSecondDateFixed.Enabled = ASPxCheckBoxFirstPeriod.Checked;
        ASPxTimeEditSecondDateInitFixed.Enabled = ASPxCheckBoxSecondPeriod.Checked;
        ASPxTimeEditSecondDateEndFixed.Enabled = ASPxCheckBoxSecondPeriod.Checked;
    }

    /// <summary>
    /// A weekly-exempt plan is forced to be exempt and locks that checkbox. The weekly hour and
    /// tolerance inputs are enabled, and the entry, exit and tolerance editors are disabled.
    /// Unticking only re-enables the exempt checkbox and disables the weekly inputs; other editors
    /// keep their current state.
    /// </summary>
    private void CheckWeekState()
    {
        if (ASPxCheckBoxIsentWeek.Checked)
        {
            ASPxCheckBoxIsento.Checked = true;
            ASPxSpinEditWeekWorkHours.Enabled = true;
            ASPxTimeEditToleranceWeekIsento.Enabled = true;
            ASPxCheckBoxIsento.Enabled = false;
            ASPxTimeEditPauseTime.Enabled = true;
            ASPxTimeEditEntryHour.Enabled = false;
            ASPxTimeEditExitHour.Enabled = false;
            ASPxTimeEditToleranceBeforeEntry.Enabled = false;
            ASPxTimeEditToleranceBeforeExit.Enabled = false;
            ASPxTimeEditToleranceAfterEntry.Enabled = false;
            ASPxTimeEditToleranceAfterExit.Enabled = false;
            ASPxTimeEditNotDiscountBreakIfWorkLessThan.Enabled = false;
            ASPxButtonDeleteBreak.Enabled = false;

        }
        else
        {
            ASPxSpinEditWeekWorkHours.Enabled = false;
            ASPxTimeEditToleranceWeekIsento.Enabled = false;
            ASPxCheckBoxIsento.Enabled = true;
        }
    }

    /// <summary>
    /// Monthly exemption forces both the exempt and weekly-exempt boxes on and locks them, enabling
    /// only the monthly inputs. Unticking re-enables the weekly controls, then calls CheckWeekState
    /// so they end up matching the weekly checkbox.
    /// </summary>
    private void CheckMonthState()
    {
        if (ASPxCheckBoxMonthIsento.Checked)
        {
            ASPxCheckBoxIsento.Checked = true;
            ASPxCheckBoxIsento.Enabled = false;
            ASPxCheckBoxIsentWeek.Checked = true;
            ASPxCheckBoxIsentWeek.Enabled = false;
            ASPxSpinEditWeekWorkHours.Enabled = false;
            ASPxTimeEditToleranceWeekIsento.Enabled = false;
            ASPxSpinEditMinMonthWorkHours.Enabled = true;
            ASPxTimeEditToleranceMonthIsento.Enabled = true;
        }
        else
        {
            ASPxCheckBoxIsentWeek.Enabled = true;
            ASPxSpinEditWeekWorkHours.Enabled = true;
            ASPxTimeEditToleranceWeekIsento.Enabled = true;
            ASPxSpinEditMinMonthWorkHours.Enabled = false;
            ASPxTimeEditToleranceMonthIsento.Enabled = false;
            CheckWeekState();
        }
    }

    /// <summary>
    /// Requires a name and passes ValidateFields before anything is saved. It fills a new or cached
    /// plan from the controls, adds or updates it, then saves breaks and departments. Shared caches
    /// are refreshed only after the plan itself was saved.
    /// </summary>
    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(ASPxTextBoxName.Text))
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.PleaseEnterTheNameOfThePlanTime, "Error", "");
            return;
        }
        if (ValidateFields())
        {
            bool insertMode = (Request.QueryString["idSchedule"] == null);
            // In edit mode the cached plan object from the user's list is changed in place, before
            // knowing whether the database update succeeds.
            ScheduleDto schedule = insertMode ? new ScheduleDto() : TimeTrackLogic.Logic.EmployeeDetails.ScheduleList.FirstOrDefault(x => x.IdSchedules == Guid.Parse(Request.QueryString["idSchedule"]));

            schedule.Name = ASPxTextBoxName.Text;
            schedule.MinWorkHours = ASPxTimeEditWorkHours.DateTime;
            schedule.EntryHour = ASPxTimeEditEntryHour.DateTime;
            schedule.ExitHour = ASPxTimeEditExitHour.DateTime;
            schedule.StartEntryHour = ASPxTimeEditToleranceBeforeEntry.DateTime;
            schedule.StopEntryHour = ASPxTimeEditToleranceAfterEntry.DateTime;
            schedule.StartExitHour = ASPxTimeEditToleranceBeforeExit.DateTime;
            schedule.StopExitHour = ASPxTimeEditToleranceAfterExit.DateTime;
            schedule.Isento = ASPxCheckBoxIsento.Checked;
            // The colour item's text is stored, which is also the text Page_Load passes to
            // Color.FromName.
            schedule.Color = ASPxComboBoxColor.SelectedItem.Text;
            // An empty abbreviation falls back to the first letter of the name, which is known to
            // be non-empty here: "Night" gives "N".
            schedule.Abbreviation = string.IsNullOrEmpty(ASPxTextBoxAbrev.Text) ? ASPxTextBoxName.Text[0].ToString() : ASPxTextBoxAbrev.Text;
            schedule.TextColor = ASPxComboBoxTextColor.SelectedItem.Text;
            schedule.IgnoreBreakHours = ASPxCheckBoxIgnorePause.Checked;
            schedule.WeekSchedule = ASPxCheckBoxIsentWeek.Checked;
            // The spin value becomes an hour offset from GetMinimunDate(); 40 is stored as
            // GetMinimunDate().AddHours(40), which BindDetails converts back to 40.
            schedule.MinWeekWorkHours = SharedUtils.GetMinimunDate().AddHours(Convert.ToDouble(ASPxSpinEditWeekWorkHours.Value));
            schedule.HourToChangeDay = ASPxTimeEditHourChangeDay.DateTime;
            schedule.StartPreviousDay = ASPxCheckBoxPreviousDay.Checked;
            schedule.Code = ASPxTextBoxCode.Text;
            schedule.IsentoBreakTime = ASPxTimeEditPauseTime.DateTime;
            schedule.Fixed1 = ASPxCheckBoxFirstPeriod.Checked;
            schedule.FixedStart1 = ASPxTimeEditFirstDateFixed.DateTime;
            schedule.FixedStop1 = ASPxTimeEditSecondDateFixed.DateTime;
            schedule.Fixed2 = ASPxCheckBoxSecondPeriod.Checked;
            schedule.FixedStart2 = ASPxTimeEditSecondDateInitFixed.DateTime;
            schedule.FixedStop2 = ASPxTimeEditSecondDateEndFixed.DateTime;
            schedule.NotDiscountBreakIfWorkLessThan = ASPxTimeEditNotDiscountBreakIfWorkLessThan.DateTime;
            schedule.AvailableToAllDepartments = ASPxCheckBoxAvailableToAll.Checked;
            schedule.Enabled = ASPxCheckBoxAtive.Checked;
            schedule.WeeklyComplementaryBreak = ASPxCheckBoxRestWeek.Checked;
            schedule.WeeklyRequiredBreak = ASPxCheckBoxRestRequired.Checked;
            schedule.ToleranceWeekIsento = ASPxTimeEditToleranceWeekIsento.DateTime;
            schedule.MonthIsento = ASPxCheckBoxMonthIsento.Checked;
            schedule.MinMonthWorkHours = SharedUtils.GetMinimunDate().AddHours(Convert.ToDouble(ASPxSpinEditMinMonthWorkHours.Value));
            schedule.ToleranceMonthIsento = ASPxTimeEditToleranceMonthIsento.DateTime;
            schedule.CountAsNightHours = ASPxCheckBoxCountAsNightHours.Checked;

            // Both calls return a success flag; on failure nothing else is written and the user
            // stays on the page.
            bool sucess = insertMode ? TimeTrackLogic.Logic.Database.AddScheduleDto(schedule) : TimeTrackLogic.Logic.Database.UpdateScheduleDto(schedule);
            if (sucess)
            {
                // Exceptions from saving breaks are not caught here, unlike the department save
                // below.
                SaveScheduleBreaks(schedule);
                bool departmentsSaved = true;
                try
                {
                    // SaveSchedulesDepartments logs and rethrows, so any failure there lands in
                    // this catch and switches the final message to an error.
                    SaveSchedulesDepartments(schedule);
                }
                catch (Exception)
                {
                    departmentsSaved = false;
                }

                // Reloads the global plan list, the user's plan list filtered by their
                // departments, and the global break list, so other pages see the change.
                TimeTrackLogic.Logic.AuxiliarTables.Schedules = TimeTrackLogic.Logic.Database.GetAllScheduleDto();
                TimeTrackLogic.Logic.EmployeeDetails.ScheduleList = TimeTrackLogic.Logic.Database.GetScheduleListDtos(TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.Select(x => x.IdDepartment).ToList());
                TimeTrackLogic.Logic.AuxiliarTables.Breaks = TimeTrackLogic.Logic.Database.GetAllBreakDto();

                // Both outcomes return to the plan list, because the plan itself was already
                // saved.
                if (departmentsSaved)
                    ShowAlertBox(insertMode ? time.track.logic.Resources.Localization.Resx.DailyPlanSuccessfullyAdded : time.track.logic.Resources.Localization.Resx.DailyPlanChangedSuccessfully, "Success", "ScheduleList.aspx");
                else
                    ShowAlertBox(insertMode ? time.track.logic.Resources.Localization.Resx.ErrorAddingPlanDiary : time.track.logic.Resources.Localization.Resx.ErrorChangingPlanDiary, "Error", "ScheduleList.aspx");
            }
            else
            {
                // An empty target URL keeps the user on the page with the entered values.
                ShowAlertBox(insertMode ? time.track.logic.Resources.Localization.Resx.ErrorAddingPlanDiary : time.track.logic.Resources.Localization.Resx.ErrorChangingPlanDiary, "Error", "");
            }
        }
    }

    /// <summary>
    /// Leaves without saving; pending break and department changes in the session lists are not
    /// written.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("ScheduleList.aspx");
    }

    /// <summary>
    /// Reapplies the exempt rule for enabling controls whenever the exempt checkbox changes.
    /// </summary>
    protected void ASPxCheckBoxIsento_CheckedChanged(object sender, EventArgs e)
    {
        CheckIsentoState();
    }

    /// <summary>
    /// Exempt plans skip the check; other plans must have different entry and exit times. It
    /// returns false after showing the warning.
    /// </summary>
    protected bool ValidateFields()
    {
        if (ASPxCheckBoxIsento.Checked)
            return true;
        // Only the time of day is compared, so 08:00 entry and 08:00 exit are rejected even if
        // their dates differ.
        if (ASPxTimeEditEntryHour.DateTime.TimeOfDay == ASPxTimeEditExitHour.DateTime.TimeOfDay)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheRangeStartTimeCanNotBeEqualToTheEndTime, "Warning", "");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Writes the session break list to the database for the saved plan. For exempt plans, all of
    /// the plan's breaks are deleted; otherwise each row is deleted, inserted or updated according
    /// to its flags.
    /// </summary>
    protected void SaveScheduleBreaks(ScheduleDto schedule)
    {
        if (schedule.Isento)
        {
            // Any row in the list, even one only flagged deleted or new, triggers the delete by
            // plan id.
            if (ScheduleBreaksList.Count > 0)
            {
                TimeTrackLogic.Logic.Database.DeleteScheduleBreakDtoBySchedule(schedule.IdSchedules);
            }
        }
        else
        {
            // Rows that are neither deleted nor new are updated even if unchanged.
            foreach (BreakDto breakSchedule in ScheduleBreaksList)
            {
                // IsDeleted is checked before IsNew, so a break that was added and then deleted in
                // the same edit never reaches the database.
                if (breakSchedule.IsDeleted)
                {
                    if (!breakSchedule.IsNew)
                        TimeTrackLogic.Logic.Database.DeleteBreakDto(breakSchedule.IdBreaks);
                }
                else if (breakSchedule.IsNew)
                {
                    // New rows get the saved plan's id here, which for an insert is read after
                    // AddScheduleDto has run.
                    breakSchedule.IdSchedules = schedule.IdSchedules;
                    TimeTrackLogic.Logic.Database.AddBreakDto(breakSchedule);
                }
                else
                {
                    TimeTrackLogic.Logic.Database.UpdateBreakDto(breakSchedule);
                }
            }
        }
    }

    /// <summary>
    /// Makes the stored department links match the form. A plan available to all departments has
    /// its links removed; a restricted plan gets a two-way diff between the tree selection and the
    /// baseline list. Errors are logged and rethrown to the caller.
    /// </summary>
    protected void SaveSchedulesDepartments(ScheduleDto schedule)
    {
        try
        {
            if (schedule.AvailableToAllDepartments)
            {
                //delete all item with selected schedule - caso tenha feauturas
                if (ScheduleDepartmentList != null && ScheduleDepartmentList.Count > 0)
                {
                    TimeTrackLogic.Logic.Database.DeleteScheduleDepartmentDtoBySchedule(schedule.IdSchedules);
                }
            }
            else
            {
                // Each selected tree node's data item is expected to be a TreeDto; its Id is the
                // department id.
                List<Guid> currentDepartmentIds = SelectionTree.TreeDeps.GetSelectedNodes().Select(node => ((TreeDto)node.DataItem).Id).ToList();

                // Adds departments selected now but absent from the baseline: baseline {A, B} and
                // selection {B, C} add C.
                foreach (Guid departmentId in currentDepartmentIds.Except(ScheduleDepartmentList.Select(d => d.IdDepartment)).ToList())
                {
                    TimeTrackLogic.Logic.Database.AddScheduleDepartmentDto(
                        new ScheduleDepartmentDto()
                        {
                            IdSchedules = schedule.IdSchedules,
                            IdDepartment = departmentId
                        }
                    );
                }

                // Removes baseline departments no longer selected: with the same example A is
                // deleted and B is left untouched.
                foreach (
                    Guid departmentId in
                        ScheduleDepartmentList.Select(d => d.IdDepartment).Except(currentDepartmentIds).ToList())
                {
                    TimeTrackLogic.Logic.Database.DeleteScheduleDepartmentDtoByScheduleAndDepartment(schedule.IdSchedules, departmentId);
                }
            }
        }
        catch (Exception ex)
        {
            // Rethrown so ButtonSave_Click can report the failure.
            time.track.utils.Shared.Log.Error("", ex);
            throw;
        }
    }

    protected void ASPxCheckBoxIsentWeek_CheckedChanged(object sender, EventArgs e)
    {
        CheckWeekState();
    }

    protected void ASPxCheckBoxFirstPeriod_CheckedChanged(object sender, EventArgs e)
    {
        CheckFixedState();
    }

    protected void ASPxCheckBoxSecondPeriod_CheckedChanged(object sender, EventArgs e)
    {
        CheckFixedState();
    }

    protected void ASPxCheckBoxMonthIsento_CheckedChanged(object sender, EventArgs e)
    {
        CheckMonthState();
    }

    #region TimeBreak GridView

    /// <summary>
    /// Builds a new break from the grid's edit form and adds it to the session list only. The
    /// grid's own insert is cancelled, so nothing reaches the database until Save.
    /// </summary>
    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // Only the time of day of each value is kept, placed on the GetMinimunDate() day.
        DateTime entryHour = SharedUtils.GetMinimunDate().Add(SharedUtils.GetDateTime(e.NewValues["EntryHour"], false).TimeOfDay);
        DateTime exitHour = SharedUtils.GetMinimunDate().Add(SharedUtils.GetDateTime(e.NewValues["ExitHour"], false).TimeOfDay);
        // Break hours are placed on the GetMinimunDate() day, so only their time of day matters.
        // The break leaves at ExitHour and is back at EntryHour; a return before the exit
        // crosses midnight, so the entry is moved to the next day.
        if (entryHour < exitHour)
            entryHour = entryHour.AddDays(1);
        // An empty break type falls back to the default type id, the same one InitNewRow
        // pre-fills.
        Guid idBreakType = e.NewValues["BreakType"] == null ? time.track.logic.Oids.idBreakType : Guid.Parse(e.NewValues["BreakType"].ToString());
        // With no duration given it is the span from exit to return: exit 23:30 and return 00:15
        // move the return to the next day, giving 45 minutes.
        TimeSpan duration = e.NewValues["Duration"] != null ? SharedUtils.GetDateTime(e.NewValues["Duration"], false).TimeOfDay : (entryHour - exitHour);
        // One time-of-day value feeds all four tolerance fields below; if absent, GetMinimunDate()
        // itself is used.
        DateTime startExitHour = e.NewValues["StartExitHour"] != null ? SharedUtils.GetMinimunDate().Add(SharedUtils.GetDateTime(e.NewValues["StartExitHour"], false).TimeOfDay) : SharedUtils.GetMinimunDate();
        // A missing value counts as true for both flags.
        bool countToRemoveLunchHour = (e.NewValues["CountToRemoveLunchHour"] == null || SharedUtils.GetBool(e.NewValues["CountToRemoveLunchHour"]));
        bool proccessTimeAndMovs = (e.NewValues["ProccessTimeAndMovs"] == null || SharedUtils.GetBool(e.NewValues["ProccessTimeAndMovs"]));

        BreakDto breakSchedule = new BreakDto
        {
            BreakType = idBreakType,
            Duration = SharedUtils.GetMinimunDate().Add(duration),
            EntryHour = entryHour,
            ExitHour = exitHour,
            StartEntryHour = startExitHour,
            StopEntryHour = startExitHour,
            StartExitHour = startExitHour,
            StopExitHour = startExitHour,
            CountToRemoveLunchHour = countToRemoveLunchHour,
            ProccessTimeAndMovs = proccessTimeAndMovs,
            IsNew = true
        };

        ScheduleBreaksList.Add(breakSchedule);

        // Cancelling stops the grid from writing to a data source, CancelEdit closes the edit
        // form, and the rebind shows the new row.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    /// <summary>
    /// Only flags the matching session row as deleted; SaveScheduleBreaks later removes it from the
    /// database, or drops it if it was never saved.
    /// </summary>
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdBreaks"];
        ScheduleBreaksList.FirstOrDefault(x => x.IdBreaks == id).IsDeleted = true;
        // Cancelled so the grid performs no delete of its own.
        e.Cancel = true;
        BindGridView();
    }

    /// <summary>
    /// Overwrites the matching session row with the edited values using the same conversions as
    /// RowInserting; an unknown key changes nothing, but the edit form is still closed.
    /// </summary>
    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdBreaks"];
        BreakDto breakSchedule = ScheduleBreaksList.FirstOrDefault(x => x.IdBreaks == id);

        if (breakSchedule != null)
        {
            // Values are reduced to a time of day on the GetMinimunDate() day, as on insert.
            DateTime entryHour = SharedUtils.GetMinimunDate().Add(SharedUtils.GetDateTime(e.NewValues["EntryHour"], false).TimeOfDay);
            DateTime exitHour = SharedUtils.GetMinimunDate().Add(SharedUtils.GetDateTime(e.NewValues["ExitHour"], false).TimeOfDay);
            // Same next-day rule as in RowInserting: a return before the exit moves the entry to
            // the next day.
            if (exitHour > entryHour)
                entryHour = entryHour.AddDays(1);
            // Same defaults as on insert: default break type, duration from exit to return, and
            // both flags true when missing.
            Guid idBreakType = e.NewValues["BreakType"] == null ? time.track.logic.Oids.idBreakType : Guid.Parse(e.NewValues["BreakType"].ToString());
            TimeSpan duration = e.NewValues["Duration"] != null ? SharedUtils.GetDateTime(e.NewValues["Duration"], false).TimeOfDay : (entryHour - exitHour);
            DateTime startExitHour = e.NewValues["StartExitHour"] != null ? SharedUtils.GetMinimunDate().Add(SharedUtils.GetDateTime(e.NewValues["StartExitHour"], false).TimeOfDay) : SharedUtils.GetMinimunDate();
            bool countToRemoveLunchHour = (e.NewValues["CountToRemoveLunchHour"] == null || SharedUtils.GetBool(e.NewValues["CountToRemoveLunchHour"]));
            bool proccessTimeAndMovs = (e.NewValues["ProccessTimeAndMovs"] == null || SharedUtils.GetBool(e.NewValues["ProccessTimeAndMovs"]));

            // The row keeps its id and flags, so a previously saved break is later updated by id,
            // and a still-new one is inserted.
            breakSchedule.BreakType = idBreakType;
            breakSchedule.Duration = SharedUtils.GetMinimunDate().Add(duration);
            breakSchedule.EntryHour = entryHour;
            breakSchedule.ExitHour = exitHour;
            breakSchedule.StartEntryHour = startExitHour;
            breakSchedule.StopEntryHour = startExitHour;
            breakSchedule.StartExitHour = startExitHour;
            breakSchedule.StopExitHour = startExitHour;
            breakSchedule.CountToRemoveLunchHour = countToRemoveLunchHour;
            breakSchedule.ProccessTimeAndMovs = proccessTimeAndMovs;
        }

        // Cancelled like the insert, so the change lives only in the session list until Save.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    /// <summary>
    /// Passes ExitHour and EntryHour as the required fields for this grid's edit form.
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        ValidateRequiredFields((ASPxGridView)sender, e, new[] { "ExitHour", "EntryHour" });
    }

    /// <summary>
    /// Flags every selected grid row as deleted in the session list and rebinds. With no selection
    /// it only shows a warning.
    /// </summary>
    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // Selection is read by the IdBreaks key field, which matches the ids held in the
            // session list.
            List<object> selectedValues = ASPxGridView1.GetSelectedFieldValues(new string[] { "IdBreaks" });

            if (selectedValues.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouHaveToChooseALineToDelete, "Warning", "");
                return;
            }

            foreach (var value in selectedValues)
            {
                // Values are parsed from their string form to compare with the stored Guid ids.
                Guid idToDelete = Guid.Parse(value.ToString());
                ScheduleBreaksList.FirstOrDefault(x => x.IdBreaks == idToDelete).IsDeleted = true;
            }

            BindGridView();
        }
        catch (Exception ex)
        {
            // Failures are only logged; rows flagged before the failure stay flagged.
            time.track.utils.Shared.Log.Error("Error delete! ", ex);
        }
    }

    /// <summary>
    /// Pre-fills a new grid row: default break type, times and duration on the GetMinimunDate()
    /// day, counting towards lunch on and processing of time and movements off.
    /// </summary>
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        e.NewValues["BreakType"] = time.track.logic.Oids.idBreakType;
        e.NewValues["Duration"] = SharedUtils.GetMinimunDate();
        e.NewValues["ExitHour"] = SharedUtils.GetMinimunDate();
        e.NewValues["EntryHour"] = SharedUtils.GetMinimunDate();
        e.NewValues["StartExitHour"] = SharedUtils.GetMinimunDate();
        e.NewValues["CountToRemoveLunchHour"] = true;
        e.NewValues["ProccessTimeAndMovs"] = false;
    }
    #endregion
}
