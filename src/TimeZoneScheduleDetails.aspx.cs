/*
 * Edits one weekly schedule record: its name, its active flag and, for each of eight day columns
 * (Sunday to Saturday plus Holiday), a multi-select list of access schedules. The first GET
 * request fills every day list with all access schedules and then marks the ones stored for the
 * record. Save writes the header record first. It then turns the day selections into rows by
 * position and reconciles them with the stored rows by index: it updates rows that differ, deletes
 * surplus stored rows and inserts extra UI rows. The option query value picks the access function,
 * the licence check, the breadcrumb and the menu, and it is carried in every URL back to the list
 * page.
 */
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

public class TimeZoneScheduleDetails : BasePageExtended
{
    /// <summary>
    /// Raw "option" query value, "0" when absent; "1" and "2" pick specific branches and any other
    /// value takes the default branch.
    /// </summary>
    private string option;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ButtonBack;
    protected DevExpress.Web.ASPxButton ButtonSave;
    protected DevExpress.Web.ASPxLabel ASPxLabelName;
    protected DevExpress.Web.ASPxTextBox ASPxTextBoxName;
    protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxActive;
    protected DevExpress.Web.ASPxLabel ASPxLabelMonday;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEditMonday;
    protected DevExpress.Web.ASPxLabel ASPxLabelTuesday;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEditTuesday;
    protected DevExpress.Web.ASPxLabel ASPxLabelWednesday;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEditWednesday;
    protected DevExpress.Web.ASPxLabel ASPxLabelThursday;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEditThursday;
    protected DevExpress.Web.ASPxLabel ASPxLabelFriday;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEditFriday;
    protected DevExpress.Web.ASPxLabel ASPxLabelSaturday;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEditSaturday;
    protected DevExpress.Web.ASPxLabel ASPxLabelSunday;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEditSunday;
    protected DevExpress.Web.ASPxLabel ASPxLabelHoliday;
    protected DevExpress.Web.ASPxDropDownEdit ASPxDropDownEditHoliday;

    protected void Page_Load(object sender, EventArgs e)
    {
        option = Request.QueryString["option"] != null ? Request.QueryString["option"] : "0";
        Guid idFunction = option == "1" ? Oids.idFunctionsPortalAccessVisitorsWeeklySchedule : option == "2" ? Oids.idFunctionsPortalAccessSportWeekSchedule : Oids.idFunctionsPortalAccessAccessControlWeeklySchedule;
        // Options "1" and "2" require their module licence flag, and a missing licence object
        // counts as false. Every other option value passes the licence part unconditionally.
        bool licenceModule = option == "1" ? TimeTrackLogic?.fLicence?.ModuleVisitors ?? false : option == "2" ? TimeTrackLogic?.fLicence?.ModuleSport ?? false : true;
        if (!ValidateUserAccess(idFunction, licenceModule))
        {
            return;
        }

        // Runs on every request, postbacks included, so labels and breadcrumbs are always set.
        loadLanguageResources();

        // Loading and binding run only on the first GET. Rerunning BindDetails on a postback would
        // call UnselectAll and wipe the user's choices before ButtonSave_Click reads them.
        if (!IsCallback && !IsPostBack)
        {
            bool isNew = Request.QueryString["id"] == null;
            AddViewPageAudit("WeeklySchedule");

            // The list boxes must hold their items before BindDetails, since selection works by
            // finding an existing item by value.
            LoadInitialData();

            if (!isNew)
            {
                // A malformed id only shows the alert with a redirect target; the form stays
                // empty.
                if (Guid.TryParse(Request.QueryString["id"], out var id))
                {
                    var item = TimeTrackLogic.Logic.Database.GetTimeZoneDto(id);
                    if (item is null)
                    {
                        ShowAlertBox("Horário não encontrado!", "Warning", "TimeZoneScheduleList.aspx?option=" + option);
                        return;
                    }
                    BindDetails(item);
                }
                else
                {
                    ShowAlertBox("O id não é válido!", "Warning", "TimeZoneScheduleList.aspx?option=" + option);
                }
            }
        }
    }

    /// <summary>
    /// Each day drop-down contains a list box named "listBox" plus the English day name. All eight
    /// are bound to the same schedule list, fetched once.
    /// </summary>
    private void LoadInitialData()
    {
        var schedules = TimeTrackLogic.Logic.Database.GetAllAccessScheduleDto(true);
        LoadListBox((DevExpress.Web.ASPxListBox)ASPxDropDownEditMonday.FindControl("listBoxMonday"), schedules);
        LoadListBox((DevExpress.Web.ASPxListBox)ASPxDropDownEditTuesday.FindControl("listBoxTuesday"), schedules);
        LoadListBox((DevExpress.Web.ASPxListBox)ASPxDropDownEditWednesday.FindControl("listBoxWednesday"), schedules);
        LoadListBox((DevExpress.Web.ASPxListBox)ASPxDropDownEditThursday.FindControl("listBoxThursday"), schedules);
        LoadListBox((DevExpress.Web.ASPxListBox)ASPxDropDownEditFriday.FindControl("listBoxFriday"), schedules);
        LoadListBox((DevExpress.Web.ASPxListBox)ASPxDropDownEditSaturday.FindControl("listBoxSaturday"), schedules);
        LoadListBox((DevExpress.Web.ASPxListBox)ASPxDropDownEditSunday.FindControl("listBoxSunday"), schedules);
        LoadListBox((DevExpress.Web.ASPxListBox)ASPxDropDownEditHoliday.FindControl("listBoxHoliday"), schedules);
    }

    private void LoadListBox(DevExpress.Web.ASPxListBox listBox, List<AccessScheduleDto> schedules)
    {
        // Clearing first keeps items from being duplicated if the list is bound again.
        listBox.Items.Clear();
        listBox.DataSource = schedules;
        listBox.DataBind();
    }

    private void loadLanguageResources()
    {
        PageHeaderLabel.Text = Resx.WeeklySchedule;

        if (option == "1")
        {
            UpdateBreadcrumbText(Resx.Visitors, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentVisitors", "VisitorsWeeklySchedule");
        }
        else if (option == "2")
        {
            UpdateBreadcrumbText(Resx.Sport, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentSport", "SportWeeklySchedule");
        }
        else
        {
            UpdateBreadcrumbText(Resx.AccessManagement, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentAccessControl", "WeeklySchedule");
        }

        ButtonBack.Text = Resx.Back;
        ButtonSave.Text = Resx.Save;
        ASPxLabelName.Text = Resx.Name;
        ASPxLabelMonday.Text = Resx.Monday;
        ASPxLabelTuesday.Text = Resx.Tuesday;
        ASPxLabelWednesday.Text = Resx.Wednesday;
        ASPxLabelThursday.Text = Resx.Thursday;
        ASPxLabelFriday.Text = Resx.Friday;
        ASPxLabelSaturday.Text = Resx.Saturday;
        ASPxLabelSunday.Text = Resx.Sunday;
        ASPxLabelHoliday.Text = Resx.Holiday;

        ASPxCheckBoxActive.Text = Resx.ActiveM;
    }

    /// <summary>
    /// Each stored row holds at most one schedule id per day, and a day's selection is the union of
    /// its ids across all rows. Example: rows {Mon=A} and {Mon=B, Sun=C} select A and B on Monday
    /// and C on Sunday.
    /// </summary>
    private void BindDetails(TimeZoneDto TimeZoneScheduleDetailsDto)
    {
        ASPxTextBoxName.Text = TimeZoneScheduleDetailsDto.Name;
        ASPxCheckBoxActive.Checked = TimeZoneScheduleDetailsDto.Active;

        var tzSchedules = TimeTrackLogic.Logic.Database.GetTimeZoneScheduleListDtoByTimeZone(TimeZoneScheduleDetailsDto.IdTimeZones);

        var dayDropDowns = new Dictionary<string, DevExpress.Web.ASPxDropDownEdit>
        {
            { "Sunday", ASPxDropDownEditSunday },
            { "Monday", ASPxDropDownEditMonday },
            { "Tuesday", ASPxDropDownEditTuesday },
            { "Wednesday", ASPxDropDownEditWednesday },
            { "Thursday", ASPxDropDownEditThursday },
            { "Friday", ASPxDropDownEditFriday },
            { "Saturday", ASPxDropDownEditSaturday },
            { "Holiday", ASPxDropDownEditHoliday }
        };

        foreach (var day in dayDropDowns)
        {
            // The FindControl name must match the dictionary key, so keys and control ids have to
            // stay in step.
            var listBox = (DevExpress.Web.ASPxListBox)day.Value.FindControl("listBox" + day.Key);
            if (listBox is null) continue;
            // Clears any existing selection so that only stored ids end up selected.
            listBox.UnselectAll();

            foreach (var tz in tzSchedules)
            {
                // Stays null when the row has no schedule for this day; the switch maps each key
                // to its column.
                Guid? idDAySchedule = null;
                switch (day.Key)
                {
                    case "Sunday":
                        idDAySchedule = tz.Sun;
                        break;
                    case "Monday":
                        idDAySchedule = tz.Mon;
                        break;
                    case "Tuesday":
                        idDAySchedule = tz.Tue;
                        break;
                    case "Wednesday":
                        idDAySchedule = tz.Wed;
                        break;
                    case "Thursday":
                        idDAySchedule = tz.Thu;
                        break;
                    case "Friday":
                        idDAySchedule = tz.Fri;
                        break;
                    case "Saturday":
                        idDAySchedule = tz.Sat;
                        break;
                    case "Holiday":
                        idDAySchedule = tz.Hol;
                        break;
                }
                if (idDAySchedule != null)
                {
                    // An id that is not among the bound items is skipped silently. Because it is
                    // not selected, the next save drops it from the rows.
                    var itemToSelect = listBox.Items.FindByValue(idDAySchedule);
                    if (itemToSelect != null)
                    {
                        itemToSelect.Selected = true;
                    }
                }
            }
        }
    }

    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        // Only empty or null text is rejected; whitespace-only names pass.
        if (string.IsNullOrEmpty(ASPxTextBoxName.Text))
        {
            ShowAlertBox(Resx.TheNameIsNotFilled, "Warning");
            return;
        }

        bool isNew = Request.QueryString["id"] == null;
        var id = isNew ? Guid.Empty : Guid.Parse(Request.QueryString["id"]);
        // An existing record is reloaded, so any fields the form does not show keep their stored
        // values and only Name and Active change.
        TimeZoneDto timeZoneScheduleDetailsDto = isNew ? new TimeZoneDto() : TimeTrackLogic.Logic.Database.GetTimeZoneDto(id);

        timeZoneScheduleDetailsDto.Name = ASPxTextBoxName.Text;
        timeZoneScheduleDetailsDto.Active = ASPxCheckBoxActive.Checked;

        bool success;
        if (isNew)
        {
            // The schedule rows below take IdTimeZones from this dto as it stands after the call.
            success = TimeTrackLogic.Logic.Database.AddTimeZoneDto(timeZoneScheduleDetailsDto);
        }
        else
        {
            success = TimeTrackLogic.Logic.Database.UpdateTimeZoneDto(timeZoneScheduleDetailsDto);
        }

        // When the header write fails, the schedule rows are left untouched.
        if (success)
        {
            // Row i holds the i-th selected id of each day; see BuildTimeZoneScheduleList.
            var UITimeZoneScheduleList = BuildTimeZoneScheduleList(timeZoneScheduleDetailsDto.IdTimeZones);

            // A new record has no stored rows. Stored rows are sorted by CreatedAt, with null
            // treated as the earliest, and then by id. This fixed order makes index i refer to the
            // same stored row on every save.
            var dbTimeZoneScheduleList = (isNew ? new List<TimeZoneScheduleDto>() : TimeTrackLogic.Logic.Database.GetTimeZoneScheduleListDtoByTimeZone(timeZoneScheduleDetailsDto.IdTimeZones))
                .OrderBy(x => x.CreatedAt ?? DateTime.MinValue)
                .ThenBy(x => x.IdTimeZonesSchedules)
                .ToList();

            var dbItems = dbTimeZoneScheduleList;
            var uiItems = UITimeZoneScheduleList;

            var linesToInsert = new List<TimeZoneScheduleDto>();
            var linesToUpdate = new List<TimeZoneScheduleDto>();
            var linesToDelete = new List<Guid>();

            // Reconciliation is by position. Example: with 3 stored rows and 2 UI rows, rows 0 and
            // 1 are compared and row 2 is deleted. With 1 stored row and 3 UI rows, row 0 is
            // compared and rows 1 and 2 are inserted.
            int UpdateCount = Math.Min(dbItems.Count, uiItems.Count);
            for (int i = 0; i < UpdateCount; i++)
            {
                if (!LineEquals(dbItems[i], uiItems[i]))
                {
                    // The update keeps the stored row's id but takes every day value from the UI
                    // row, so a day that is null in the UI row is cleared.
                    var UpdateDTO = new TimeZoneScheduleDto
                    {
                        IdTimeZonesSchedules = dbItems[i].IdTimeZonesSchedules,
                        IdTimeZones = timeZoneScheduleDetailsDto.IdTimeZones,
                        Sun = uiItems[i].Sun,
                        Mon = uiItems[i].Mon,
                        Tue = uiItems[i].Tue,
                        Wed = uiItems[i].Wed,
                        Thu = uiItems[i].Thu,
                        Fri = uiItems[i].Fri,
                        Sat = uiItems[i].Sat,
                        Hol = uiItems[i].Hol,
                        UpdatedAt = DateTime.Now
                    };
                    linesToUpdate.Add(UpdateDTO);
                }
            }

            if (dbItems.Count > uiItems.Count)
            {
                for (int i = uiItems.Count; i < dbItems.Count; i++)
                {
                    linesToDelete.Add(dbItems[i].IdTimeZonesSchedules);
                }
            }
            else if (uiItems.Count > dbItems.Count)
            {
                for (int i = dbItems.Count; i < uiItems.Count; i++)
                {
                    var newdto = uiItems[i];
                    newdto.IdTimeZones = timeZoneScheduleDetailsDto.IdTimeZones;
                    // A fresh CreatedAt makes inserted rows sort after the existing ones on the
                    // next save, which keeps positions aligned.
                    newdto.CreatedAt = DateTime.Now;
                    linesToInsert.Add(newdto);
                }
            }

            // Deletes run first, then updates, then inserts; none of these results is checked.
            foreach (var idToDelete in linesToDelete)
            {
                TimeTrackLogic.Logic.Database.DeleteTimeZoneScheduleDto(idToDelete);
            }

            foreach (var dto in linesToUpdate)
            {
                TimeTrackLogic.Logic.Database.UpdateTimeZoneScheduleDto(dto);
            }

            foreach (var dto in linesToInsert)
            {
                TimeTrackLogic.Logic.Database.AddTimeZoneScheduleDto(dto);
            }

            // Both alerts redirect to the list page with the same option.
            if (isNew)
            {
                ShowAlertBox(Resx.SuccessfullyAdded, "Success", "TimeZoneScheduleList.aspx?option=" + option);
            }
            else
            {
                ShowAlertBox(Resx.UpdateSuccessfullyM, "Success", "TimeZoneScheduleList.aspx?option=" + option);
            }

            // Compares only the eight day columns; ids and timestamps are ignored, so an unchanged
            // row is not rewritten.
            bool LineEquals(TimeZoneScheduleDto dto1, TimeZoneScheduleDto dto2)
            {
                return dto1.Sun == dto2.Sun && dto1.Mon == dto2.Mon && dto1.Tue == dto2.Tue && dto1.Wed == dto2.Wed &&
                       dto1.Thu == dto2.Thu && dto1.Fri == dto2.Fri && dto1.Sat == dto2.Sat && dto1.Hol == dto2.Hol;
            }
        }
        else
        {
            if (isNew)
            {
                ShowAlertBox(Resx.ErrorAddingData, "Error");
            }
            else
            {
                ShowAlertBox(Resx.ErrorUpdatingData, "Error");
            }
        }
    }

    /// <summary>
    /// Transposes the per-day selections into rows. Row i takes the i-th selected id of each day,
    /// and days with fewer selections stay null in that row. Example: Monday [A, B] and Tuesday [C]
    /// give rows {Mon=A, Tue=C} and {Mon=B}. The row count equals the largest selection count, so
    /// no selections at all returns an empty list and the save deletes every stored row.
    /// </summary>
    private List<TimeZoneScheduleDto> BuildTimeZoneScheduleList(Guid idTimeZones)
    {
        var dayDropDowns = new Dictionary<string, DevExpress.Web.ASPxDropDownEdit>
        {
            { "Sunday", ASPxDropDownEditSunday }, { "Monday", ASPxDropDownEditMonday },
            { "Tuesday", ASPxDropDownEditTuesday }, { "Wednesday", ASPxDropDownEditWednesday },
            { "Thursday", ASPxDropDownEditThursday }, { "Friday", ASPxDropDownEditFriday },
            { "Saturday", ASPxDropDownEditSaturday }, { "Holiday", ASPxDropDownEditHoliday }
        };

        var selectedValuesByDay = new Dictionary<string, List<Guid>>
        {
            { "Sunday", new List<Guid>() }, { "Monday", new List<Guid>() }, { "Tuesday", new List<Guid>() },
            { "Wednesday", new List<Guid>() }, { "Thursday", new List<Guid>() }, { "Friday", new List<Guid>() },
            { "Saturday", new List<Guid>() }, { "Holiday", new List<Guid>() }
        };

        int maxCount = 0;

        foreach (var day in dayDropDowns)
        {
            // A missing list box leaves that day's list empty, so the day contributes nothing.
            var listBox = (DevExpress.Web.ASPxListBox)day.Value.FindControl("listBox" + day.Key);
            if (listBox is null) continue;

            // The order of SelectedValues decides which row each id lands in. Guid.Parse throws if
            // a value is not a GUID string.
            var selectedIds = listBox.SelectedValues.Cast<object>()
                                 .Select(x => Guid.Parse(x.ToString()))
                                 .ToList();

            selectedValuesByDay[day.Key] = selectedIds;

            if (selectedIds.Count > maxCount)
            {
                maxCount = selectedIds.Count;
            }
        }

        var resultList = new List<TimeZoneScheduleDto>();

        for (int i = 0; i < maxCount; i++)
        {
            var dto = new TimeZoneScheduleDto { IdTimeZones = idTimeZones };

            if (i < selectedValuesByDay["Sunday"].Count) dto.Sun = selectedValuesByDay["Sunday"][i];
            if (i < selectedValuesByDay["Monday"].Count) dto.Mon = selectedValuesByDay["Monday"][i];
            if (i < selectedValuesByDay["Tuesday"].Count) dto.Tue = selectedValuesByDay["Tuesday"][i];
            if (i < selectedValuesByDay["Wednesday"].Count) dto.Wed = selectedValuesByDay["Wednesday"][i];
            if (i < selectedValuesByDay["Thursday"].Count) dto.Thu = selectedValuesByDay["Thursday"][i];
            if (i < selectedValuesByDay["Friday"].Count) dto.Fri = selectedValuesByDay["Friday"][i];
            if (i < selectedValuesByDay["Saturday"].Count) dto.Sat = selectedValuesByDay["Saturday"][i];
            if (i < selectedValuesByDay["Holiday"].Count) dto.Hol = selectedValuesByDay["Holiday"][i];

            resultList.Add(dto);
        }

        return resultList;
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        // Carries the option back so the list page keeps the same context.
        Response.Redirect("TimeZoneScheduleList.aspx?option=" + option);
    }
}
